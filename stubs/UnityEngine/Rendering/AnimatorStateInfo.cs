// Stand-in for the engine's AnimatorStateInfo: the length of the state an Animator last played.
namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        internal AnimatorStateInfo(float length)
        {
            this.length = length;
        }

        public float length { get; }
    }
}
