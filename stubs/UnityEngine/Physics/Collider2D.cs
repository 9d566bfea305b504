// Stand-in for the engine's Collider2D: an axis-aligned shape at its transform (scale applied, rotation ignored).
namespace UnityEngine
{
    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger { get; set; }
        public Vector2 offset { get; set; }

        /// <summary>The Rigidbody2D on this object or the nearest parent that has one.</summary>
        public Rigidbody2D attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    Rigidbody2D rb = t.GetComponent<Rigidbody2D>();
                    if (rb != null) return rb;
                }
                return null;
            }
        }

        /// <summary>The product of the local scales up the parent chain.</summary>
        internal Vector2 WorldScale
        {
            get
            {
                float x = 1f, y = 1f;
                for (Transform t = transform; t != null; t = t.parent)
                {
                    x *= t.localScale.x;
                    y *= t.localScale.y;
                }
                return new Vector2(x, y);
            }
        }

        internal Vector2 WorldCenter
        {
            get
            {
                Vector3 p = transform.position;
                Vector2 s = WorldScale;
                return new Vector2(p.x + offset.x * s.x, p.y + offset.y * s.y);
            }
        }

        /// <summary>The point of the shape nearest to p (p itself when it is inside).</summary>
        internal abstract Vector2 ClosestPoint(Vector2 p);

        /// <summary>Distance along the unit direction d from o to the shape, within maxDistance (0 when o is inside).</summary>
        internal abstract bool Cast(Vector2 o, Vector2 d, float maxDistance, out float distance);

        internal bool OverlapsCircle(Vector2 center, float radius)
        {
            Vector2 q = ClosestPoint(center);
            float dx = q.x - center.x, dy = q.y - center.y;
            return dx * dx + dy * dy <= radius * radius;
        }

        internal bool Overlaps(Collider2D other)
        {
            if (this is CircleCollider2D a) return other.OverlapsCircle(a.WorldCenter, a.WorldRadius);
            if (other is CircleCollider2D b) return OverlapsCircle(b.WorldCenter, b.WorldRadius);
            BoxCollider2D p = (BoxCollider2D)this, q = (BoxCollider2D)other;
            Vector2 pc = p.WorldCenter, ph = p.WorldHalfSize, qc = q.WorldCenter, qh = q.WorldHalfSize;
            return System.Math.Abs(pc.x - qc.x) <= ph.x + qh.x && System.Math.Abs(pc.y - qc.y) <= ph.y + qh.y;
        }
    }
}
