// Stand-in for Unity's scene manager, the Unity Ads service and two namespaces that the scripts
// import: own code, written from what the scripts in src/ call. No scene files are loaded: the
// host builds each scene when sceneLoaded is raised. No ad is fetched or paid. Not Unity.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex;
    }

    public static class SceneManager
    {
        static int active;

        // Raised after the old scene's objects are dropped; the host builds the new scene here.
        public static event Action<Scene> sceneLoaded;

        public static Scene GetActiveScene() => new Scene { buildIndex = active };

        public static void LoadScene(int sceneBuildIndex)
        {
            Engine.DropAll();
            active = sceneBuildIndex;
            sceneLoaded?.Invoke(GetActiveScene());
        }

        internal static void Reset()
        {
            active = 0;
            sceneLoaded = null;
        }
    }
}

namespace UnityEngine.Advertisements
{
    public static class Advertisement
    {
        static string id;
        static int initializedFrame;

        // Host side: the placements shown, in order.
        public static readonly List<string> Shown = new List<string>();

        public static void Initialize(string gameId, bool testMode)
        {
            id = gameId;
            initializedFrame = Engine.frameCount;
        }

        // Ready once a frame has passed after Initialize.
        public static bool IsReady() => id != null && Engine.frameCount > initializedFrame;

        public static void Show(string placementId)
        {
            Shown.Add(placementId);
        }

        internal static void Reset()
        {
            id = null;
            Shown.Clear();
        }
    }
}

namespace UnityEngine.Events
{
    public class UnityEvent
    {
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem
    {
    }
}
