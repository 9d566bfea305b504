// Stand-in for the engine's QualitySettings: the vSync count is held.
namespace UnityEngine
{
    public static class QualitySettings
    {
        public static int vSyncCount { get; set; } = 1;
    }
}
