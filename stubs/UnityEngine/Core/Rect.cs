// Stand-in for the engine's Rect: position and size, with Contains.
using System;

namespace UnityEngine
{
    [Serializable]
    public struct Rect
    {
        public float x;
        public float y;
        public float width;
        public float height;

        public Rect(float x, float y, float width, float height)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }

        public bool Contains(Vector2 point)
        {
            // Negative width or height is flipped into range here; Unity's Contains(Vector2) tests
            // only x to x + width and y to y + height.
            float xMin = Math.Min(x, x + width), xMax = Math.Max(x, x + width);
            float yMin = Math.Min(y, y + height), yMax = Math.Max(y, y + height);
            return point.x >= xMin && point.x < xMax && point.y >= yMin && point.y < yMax;
        }

        public override string ToString() => $"(x:{x:F2}, y:{y:F2}, width:{width:F2}, height:{height:F2})";
    }
}
