// Replacement for DOTween's ShortcutExtensions: DOShakePosition, a decaying random shake of transform.position that ends at the start.
using System;
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        private static readonly System.Random s_random = new System.Random();

        /// <summary>
        /// vibrato shakes per second, each a random direction in the x/y plane turned about half a
        /// turn (± randomness degrees) from the last, of length strength (falling to 0 when fadeOut);
        /// linear between them, and back at the start position at the end.
        /// </summary>
        public static Tweener DOShakePosition(this Transform target, float duration, float strength = 1f, int vibrato = 10, float randomness = 90f, bool snapping = false, bool fadeOut = true)
        {
            int shakes = Math.Max(2, (int)(vibrato * duration));
            Vector3[] offsets = new Vector3[shakes + 1];
            float angle = (float)(s_random.NextDouble() * 360.0);
            for (int i = 0; i < shakes; i++)
            {
                float length = fadeOut ? strength * (shakes - i) / shakes : strength;
                float radians = angle * MathF.PI / 180f;
                offsets[i] = new Vector3(MathF.Cos(radians) * length, MathF.Sin(radians) * length, 0f);
                angle += 180f + (float)((s_random.NextDouble() * 2.0 - 1.0) * randomness);
            }
            offsets[shakes] = new Vector3(0f, 0f, 0f);
            return new ShakePositionTween(target, offsets, duration, snapping) { ease = Ease.Linear };
        }

        private sealed class ShakePositionTween : Tweener
        {
            private readonly Transform _target;
            private readonly Vector3[] _offsets;
            private readonly bool _snapping;
            private Vector3 _start;

            internal ShakePositionTween(Transform target, Vector3[] offsets, float duration, bool snapping) : base(duration)
            {
                _target = target;
                _offsets = offsets;
                _snapping = snapping;
            }

            internal override UnityEngine.Object Target => _target;

            internal override void Begin()
            {
                _start = _target.position;
            }

            internal override void Apply(float t)
            {
                // The path runs from the start (offset 0) through each shake offset and back to 0.
                float progress = EaseCurves.Evaluate(ease, t) * _offsets.Length;
                int segment = Math.Min((int)progress, _offsets.Length - 1);
                float f = progress - segment;
                Vector3 from = segment == 0 ? new Vector3(0f, 0f, 0f) : _offsets[segment - 1];
                Vector3 to = _offsets[segment];
                float x = _start.x + from.x + (to.x - from.x) * f;
                float y = _start.y + from.y + (to.y - from.y) * f;
                float z = _start.z + from.z + (to.z - from.z) * f;
                if (_snapping)
                {
                    x = MathF.Round(x);
                    y = MathF.Round(y);
                    z = MathF.Round(z);
                }
                _target.position = new Vector3(x, y, z);
            }
        }
    }
}
