// Stand-in for the UI Image: a Graphic showing a sprite; draws nothing.
namespace UnityEngine.UI
{
    public class Image : Graphic
    {
        public Sprite sprite { get; set; }
    }
}
