// Stand-in for the engine's CircleCollider2D: a circle of radius × the larger scale axis.
namespace UnityEngine
{
    public sealed class CircleCollider2D : Collider2D
    {
        public float radius { get; set; } = 0.5f;

        internal float WorldRadius
        {
            get
            {
                Vector2 s = WorldScale;
                return radius * System.Math.Max(System.Math.Abs(s.x), System.Math.Abs(s.y));
            }
        }

        internal override Vector2 ClosestPoint(Vector2 p)
        {
            Vector2 c = WorldCenter;
            float r = WorldRadius;
            float dx = p.x - c.x, dy = p.y - c.y;
            float d = (float)System.Math.Sqrt(dx * dx + dy * dy);
            if (d <= r) return p;
            return new Vector2(c.x + dx / d * r, c.y + dy / d * r);
        }

        internal override bool Cast(Vector2 o, Vector2 d, float maxDistance, out float distance)
        {
            Vector2 c = WorldCenter;
            float r = WorldRadius;
            float mx = o.x - c.x, my = o.y - c.y;
            float cc = mx * mx + my * my - r * r;
            distance = 0f;
            if (cc <= 0f) return true;
            float b = mx * d.x + my * d.y;
            float disc = b * b - cc;
            if (b > 0f || disc < 0f) return false;
            distance = -b - (float)System.Math.Sqrt(disc);
            return distance <= maxDistance;
        }
    }
}
