// Stand-in for the UI Graphic: holds color and material of a UI element; draws nothing.
namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public abstract class Graphic : MonoBehaviour
    {
        private Material _material;

        public virtual Color color { get; set; } = Color.white;

        /// <summary>This graphic's own material instance, made on first use.</summary>
        public virtual Material material
        {
            get { return _material ?? (_material = new Material()); }
            set { _material = value; }
        }

        public RectTransform rectTransform { get { return transform as RectTransform; } }
    }
}
