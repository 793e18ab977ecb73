// Stands in for Unity's UnityEngine.SceneManagement: the active scene's name and LoadScene. A scene's content is the host's part.
using System;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
        public int buildIndex { get; internal set; }
    }

    public enum LoadSceneMode { Single, Additive }

    public static class SceneManager
    {
        internal static Scene active;

        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene() => active;

        public static void LoadScene(int sceneBuildIndex) => Load(new Scene { name = sceneBuildIndex.ToString(), buildIndex = sceneBuildIndex });
        public static void LoadScene(string sceneName) => Load(new Scene { name = sceneName, buildIndex = -1 });

        // Unloads every root object not kept by DontDestroyOnLoad, then tells the listeners.
        static void Load(Scene scene)
        {
            foreach (GameObject go in EngineLoop.roots.ToArray())
                if (!go.keep) EngineLoop.DestroyNow(go);
            active = scene;
            sceneLoaded?.Invoke(scene, LoadSceneMode.Single);
        }
    }
}
