// Stand-in for the engine's Behaviour: a component that can be enabled and disabled.
namespace UnityEngine
{
    public class Behaviour : Component
    {
        internal bool m_enabled = true;

        public bool enabled
        {
            get => m_enabled;
            set
            {
                if (m_enabled == value) return;
                m_enabled = value;
                OnEnabledChanged();
            }
        }

        public bool isActiveAndEnabled => m_enabled && m_gameObject.activeInHierarchy;

        internal virtual void OnEnabledChanged() { }
    }
}
