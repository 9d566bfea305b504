// Stand-in for the engine's AudioSource: Play makes isPlaying true for a placeholder clip length of scaled time (until Stop when looping); no sound.
namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        /// <summary>Clips are blank placeholders with no length: each plays this long (scaled seconds).</summary>
        internal const float ClipLength = 0.5f;

        private bool _playing;
        private float _playingUntil;

        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }

        public bool isPlaying
        {
            get { return _playing && clip != null && (loop || Time.time < _playingUntil); }
        }

        public void Play()
        {
            _playing = true;
            _playingUntil = Time.time + ClipLength;
        }

        public void Stop()
        {
            _playing = false;
        }
    }
}
