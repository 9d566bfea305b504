// Stand-in for the engine's Screen: the full-screen flag is held.
namespace UnityEngine
{
    public static class Screen
    {
        public static bool fullScreen { get; set; } = true;
    }
}
