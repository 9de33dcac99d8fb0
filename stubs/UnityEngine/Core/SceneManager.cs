// Stand-in for Unity (not the real engine): SceneManagement. Scenes are not written, so a loaded scene is
// empty unless the host or a test builds its objects; the load happens at the end of the frame, as in Unity.
using System;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
        public int buildIndex => -1;
    }

    public enum LoadSceneMode { Single, Additive }

    public static class SceneManager
    {
        static Scene active = new Scene { name = "" };
        static string pending;

        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        /// <summary>
        /// For the host and tests, in place of scene files: builds the named scene's objects when it loads,
        /// before sceneLoaded is raised.
        /// </summary>
        public static Action<string> BuildScene;

        public static Scene GetActiveScene() => active;

        public static void LoadScene(string sceneName) => pending = sceneName;
        public static void LoadScene(string sceneName, LoadSceneMode mode) => pending = sceneName;

        internal static void ProcessPendingLoad()
        {
            if (pending == null) return;
            string sceneName = pending;
            pending = null;
            foreach (GameObject go in GameObject.Live.ToArray())
                if (go.transform.parent == null && !go.keptOnLoad) EngineLoop.DestroyNow(go);
            active = new Scene { name = sceneName };
            Debug.Log("Scene loaded: " + sceneName);
            BuildScene?.Invoke(sceneName);
            if (sceneLoaded == null) return;
            foreach (Action<Scene, LoadSceneMode> handler in sceneLoaded.GetInvocationList())
            {
                try { handler(active, LoadSceneMode.Single); }
                catch (Exception ex) { Debug.LogException(ex); }
            }
        }

        /// <summary>For the host and tests: names the scene that the objects they build belong to.</summary>
        public static void SetActiveSceneName(string sceneName) => active = new Scene { name = sceneName };
    }
}
