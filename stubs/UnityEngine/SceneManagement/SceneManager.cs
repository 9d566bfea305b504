// Stand-in for the engine's SceneManager: loaded build indices; a load fires sceneLoaded, during which new objects join that scene.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        internal const int DontDestroyHandle = -1;
        internal const int NoSceneHandle = -2;

        internal static readonly List<int> s_loaded = new List<int> { 0 };
        internal static int s_active;
        internal static int s_loading = NoSceneHandle;

        /// <summary>Fired while the scene is the one being loaded: objects created in the handler belong to it.</summary>
        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        public static event UnityAction<Scene> sceneUnloaded;

        internal static int HandleForNewObject => s_loading != NoSceneHandle ? s_loading : s_active;

        public static Scene GetActiveScene() => new Scene(s_active);

        public static Scene GetSceneByBuildIndex(int buildIndex) => new Scene(buildIndex);

        public static void LoadScene(int sceneBuildIndex) => LoadScene(sceneBuildIndex, LoadSceneMode.Single);

        /// <summary>As the engine's load queue does, scene operations asked for earlier complete first.</summary>
        public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode)
        {
            EngineLoop.RunSceneOperations();
            // The load finishes inside the call. In Unity, LoadScene completes in the next frame,
            // so the old scene's objects last until then.
            Load(sceneBuildIndex, mode);
        }

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) => LoadSceneAsync(sceneBuildIndex, LoadSceneMode.Single);

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex, LoadSceneMode mode)
        {
            var op = new AsyncOperation();
            EngineLoop.QueueSceneOperation(op, () => Load(sceneBuildIndex, mode));
            return op;
        }

        public static AsyncOperation UnloadSceneAsync(int sceneBuildIndex)
        {
            if (!s_loaded.Contains(sceneBuildIndex) || s_loaded.Count == 1)
            {
                Debug.LogError("Scene to unload is invalid");
                return null;
            }
            var op = new AsyncOperation();
            EngineLoop.QueueSceneOperation(op, () =>
            {
                if (s_loaded.Contains(sceneBuildIndex)) Unload(sceneBuildIndex);
            });
            return op;
        }

        private static void Load(int buildIndex, LoadSceneMode mode)
        {
            if (mode == LoadSceneMode.Single)
            {
                foreach (int old in s_loaded.ToArray()) Unload(old);
                s_active = buildIndex;
            }
            // Any build index is accepted and no objects are created. Unity refuses an index that
            // is not in the build settings, and it builds the scene's objects.
            if (!s_loaded.Contains(buildIndex)) s_loaded.Add(buildIndex);
            int previous = s_loading;
            s_loading = buildIndex;
            try
            {
                sceneLoaded?.Invoke(new Scene(buildIndex), mode);
            }
            finally
            {
                s_loading = previous;
            }
        }

        // Destroys the scene's objects at once and fires sceneUnloaded.
        private static void Unload(int buildIndex)
        {
            foreach (GameObject go in new List<GameObject>(GameObject.AllLive()))
            {
                if (!go.m_destroyed && go.m_transform.m_parent == null && go.m_sceneHandle == buildIndex) EngineLoop.DestroyNow(go);
            }
            s_loaded.Remove(buildIndex);
            if (s_active == buildIndex && s_loaded.Count > 0) s_active = s_loaded[0];
            sceneUnloaded?.Invoke(new Scene(buildIndex));
        }

        internal static void ResetScenes()
        {
            s_loaded.Clear();
            s_loaded.Add(0);
            s_active = 0;
            s_loading = NoSceneHandle;
            sceneLoaded = null;
            sceneUnloaded = null;
        }
    }
}
