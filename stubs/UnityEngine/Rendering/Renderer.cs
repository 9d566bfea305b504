// Stand-in for the engine's Renderer: holds what the code sets (enabled, material, sorting layer); draws nothing.
namespace UnityEngine
{
    public class Renderer : Component
    {
        private Material _material;

        public bool enabled { get; set; } = true;
        public int sortingLayerID { get; set; }

        /// <summary>This renderer's own material instance, made on first use.</summary>
        public Material material
        {
            get { return _material ?? (_material = new Material()); }
            set { _material = value; }
        }

        /// <summary>World-space bounds: an empty box at the transform's position.</summary>
        public virtual Bounds bounds
        {
            get { return new Bounds(transform.position, Vector3.zero); }
        }
    }
}
