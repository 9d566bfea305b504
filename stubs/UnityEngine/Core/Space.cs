// Stand-in for the engine's Space enum (world or self coordinates).
namespace UnityEngine
{
    public enum Space
    {
        World = 0,
        Self = 1,
    }
}
