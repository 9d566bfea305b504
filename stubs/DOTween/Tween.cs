// Replacement for DOTween's Tween / Tweener: a value tween advanced each frame by DOTweenRunner, stopped when its target is destroyed.
namespace DG.Tweening
{
    public abstract class Tween
    {
        internal Ease ease = Ease.OutQuad;
        private readonly float _duration;
        private double _elapsed;
        private bool _started;

        internal Tween(float duration)
        {
            _duration = duration;
            DOTweenRunner.Add(this);
        }

        /// <summary>The object the tween writes to; once it is destroyed the tween stops.</summary>
        internal abstract UnityEngine.Object Target { get; }

        /// <summary>Reads the start value, on the tween's first frame.</summary>
        internal abstract void Begin();

        /// <summary>Writes the value at linear progress t (0..1).</summary>
        internal abstract void Apply(float t);

        /// <summary>Advances by deltaTime; false once the tween has ended or its target is gone.</summary>
        internal bool Advance(float deltaTime)
        {
            if (Target == null)
                return false;
            if (!_started)
            {
                Begin();
                _started = true;
            }
            _elapsed += deltaTime;
            // The small tolerance keeps a tween from ending one frame after a WaitForSeconds of the
            // same length.
            bool done = _duration <= 0f || _elapsed >= _duration - 1e-5;
            Apply(done ? 1f : (float)(_elapsed / _duration));
            return !done;
        }
    }

    public abstract class Tweener : Tween
    {
        internal Tweener(float duration) : base(duration)
        {
        }
    }
}
