// Stand-in for the engine's ParticleSystem: play state and the module values the code edits; emits nothing.
namespace UnityEngine
{
    public sealed class ParticleSystem : Component
    {
        private MinMaxCurve _rateOverTime = 10f;
        private MinMaxCurve _forceX = 0f;

        public bool isPlaying { get; private set; }

        public EmissionModule emission { get { return new EmissionModule(this); } }
        public ForceOverLifetimeModule forceOverLifetime { get { return new ForceOverLifetimeModule(this); } }

        public void Play()
        {
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
        }

        /// <summary>A handle that writes through to its particle system.</summary>
        public struct EmissionModule
        {
            private readonly ParticleSystem _system;

            internal EmissionModule(ParticleSystem system) { _system = system; }

            public MinMaxCurve rateOverTime
            {
                get { return _system._rateOverTime; }
                set { _system._rateOverTime = value; }
            }
        }

        /// <summary>A handle that writes through to its particle system.</summary>
        public struct ForceOverLifetimeModule
        {
            private readonly ParticleSystem _system;

            internal ForceOverLifetimeModule(ParticleSystem system) { _system = system; }

            public MinMaxCurve x
            {
                get { return _system._forceX; }
                set { _system._forceX = value; }
            }
        }

        public struct MinMaxCurve
        {
            public MinMaxCurve(float constant) { this.constant = constant; }

            /// <summary>
            /// Only a constant is kept. Unity's MinMaxCurve also has a mode and curves, which this
            /// stub lacks.
            /// </summary>
            public float constant { get; set; }

            public static implicit operator MinMaxCurve(float constant)
            {
                return new MinMaxCurve(constant);
            }
        }
    }
}
