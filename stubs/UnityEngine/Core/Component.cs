// Stand-in for the engine's Component: belongs to one GameObject, reaches its siblings and transform.
namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject m_gameObject;

        // Components are made only by GameObject.AddComponent, which names the owner before construction.
        public Component()
        {
            m_gameObject = GameObject.s_constructingFor;
        }

        public GameObject gameObject => m_gameObject;
        public Transform transform => m_gameObject.m_transform;

        public string tag
        {
            get => m_gameObject.tag;
            set => m_gameObject.tag = value;
        }

        internal override string GetName() => m_gameObject != null ? m_gameObject.name : m_name;

        internal override void SetName(string value)
        {
            if (m_gameObject != null) m_gameObject.name = value;
            else m_name = value;
        }

        public T GetComponent<T>() => m_gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() => m_gameObject.GetComponentInChildren<T>();
        public T[] GetComponentsInChildren<T>() => m_gameObject.GetComponentsInChildren<T>();
        public T GetComponentInParent<T>() => m_gameObject.GetComponentInParent<T>();
    }
}
