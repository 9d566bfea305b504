// Stand-in for the engine's SpriteRenderer: holds sprite, color and flip; draws nothing.
namespace UnityEngine
{
    public sealed class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
        public bool flipX { get; set; }

        /// <summary>World-space bounds: the sprite's bounds scaled by the transform's scale, at its position.</summary>
        public override Bounds bounds
        {
            get
            {
                if (sprite == null) return base.bounds;
                float sx = 1f, sy = 1f, sz = 1f;
                for (Transform t = transform; t != null; t = t.parent)
                {
                    sx *= t.localScale.x;
                    sy *= t.localScale.y;
                    sz *= t.localScale.z;
                }
                Bounds b = sprite.bounds;
                Vector3 p = transform.position;
                return new Bounds(
                    new Vector3(p.x + b.center.x * sx, p.y + b.center.y * sy, p.z + b.center.z * sz),
                    new Vector3(System.Math.Abs(b.size.x * sx), System.Math.Abs(b.size.y * sy), System.Math.Abs(b.size.z * sz)));
            }
        }
    }
}
