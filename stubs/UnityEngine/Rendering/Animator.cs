// Stand-in for the engine's Animator: records the state played; a state lasts its clip's length, else 1 s.
namespace UnityEngine
{
    public class Animator : Behaviour
    {
        private RuntimeAnimatorController _controller;
        private string _state;

        /// <summary>The controller's clips give state lengths; a host may set one. Never null: an empty controller by default.</summary>
        public RuntimeAnimatorController runtimeAnimatorController
        {
            get { return _controller ?? (_controller = new RuntimeAnimatorController()); }
            set { _controller = value; }
        }

        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            _state = stateName;
        }

        /// <summary>Play already makes its state current here, so an update has nothing left to apply.</summary>
        public void Update(float deltaTime)
        {
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            float length = 1f;
            foreach (AnimationClip clip in runtimeAnimatorController.animationClips)
            {
                if (clip != null && clip.name == _state)
                {
                    length = clip.length;
                    break;
                }
            }
            return new AnimatorStateInfo(length);
        }
    }
}
