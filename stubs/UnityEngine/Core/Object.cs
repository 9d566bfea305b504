// Stand-in for the engine's Object: name, fake-null equality, Destroy at end of frame, Instantiate, "name (Type)" text.
using System;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Object
    {
        internal bool m_destroyed;
        internal string m_name = "";

        public string name
        {
            get => GetName();
            set => SetName(value);
        }

        internal virtual string GetName() => m_name;
        internal virtual void SetName(string value) => m_name = value;

        // A destroyed object reads as null, like the engine.
        public override string ToString() => m_destroyed ? "null" : name + " (" + GetType().FullName + ")";

        private static bool CompareBaseObjects(Object a, Object b)
        {
            bool aNull = (object)a == null;
            bool bNull = (object)b == null;
            if (aNull && bNull) return true;
            if (bNull) return a.m_destroyed;
            if (aNull) return b.m_destroyed;
            return ReferenceEquals(a, b);
        }

        public static bool operator ==(Object x, Object y) => CompareBaseObjects(x, y);
        public static bool operator !=(Object x, Object y) => !CompareBaseObjects(x, y);

        public override bool Equals(object other)
        {
            if (other == null) return CompareBaseObjects(this, null);
            return other is Object o && CompareBaseObjects(this, o);
        }

        public override int GetHashCode() => RuntimeHelpers.GetHashCode(this);

        /// <summary>Destroys the object at the end of the frame (a GameObject with its children and components).</summary>
        public static void Destroy(Object obj) => EngineLoop.QueueDestroy(obj, 0f);

        /// <summary>Destroys the object at the end of the frame once t scaled seconds have passed.</summary>
        public static void Destroy(Object obj, float t) => EngineLoop.QueueDestroy(obj, t);

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go == null) return;
            GameObject root = go.transform.root.gameObject;
            root.m_sceneHandle = SceneManagement.SceneManager.DontDestroyHandle;
        }

        public static T Instantiate<T>(T original) where T : Object =>
            (T)Cloner.Instantiate(original, false, Vector3.zero, Quaternion.identity);

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object =>
            (T)Cloner.Instantiate(original, true, position, rotation);

        /// <summary>The first component of type T on an active object of the loaded scenes, or null.</summary>
        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (GameObject go in GameObject.AllLive())
            {
                if (!go.activeInHierarchy) continue;
                foreach (Component c in go.m_components)
                {
                    if (c is T t) return t;
                }
            }
            return null;
        }

        // Copy of an asset object (not a GameObject or component) for Instantiate.
        internal virtual Object CloneAsset()
        {
            var copy = (Object)MemberwiseClone();
            copy.m_destroyed = false;
            return copy;
        }
    }
}
