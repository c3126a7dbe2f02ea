// Stand-in for Unity's player loop, for the host (example/ and tests/): Awake on AddComponent,
// then per step Start, Update, agent movement and the end of the frame's input. Not Unity.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.AI;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();

        public static int frameCount { get; private set; }

        internal static void Add(MonoBehaviour behaviour)
        {
            behaviours.Add(behaviour);
            if (behaviour.gameObject.activeInHierarchy)
            {
                behaviour.awoken = true;
                Send(behaviour, "Awake");
            }
        }

        // Runs frames of the loop.
        public static void Step(int frames = 1)
        {
            for (int i = 0; i < frames; i++)
            {
                frameCount++;
                Time.time += Time.deltaTime;
                foreach (MonoBehaviour b in Live())
                {
                    if (!b.awoken)
                    {
                        b.awoken = true;
                        Send(b, "Awake");
                    }
                }
                foreach (MonoBehaviour b in Live().Where(b => b.enabled && !b.started))
                {
                    b.started = true;
                    Send(b, "Start");
                }
                foreach (MonoBehaviour b in Live().Where(b => b.enabled))
                {
                    if (!b.gameObject.destroyed)
                    {
                        Send(b, "Update");
                    }
                }
                foreach (GameObject o in objects.ToList())
                {
                    o.GetComponent<NavMeshAgent>()?.Walk();
                }
                Input.EndFrame();
            }
        }

        // Drops every object and clears Time, Input, SceneManager and Advertisement.
        public static void Reset()
        {
            DropAll();
            frameCount = 0;
            Time.time = 0;
            Time.deltaTime = 0.02f;
            Input.Reset();
            SceneManager.Reset();
            Advertisement.Reset();
        }

        internal static void DropAll()
        {
            objects.ForEach(o => o.destroyed = true);
            objects.Clear();
            behaviours.Clear();
        }

        static List<MonoBehaviour> Live() => behaviours.Where(b => b.gameObject.activeInHierarchy).ToList();

        // As in Unity, an exception from one script's message is logged and the frame goes on.
        static void Send(MonoBehaviour behaviour, string message)
        {
            MethodInfo method = behaviour.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            try
            {
                method?.Invoke(behaviour, null);
            }
            catch (TargetInvocationException e)
            {
                Debug.Log(e.InnerException);
            }
        }
    }
}
