// Stand-in for the Unity engine: scene management (scenes are built by code the host registers) and Resources.
using System;
using UnityEngine.SceneManagement;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        static string active = "";
        public static event UnityEngine.Events.UnityAction<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene() => new Scene { name = active };

        /// <summary>Loads at the end of the current frame: all but DontDestroyOnLoad objects go, the scene's builder runs.</summary>
        public static void LoadScene(string sceneName)
        {
            if (!EngineHost.scenes.ContainsKey(sceneName))
            {
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings.");
                return;
            }
            EngineHost.pendingScene = sceneName;
        }

        internal static void SetActive(string name) { active = name; }
        internal static void RaiseLoaded() => sceneLoaded?.Invoke(GetActiveScene(), LoadSceneMode.Single);
        internal static void Reset() { active = ""; sceneLoaded = null; }
    }
}

namespace UnityEngine
{
    public static class Resources
    {
        public static Object Load(string path) => EngineHost.resources.TryGetValue(path, out Object o) && o ? o : null;
        public static T Load<T>(string path) where T : Object => Load(path) as T;
    }
}
