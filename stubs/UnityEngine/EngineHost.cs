// The host side of the engine stand-in: steps frames, feeds input, registers prefabs and resets the world.
using System;
using System.IO;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class EngineHost
    {
        /// <summary>The fixed frame delta; Time.fixedDeltaTime is the same.</summary>
        public const float FrameDelta = 1f / 60f;

        internal static bool s_quitRequested;
        internal static string s_lastOpenedURL;
        private static string s_persistentDataPath;

        /// <summary>Frames stepped since Reset.</summary>
        public static int Frame => Time.s_frameCount;

        /// <summary>Per frame: input edges, fixed steps (FixedUpdate, physics), Start of new behaviours, Update,
        /// coroutines, LateUpdate, end-of-frame destroys, pending async scene operations.</summary>
        public static void Step(int frames = 1)
        {
            for (int i = 0; i < frames; i++) EngineLoop.RunFrame();
        }

        /// <summary>Held from now; GetKeyDown is true during the next frame.</summary>
        public static void PressKey(KeyCode key)
        {
            if (Input.s_held.Add(key)) Input.s_pressedSinceStep.Add(key);
        }

        public static void ReleaseKey(KeyCode key) => Input.s_held.Remove(key);

        public static void PressMouse(int button) => PressKey(KeyCode.Mouse0 + button);

        public static void ReleaseMouse(int button) => ReleaseKey(KeyCode.Mouse0 + button);

        public static Vector3 MousePosition { get; set; }

        /// <summary>Turns a host-built hierarchy into a prefab asset (out of every scene, no messages, not found
        /// by Find; root active without Awake/OnEnable). With a path, Resources.Load(path) returns it.</summary>
        public static GameObject RegisterPrefab(GameObject root, string resourcesPath = null)
        {
            EngineLoop.MakePrefab(root);
            if (resourcesPath != null) Resources.s_prefabs[resourcesPath] = root;
            return root;
        }

        /// <summary>Destroys everything (DontDestroyOnLoad too) without messages; clears prefabs, scenes (build
        /// index 0 loaded and active, no sceneLoaded/sceneUnloaded subscribers), Time, Input and the quit flag.</summary>
        public static void Reset()
        {
            EngineLoop.ResetWorld();
            foreach (GameObject prefab in Resources.s_prefabs.Values) MarkAssetDestroyed(prefab);
            Resources.s_prefabs.Clear();
            SceneManager.ResetScenes();
            Time.ResetClock();
            Input.Clear();
            MousePosition = Vector3.zero;
            s_quitRequested = false;
            s_lastOpenedURL = null;
            EngineHooks.WorldReset?.Invoke();
        }

        private static void MarkAssetDestroyed(GameObject go)
        {
            go.m_destroyed = true;
            foreach (Component c in go.m_components) c.m_destroyed = true;
            foreach (Transform child in go.m_transform.m_children) MarkAssetDestroyed(child.m_gameObject);
        }

        /// <summary>Application.persistentDataPath; by default a fresh temp folder made on first use (a folder set here is created).</summary>
        public static string PersistentDataPath
        {
            get
            {
                if (s_persistentDataPath == null)
                {
                    s_persistentDataPath = Path.Combine(Path.GetTempPath(), "engine-data-" + Guid.NewGuid().ToString("N"));
                    Directory.CreateDirectory(s_persistentDataPath);
                }
                return s_persistentDataPath;
            }
            set
            {
                s_persistentDataPath = value;
                Directory.CreateDirectory(value);
            }
        }

        /// <summary>Set by Application.Quit().</summary>
        public static bool QuitRequested => s_quitRequested;

        /// <summary>True: an exception in a message or coroutine propagates out of Step; false: it is logged.</summary>
        public static bool ThrowOnException { get; set; }

        /// <summary>The last URL given to Application.OpenURL.</summary>
        public static string LastOpenedURL => s_lastOpenedURL;
    }
}
