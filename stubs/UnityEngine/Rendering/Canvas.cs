// Stand-in for the engine's Canvas: holds render mode, scale factor and camera; no layout, no drawing.
namespace UnityEngine
{
    public sealed class Canvas : Behaviour
    {
        public RenderMode renderMode { get; set; } = RenderMode.ScreenSpaceOverlay;
        public float scaleFactor { get; set; } = 1f;
        public Camera worldCamera { get; set; }
    }
}
