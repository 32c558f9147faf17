// A plain stand-in for the Unity engine, not a rebuild of it: time, input, quitting and scene loading.
// Time and Input are plain values that the host sets each frame.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime;
        public static float unscaledDeltaTime;
        public static float timeScale = 1;
    }

    public static class Input
    {
        /// <summary>What the host holds this frame: axis values by name, and key names.</summary>
        public static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        public static readonly HashSet<string> keys = new HashSet<string>();

        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float value) ? value : 0;
        public static bool GetKey(string name) => keys.Contains(name);
    }

    public static class Application
    {
        public static event Action quitting;

        public static void Quit()
        {
            Console.WriteLine("[application] quit");
            quitting?.Invoke();
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex { get; internal set; }
    }

    public static class SceneManager
    {
        private static Scene activeScene;

        public static Scene GetActiveScene() => activeScene;

        /// <summary>Unloads every object not kept with DontDestroyOnLoad and makes the scene active.</summary>
        public static void LoadScene(int sceneBuildIndex)
        {
            foreach (GameObject gameObject in Object.FindObjectsOfType<GameObject>(true))
            {
                if (!gameObject.transform.root.gameObject.keptOnLoad)
                {
                    Object.Destroy(gameObject);
                }
            }
            activeScene = new Scene { buildIndex = sceneBuildIndex };
            Console.WriteLine("[scene] " + sceneBuildIndex + " loaded");
        }
    }
}
