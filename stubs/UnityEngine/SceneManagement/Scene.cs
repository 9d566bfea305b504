// Stand-in for the engine's Scene handle: a build index (or the DontDestroyOnLoad scene).
namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        internal readonly int m_Handle;

        internal Scene(int handle)
        {
            m_Handle = handle;
        }

        public int buildIndex => m_Handle >= 0 ? m_Handle : -1;

        public bool isLoaded => m_Handle == SceneManager.DontDestroyHandle || SceneManager.s_loaded.Contains(m_Handle);

        public override string ToString() => m_Handle == SceneManager.DontDestroyHandle ? "DontDestroyOnLoad" : "Scene " + m_Handle;
    }
}
