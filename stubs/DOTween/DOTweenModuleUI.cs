// Replacement for DOTween's UI module: DOAnchorPos on a RectTransform's anchoredPosition and DOFade on a CanvasGroup's alpha.
using System;
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>
    /// Both methods return a plain Tweener, where DOTween's versions return a TweenerCore with
    /// vector or float options, so code that expects the TweenerCore type does not compile against
    /// them.
    /// </summary>
    public static class DOTweenModuleUI
    {
        public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration, bool snapping = false)
        {
            return new AnchorPosTween(target, endValue, duration, snapping);
        }

        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
        {
            return new FadeTween(target, endValue, duration);
        }

        private sealed class AnchorPosTween : Tweener
        {
            private readonly RectTransform _target;
            private readonly Vector2 _end;
            private readonly bool _snapping;
            private Vector2 _start;

            internal AnchorPosTween(RectTransform target, Vector2 end, float duration, bool snapping) : base(duration)
            {
                _target = target;
                _end = end;
                _snapping = snapping;
            }

            internal override UnityEngine.Object Target => _target;

            internal override void Begin()
            {
                _start = _target.anchoredPosition;
            }

            internal override void Apply(float t)
            {
                float e = EaseCurves.Evaluate(ease, t);
                float x = _start.x + (_end.x - _start.x) * e;
                float y = _start.y + (_end.y - _start.y) * e;
                if (_snapping)
                {
                    x = MathF.Round(x);
                    y = MathF.Round(y);
                }
                _target.anchoredPosition = new Vector2(x, y);
            }
        }

        private sealed class FadeTween : Tweener
        {
            private readonly CanvasGroup _target;
            private readonly float _end;
            private float _start;

            internal FadeTween(CanvasGroup target, float end, float duration) : base(duration)
            {
                _target = target;
                _end = end;
            }

            internal override UnityEngine.Object Target => _target;

            internal override void Begin()
            {
                _start = _target.alpha;
            }

            internal override void Apply(float t)
            {
                _target.alpha = _start + (_end - _start) * EaseCurves.Evaluate(ease, t);
            }
        }
    }
}
