// Stand-in for the 2D renderer's Light2D: holds color, intensity and outer angle; lights nothing.
namespace UnityEngine.Rendering.Universal
{
    public sealed class Light2D : Behaviour
    {
        public Color color { get; set; } = Color.white;
        public float intensity { get; set; } = 1f;
        public float pointLightOuterAngle { get; set; } = 360f;
    }
}
