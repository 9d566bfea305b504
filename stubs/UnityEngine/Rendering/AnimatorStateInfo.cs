// Stand-in for the engine's AnimatorStateInfo: the state an Animator last played and its length.
namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        private readonly string _name;

        internal AnimatorStateInfo(string name, float length)
        {
            _name = name;
            this.length = length;
        }

        public float length { get; }

        public bool IsName(string name)
        {
            return _name == name;
        }
    }
}
