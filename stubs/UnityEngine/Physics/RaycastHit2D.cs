// Stand-in for the engine's RaycastHit2D: the result of Physics2D.Raycast, true when something was hit.
namespace UnityEngine
{
    public struct RaycastHit2D
    {
        internal RaycastHit2D(Collider2D collider, Vector2 point, float distance)
        {
            this.collider = collider;
            this.point = point;
            this.distance = distance;
        }

        public Collider2D collider { get; }
        public Vector2 point { get; }
        public float distance { get; }

        public static implicit operator bool(RaycastHit2D hit)
        {
            return hit.collider != null;
        }
    }
}
