// Stand-in for the engine's ContactPoint2D: the one contact point of a Collision2D.
namespace UnityEngine
{
    public struct ContactPoint2D
    {
        internal ContactPoint2D(Vector2 point) { this.point = point; }

        public Vector2 point { get; }
    }
}
