// Stand-in for Unity's input, time, application, JSON and debug services: own code, written
// from what the scripts in src/ call, with setters for the host that feeds them. Not Unity.
using System;
using System.Collections.Generic;
using System.Text.Json;

namespace UnityEngine
{
    public enum KeyCode
    {
        Mouse0 = 323,
    }

    public enum TouchPhase
    {
        Began,
        Moved,
        Stationary,
        Ended,
        Canceled,
    }

    public struct Touch
    {
        public TouchPhase phase;
    }

    public static class Input
    {
        static readonly bool[] held = new bool[3], down = new bool[3], up = new bool[3];
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static Touch[] touches = new Touch[0];

        public static Vector3 mousePosition { get; set; }

        public static bool GetMouseButton(int button) => held[button];
        public static bool GetMouseButtonDown(int button) => down[button];
        public static bool GetMouseButtonUp(int button) => up[button];
        public static bool GetKey(KeyCode key) => key == KeyCode.Mouse0 && held[0];
        /// <summary>
        /// An unknown axis gives 0 here; Unity throws for an axis that is not set up.
        /// </summary>
        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float v) ? v : 0;
        public static int touchCount => touches.Length;
        public static Touch GetTouch(int index) => touches[index];

        // Host side: a press raises the press flag and a release the release flag, each for the
        // next frame only.
        public static void SetMouseButton(int button, bool pressed)
        {
            if (pressed && !held[button])
            {
                down[button] = true;
            }
            if (!pressed && held[button])
            {
                up[button] = true;
            }
            held[button] = pressed;
        }

        public static void SetAxis(string axisName, float value)
        {
            axes[axisName] = value;
        }

        public static void SetTouches(params Touch[] current)
        {
            touches = current;
        }

        internal static void EndFrame()
        {
            Array.Clear(down);
            Array.Clear(up);
        }

        internal static void Reset()
        {
            Array.Clear(held);
            EndFrame();
            axes.Clear();
            touches = new Touch[0];
            mousePosition = Vector3.zero;
        }
    }

    public static class Time
    {
        /// <summary>
        /// Fixed unless the host sets it; Unity's deltaTime is read-only and measured each frame.
        /// </summary>
        public static float deltaTime { get; set; } = 0.02f;
        public static float time { get; internal set; }
    }

    public static class Application
    {
        public static string persistentDataPath { get; set; } = "";
        public static string streamingAssetsPath { get; set; } = "";
    }

    public static class JsonUtility
    {
        static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

        public static string ToJson(object obj) => JsonSerializer.Serialize(obj, obj.GetType(), options);

        public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, options);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);

        /// <summary>
        /// Draws nothing; Unity draws the line in the Scene view.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end)
        {
        }
    }
}
