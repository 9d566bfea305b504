// Stand-in for the engine's Bounds: an axis-aligned box given by centre and size.
using System;

namespace UnityEngine
{
    [Serializable]
    public struct Bounds
    {
        public Vector3 center;
        public Vector3 size;

        public Bounds(Vector3 center, Vector3 size)
        {
            this.center = center;
            this.size = size;
        }

        public override string ToString() => $"Center: {center}, Extents: {size * 0.5f}";
    }
}
