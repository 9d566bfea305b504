// Stand-in for the engine's legacy Input: keys and mouse buttons pressed and released by EngineHost.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        internal static readonly HashSet<KeyCode> s_held = new HashSet<KeyCode>();
        internal static readonly HashSet<KeyCode> s_pressedSinceStep = new HashSet<KeyCode>();
        internal static readonly HashSet<KeyCode> s_downThisFrame = new HashSet<KeyCode>();

        public static Vector3 mousePosition => EngineHost.MousePosition;
        public static Vector2 mouseScrollDelta => Vector2.zero;

        public static bool GetKey(KeyCode key) => s_held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => s_downThisFrame.Contains(key);
        public static bool GetKey(string name) => GetKey(KeyFromName(name));
        public static bool GetKeyDown(string name) => GetKeyDown(KeyFromName(name));
        public static bool GetMouseButton(int button) => GetKey(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonDown(int button) => GetKeyDown(KeyCode.Mouse0 + button);

        // The engine's key names: "a".."z", "0".."9", and names like "space" or "escape".
        private static KeyCode KeyFromName(string name)
        {
            if (name.Length == 1 && name[0] >= '0' && name[0] <= '9') return KeyCode.Alpha0 + (name[0] - '0');
            if (Enum.TryParse(name.Replace(" ", ""), true, out KeyCode key)) return key;
            throw new ArgumentException("Input Key named: " + name + " is unknown");
        }

        // Called at the start of a frame: keys pressed since the last frame are "down" during this one.
        internal static void BeginFrame()
        {
            s_downThisFrame.Clear();
            s_downThisFrame.UnionWith(s_pressedSinceStep);
            s_pressedSinceStep.Clear();
        }

        internal static void EndFrame() => s_downThisFrame.Clear();

        internal static void Clear()
        {
            s_held.Clear();
            s_pressedSinceStep.Clear();
            s_downThisFrame.Clear();
        }
    }
}
