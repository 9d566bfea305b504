// Replacement for Steamworks.NET's SteamUtils: the app id only.
namespace Steamworks
{
    public static class SteamUtils
    {
        /// <summary>The stand-in runs as Steam's test app, 480.</summary>
        public static AppId_t GetAppID()
        {
            return new AppId_t(480);
        }
    }
}
