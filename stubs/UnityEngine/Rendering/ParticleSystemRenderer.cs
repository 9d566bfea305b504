// Stand-in for the engine's ParticleSystemRenderer: a Renderer of a particle system; draws nothing.
namespace UnityEngine
{
    public sealed class ParticleSystemRenderer : Renderer
    {
    }
}
