// Stand-in for the engine's LayerMask: the built-in layers and the project's layers at fixed numbers.
using System;

namespace UnityEngine
{
    public struct LayerMask
    {
        private static readonly string[] s_names =
        {
            "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI",
            "Player", "Enemy", "ArrowEnemy", "IgnoreCollision",
        };

        public static int NameToLayer(string layerName) => Array.IndexOf(s_names, layerName);
    }
}
