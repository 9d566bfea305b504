// Stand-in for the engine's Transform: local position, rotation and scale in a parent/children tree.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal Vector3 m_localPosition;
        internal Quaternion m_localRotation = Quaternion.identity;
        internal Vector3 m_localScale = Vector3.one;
        internal Transform m_parent;
        internal readonly List<Transform> m_children = new List<Transform>();

        public Vector3 localPosition
        {
            get => m_localPosition;
            set => m_localPosition = value;
        }

        public Vector3 localScale
        {
            get => m_localScale;
            set => m_localScale = value;
        }

        public Vector3 position
        {
            get => m_parent == null ? m_localPosition : m_parent.TransformPoint(m_localPosition);
            set => m_localPosition = m_parent == null ? value : m_parent.InverseTransformPoint(value);
        }

        public Quaternion rotation
        {
            get => m_parent == null ? m_localRotation : Quaternion.Mul(m_parent.rotation, m_localRotation);
            set => m_localRotation = m_parent == null ? value : Quaternion.Mul(Quaternion.Inverse(m_parent.rotation), value);
        }

        /// <summary>
        /// Multiplies the local scales component by component; Unity derives lossyScale from the
        /// world matrix, so the two differ under rotated parents with uneven scale.
        /// </summary>
        internal Vector3 lossyScale => m_parent == null ? m_localScale : Vector3.Scale(m_parent.lossyScale, m_localScale);

        public Transform parent
        {
            get => m_parent;
            set => SetParent(value, true);
        }

        internal Transform root
        {
            get
            {
                Transform t = this;
                while (t.m_parent != null) t = t.m_parent;
                return t;
            }
        }

        /// <summary>Keeps the world position, rotation and scale.</summary>
        public void SetParent(Transform p) => SetParent(p, true);

        internal void SetParent(Transform p, bool worldPositionStays)
        {
            // Parenting to itself or to a descendant is not checked here; Unity refuses that
            // parent and logs an error.
            if (p == m_parent) return;
            GameObject go = m_gameObject;
            bool wasActive = go.activeInHierarchy;
            Vector3 worldPosition = position;
            Quaternion worldRotation = rotation;
            Vector3 worldScale = lossyScale;
            if (p == null) go.m_sceneHandle = root.m_gameObject.m_sceneHandle;
            if (m_parent != null) m_parent.m_children.Remove(this);
            m_parent = p;
            if (p != null) p.m_children.Add(this);
            if (worldPositionStays)
            {
                position = worldPosition;
                rotation = worldRotation;
                m_localScale = p == null ? worldScale : Vector3.Divide(worldScale, p.lossyScale);
            }
            bool nowActive = go.activeInHierarchy;
            if (go.IsLive && wasActive != nowActive)
            {
                if (nowActive) EngineLoop.ActivateTree(go);
                else EngineLoop.DeactivateTree(go);
            }
        }

        /// <summary>A descendant by relative path "A/B"; inactive children are found too.</summary>
        public Transform Find(string n)
        {
            Transform current = this;
            foreach (string part in n.Split('/'))
            {
                Transform next = null;
                foreach (Transform child in current.m_children)
                {
                    if (child.m_gameObject.m_name == part)
                    {
                        next = child;
                        break;
                    }
                }
                if (next == null) return null;
                current = next;
            }
            return current;
        }

        internal Vector3 TransformPoint(Vector3 p)
        {
            Vector3 v = Quaternion.Rotate(m_localRotation, Vector3.Scale(p, m_localScale)) + m_localPosition;
            return m_parent == null ? v : m_parent.TransformPoint(v);
        }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            if (m_parent != null) p = m_parent.InverseTransformPoint(p);
            return Vector3.Divide(Quaternion.Rotate(Quaternion.Inverse(m_localRotation), p - m_localPosition), m_localScale);
        }

        /// <summary>Moves along the object's own axes.</summary>
        public void Translate(Vector3 translation) => Translate(translation, Space.Self);

        public void Translate(Vector3 translation, Space relativeTo)
        {
            position = position + (relativeTo == Space.World ? translation : Quaternion.Rotate(rotation, translation));
        }

        public void Rotate(Vector3 eulers)
        {
            m_localRotation = Quaternion.Mul(m_localRotation, Quaternion.Euler(eulers.x, eulers.y, eulers.z));
        }

        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            Quaternion q = Quaternion.AngleAxis(angle, axis);
            position = point + Quaternion.Rotate(q, position - point);
            rotation = Quaternion.Mul(q, rotation);
        }
    }
}
