// Stand-in for the engine's GameObject: components, active state with its messages, tag, layer, scene, lookups.
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        [ThreadStatic] internal static GameObject s_constructingFor;

        internal Transform m_transform;
        internal readonly List<Component> m_components = new List<Component>();
        internal bool m_activeSelf = true;
        internal bool m_isPrefab;
        internal int m_sceneHandle;     // meaningful on roots; see SceneManager

        /// <summary>
        /// Any string is accepted as a tag in this stub, unlike Unity, which throws when the tag is
        /// not defined in the project's tag list.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        /// <summary>
        /// This stub stores any int as the layer, while Unity only accepts a layer from 0 to 31 and
        /// reports an error for anything else.
        /// </summary>
        public int layer { get; set; }

        public GameObject() : this("New Game Object") { }

        public GameObject(string name) : this(name, false) { }

        public GameObject(string name, params Type[] components) : this(name, Array.IndexOf(components, typeof(RectTransform)) >= 0)
        {
            foreach (Type t in components)
            {
                if (t != typeof(Transform) && t != typeof(RectTransform)) AddComponent(t);
            }
        }

        internal GameObject(string name, bool rectTransform)
        {
            m_name = name;
            m_sceneHandle = SceneManager.HandleForNewObject;
            m_transform = (Transform)CreateComponent(this, rectTransform ? typeof(RectTransform) : typeof(Transform));
            m_components.Add(m_transform);
            EngineLoop.s_objects.Add(this);
        }

        internal static Component CreateComponent(GameObject owner, Type type)
        {
            GameObject previous = s_constructingFor;
            s_constructingFor = owner;
            try
            {
                return (Component)Activator.CreateInstance(type, true);
            }
            catch (System.Reflection.TargetInvocationException e) when (e.InnerException != null)
            {
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
            finally
            {
                s_constructingFor = previous;
            }
        }

        public Transform transform => m_transform;
        public bool activeSelf => m_activeSelf;

        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = m_transform; t != null; t = t.m_parent)
                {
                    if (!t.m_gameObject.m_activeSelf) return false;
                }
                return true;
            }
        }

        // Not destroyed and not a prefab asset: the object takes part in the frame loop.
        internal bool IsLive => !m_destroyed && !m_isPrefab;

        public Scene scene => new Scene(m_transform.root.m_gameObject.m_sceneHandle);

        /// <summary>Activating runs Awake (first time) and OnEnable down the hierarchy; deactivating runs OnDisable.</summary>
        public void SetActive(bool value)
        {
            if (m_activeSelf == value) return;
            bool was = activeInHierarchy;
            m_activeSelf = value;
            bool now = activeInHierarchy;
            if (!IsLive || was == now) return;
            if (now) EngineLoop.ActivateTree(this);
            else EngineLoop.DeactivateTree(this);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type componentType)
        {
            if (componentType == typeof(RectTransform))
            {
                if (!(m_transform is RectTransform)) ReplaceTransformWithRect();
                return m_transform;
            }
            if (componentType == typeof(Transform)) return null;
            foreach (RequireComponent required in componentType.GetCustomAttributes(typeof(RequireComponent), true))
            {
                // Only m_Type0 of each RequireComponent is added in this stub, while Unity also
                // adds the second and third types that the attribute can name.
                if (required.m_Type0 != null && GetComponent(required.m_Type0) == null) AddComponent(required.m_Type0);
            }
            Component component = CreateComponent(this, componentType);
            m_components.Add(component);
            if (component is MonoBehaviour behaviour)
            {
                EngineLoop.RegisterBehaviour(behaviour);
                if (IsLive && activeInHierarchy) EngineLoop.AwakeAndEnable(behaviour);
            }
            return component;
        }

        // The engine turns a Transform into a RectTransform in place: parent, children and position stay.
        private void ReplaceTransformWithRect()
        {
            Transform old = m_transform;
            var rect = (RectTransform)CreateComponent(this, typeof(RectTransform));
            rect.m_localPosition = old.m_localPosition;
            rect.m_localRotation = old.m_localRotation;
            rect.m_localScale = old.m_localScale;
            rect.m_parent = old.m_parent;
            if (old.m_parent != null) old.m_parent.m_children[old.m_parent.m_children.IndexOf(old)] = rect;
            foreach (Transform child in old.m_children)
            {
                child.m_parent = rect;
                rect.m_children.Add(child);
            }
            old.m_children.Clear();
            old.m_destroyed = true;
            m_components[m_components.IndexOf(old)] = rect;
            m_transform = rect;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in m_components)
            {
                if (c is T t) return t;
            }
            return default;
        }

        internal Component GetComponent(Type type)
        {
            foreach (Component c in m_components)
            {
                if (type.IsInstanceOfType(c)) return c;
            }
            return null;
        }

        public T[] GetComponents<T>()
        {
            var list = new List<T>();
            foreach (Component c in m_components)
            {
                if (c is T t) list.Add(t);
            }
            return list.ToArray();
        }

        /// <summary>Depth-first over this object and its children; only active objects unless asked.</summary>
        public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) return default;
            return FindInChildren<T>(this, includeInactive);
        }

        private static T FindInChildren<T>(GameObject go, bool includeInactive)
        {
            foreach (Component c in go.m_components)
            {
                if (c is T t) return t;
            }
            foreach (Transform child in go.m_transform.m_children)
            {
                if (!includeInactive && !child.m_gameObject.m_activeSelf) continue;
                T found = FindInChildren<T>(child.m_gameObject, includeInactive);
                if (found != null) return found;
            }
            return default;
        }

        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);

        internal T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var list = new List<T>();
            if (includeInactive || activeInHierarchy) CollectInChildren(this, includeInactive, list);
            return list.ToArray();
        }

        private static void CollectInChildren<T>(GameObject go, bool includeInactive, List<T> list)
        {
            foreach (Component c in go.m_components)
            {
                if (c is T t) list.Add(t);
            }
            foreach (Transform child in go.m_transform.m_children)
            {
                if (includeInactive || child.m_gameObject.m_activeSelf) CollectInChildren(child.m_gameObject, includeInactive, list);
            }
        }

        /// <summary>This object or the nearest parent, active objects only.</summary>
        public T GetComponentInParent<T>()
        {
            if (!activeInHierarchy) return default;
            for (Transform t = m_transform; t != null; t = t.m_parent)
            {
                foreach (Component c in t.m_gameObject.m_components)
                {
                    if (c is T found) return found;
                }
            }
            return default;
        }

        /// <summary>An active object of the loaded scenes (or DontDestroyOnLoad) with this name, or a path "A/B".</summary>
        public static GameObject Find(string name)
        {
            int slash = name.IndexOf('/');
            string first = slash < 0 ? name : name.Substring(0, slash);
            foreach (GameObject go in EngineLoop.s_objects)
            {
                if (go.m_destroyed || go.m_isPrefab || go.m_name != first) continue;
                if (slash < 0)
                {
                    if (go.activeInHierarchy) return go;
                    continue;
                }
                if (go.m_transform.m_parent != null) continue;
                Transform found = go.m_transform.Find(name.Substring(slash + 1));
                if (found != null && found.m_gameObject.activeInHierarchy) return found.m_gameObject;
            }
            return null;
        }

        /// <summary>Every GameObject in the world that is not destroyed (loaded scenes and DontDestroyOnLoad; no prefab assets).</summary>
        internal static IEnumerable<GameObject> AllLive()
        {
            var objects = EngineLoop.s_objects;
            for (int i = 0; i < objects.Count; i++)
            {
                GameObject go = objects[i];
                if (!go.m_destroyed && !go.m_isPrefab) yield return go;
            }
        }

        /// <summary>Calls the message (0 or 1 parameter, any visibility, up the class chain) on every enabled MonoBehaviour, if the object is active.</summary>
        internal void SendEngineMessage(string method, object arg)
        {
            if (!IsLive || !activeInHierarchy) return;
            Component[] snapshot = m_components.ToArray();
            foreach (Component c in snapshot)
            {
                if (c is MonoBehaviour mb && mb.m_enabled && !mb.m_destroyed)
                {
                    Messages.Invoker invoker = Messages.Find(mb.GetType(), method);
                    if (invoker != null) EngineLoop.Call(invoker, mb, arg);
                }
            }
        }
    }
}
