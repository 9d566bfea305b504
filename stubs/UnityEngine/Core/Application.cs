// Stand-in for the engine's Application: data folder, quit flag and URL opening recorded for the host.
using System;

namespace UnityEngine
{
    public static class Application
    {
        internal static int s_targetFrameRate = -1;

        public static string persistentDataPath => EngineHost.PersistentDataPath;
        public static SystemLanguage systemLanguage => SystemLanguage.English;

        public static int targetFrameRate
        {
            get => s_targetFrameRate;
            set => s_targetFrameRate = value;
        }

        public static void Quit() => EngineHost.s_quitRequested = true;

        public static void OpenURL(string url) => EngineHost.s_lastOpenedURL = url;
    }
}
