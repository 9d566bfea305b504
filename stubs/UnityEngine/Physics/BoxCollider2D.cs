// Stand-in for the engine's BoxCollider2D: an axis-aligned box of size × scale.
namespace UnityEngine
{
    public sealed class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = new Vector2(1f, 1f);

        /// <summary>
        /// The transform's rotation is not applied here, unlike Unity, where the box turns with its
        /// object.
        /// </summary>
        internal Vector2 WorldHalfSize
        {
            get
            {
                Vector2 s = WorldScale;
                return new Vector2(System.Math.Abs(size.x * s.x) / 2f, System.Math.Abs(size.y * s.y) / 2f);
            }
        }

        internal override Vector2 ClosestPoint(Vector2 p)
        {
            Vector2 c = WorldCenter, h = WorldHalfSize;
            return new Vector2(System.Math.Clamp(p.x, c.x - h.x, c.x + h.x), System.Math.Clamp(p.y, c.y - h.y, c.y + h.y));
        }

        internal override bool Cast(Vector2 o, Vector2 d, float maxDistance, out float distance)
        {
            Vector2 c = WorldCenter, h = WorldHalfSize;
            float tMin = 0f, tMax = maxDistance;
            distance = 0f;
            if (!Slab(o.x, d.x, c.x - h.x, c.x + h.x, ref tMin, ref tMax)) return false;
            if (!Slab(o.y, d.y, c.y - h.y, c.y + h.y, ref tMin, ref tMax)) return false;
            distance = tMin;
            return true;
        }

        private static bool Slab(float o, float d, float min, float max, ref float tMin, ref float tMax)
        {
            if (d == 0f) return o >= min && o <= max;
            float t1 = (min - o) / d, t2 = (max - o) / d;
            if (t1 > t2) { float t = t1; t1 = t2; t2 = t; }
            tMin = System.Math.Max(tMin, t1);
            tMax = System.Math.Min(tMax, t2);
            return tMin <= tMax;
        }
    }
}
