// Stand-in for Unity's components (renderers, animation, audio, camera, screen): own code,
// written from what the scripts in src/ call. Nothing is drawn or played. Not Unity.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Material
    {
        public Color color = new Color(1, 1, 1, 1);
    }

    public class MeshRenderer : Component
    {
        public Material material { get; set; } = new Material();
    }

    public class Animation : Behaviour
    {
        readonly HashSet<string> playing = new HashSet<string>();

        public bool Play(string animation)
        {
            // Never stops and never checks for a clip, so IsPlaying stays true; Unity's Play
            // returns false when there is no such clip.
            playing.Add(animation);
            return true;
        }

        public bool IsPlaying(string name) => playing.Contains(name);
    }

    public class AudioSource : Behaviour
    {
        public bool isPlaying { get; private set; }

        public void Play()
        {
            // Stays true for good, where Unity's source stops playing when its clip ends.
            isPlaying = true;
        }
    }

    public static class Screen
    {
        public static int width { get; set; } = 1920;
        public static int height { get; set; } = 1080;
    }

    public class Camera : Behaviour
    {
        public int cullingMask = -1;
        public float fieldOfView = 60;

        // The first enabled Camera on an active object tagged "MainCamera".
        public static Camera main => Engine.objects
            .Where(o => !o.destroyed && o.activeInHierarchy && o.tag == "MainCamera")
            .Select(o => o.GetComponent<Camera>())
            .FirstOrDefault(c => c != null && c.enabled);

        float TanHalf => (float)Math.Tan(fieldOfView * Math.PI / 360);
        float Aspect => (float)Screen.width / Screen.height;

        public Ray ScreenPointToRay(Vector3 pos)
        {
            float nx = 2 * pos.x / Screen.width - 1, ny = 2 * pos.y / Screen.height - 1;
            Vector3 local = new Vector3(nx * TanHalf * Aspect, ny * TanHalf, 1);
            return new Ray(transform.position, transform.rotation * local);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float nx = local.x / local.z / (TanHalf * Aspect), ny = local.y / local.z / TanHalf;
            return new Vector3((nx + 1) / 2 * Screen.width, (ny + 1) / 2 * Screen.height, local.z);
        }
    }
}
