// Replacement for Steamworks.NET's SteamFriends: the local user's name and an overlay that records the web page it was asked to open.
namespace Steamworks
{
    public static class SteamFriends
    {
        /// <summary>Host-facing: the URL of the last ActivateGameOverlayToWebPage, null when none.</summary>
        public static string LastOverlayURL { get; private set; }

        /// <summary>The local user is the only one known; anyone else is "[unknown]".</summary>
        public static string GetFriendPersonaName(CSteamID steamIDFriend)
        {
            return steamIDFriend.m_SteamID == SteamAPI.LocalUser.m_SteamID ? SteamAPI.LocalUserName : "[unknown]";
        }

        public static void ActivateGameOverlayToWebPage(string pchURL, EActivateGameOverlayToWebPageMode eMode)
        {
            LastOverlayURL = pchURL;
        }

        internal static void Clear()
        {
            LastOverlayURL = null;
        }
    }
}
