// Replacement for Steamworks.NET's SteamUserStats: in-memory leaderboards (keep-best uploads), stats and achievements of the local user.
using System.Collections.Generic;
using System.Linq;

namespace Steamworks
{
    public static class SteamUserStats
    {
        private sealed class Leaderboard
        {
            public readonly Dictionary<ulong, int> scores = new Dictionary<ulong, int>();

            /// <summary>Rows by score, best first, ranks from 1.</summary>
            public LeaderboardEntry_t[] Ranked()
            {
                return scores.OrderByDescending(s => s.Value)
                    .Select((s, i) => new LeaderboardEntry_t { m_steamIDUser = new CSteamID(s.Key), m_nGlobalRank = i + 1, m_nScore = s.Value })
                    .ToArray();
            }
        }

        private static readonly Dictionary<string, ulong> s_boardHandles = new Dictionary<string, ulong>();
        private static readonly Dictionary<ulong, Leaderboard> s_boards = new Dictionary<ulong, Leaderboard>();
        private static readonly Dictionary<ulong, LeaderboardEntry_t[]> s_downloads = new Dictionary<ulong, LeaderboardEntry_t[]>();
        private static readonly Dictionary<string, int> s_stats = new Dictionary<string, int>();
        private static readonly HashSet<string> s_achievements = new HashSet<string>();
        // Achievements set since the last StoreStats, in the order they were set.
        private static readonly List<string> s_unstoredAchievements = new List<string>();

        internal static void Clear()
        {
            s_boardHandles.Clear();
            s_boards.Clear();
            s_downloads.Clear();
            s_stats.Clear();
            s_achievements.Clear();
            s_unstoredAchievements.Clear();
        }

        private static ulong GameId => (ulong)new CGameID(SteamUtils.GetAppID());

        /// <summary>Finds the board of that name, creating it when it does not exist yet.</summary>
        public static SteamAPICall_t FindLeaderboard(string pchLeaderboardName)
        {
            if (!s_boardHandles.TryGetValue(pchLeaderboardName, out ulong handle))
            {
                handle = SteamAPI.NextHandle();
                s_boardHandles[pchLeaderboardName] = handle;
                s_boards[handle] = new Leaderboard();
            }
            return SteamAPI.QueueCallResult(new LeaderboardFindResult_t
            {
                m_hSteamLeaderboard = new SteamLeaderboard_t(handle),
                m_bLeaderboardFound = 1
            });
        }

        /// <summary>Keeps the better of the user's old and new score; an unknown board fails.</summary>
        public static SteamAPICall_t UploadLeaderboardScore(SteamLeaderboard_t hSteamLeaderboard, ELeaderboardUploadScoreMethod eLeaderboardUploadScoreMethod, int nScore, int[] pScoreDetails, int cScoreDetailsCount)
        {
            var result = new LeaderboardScoreUploaded_t { m_hSteamLeaderboard = hSteamLeaderboard, m_nScore = nScore };
            if (s_boards.TryGetValue(hSteamLeaderboard.m_SteamLeaderboard, out Leaderboard board))
            {
                ulong user = SteamAPI.LocalUser.m_SteamID;
                if (!board.scores.TryGetValue(user, out int best) || nScore > best)
                {
                    board.scores[user] = nScore;
                    result.m_bScoreChanged = 1;
                }
                result.m_bSuccess = 1;
                result.m_nGlobalRankNew = board.Ranked().First(e => e.m_steamIDUser.m_SteamID == user).m_nGlobalRank;
            }
            return SteamAPI.QueueCallResult(result);
        }

        /// <summary>
        /// Global: ranks nRangeStart..nRangeEnd. GlobalAroundUser: the same range counted from the
        /// user's rank (no rows when the user has no score). Friends: the user's own row, the only
        /// friend there is. An unknown board gives no rows.
        /// </summary>
        public static SteamAPICall_t DownloadLeaderboardEntries(SteamLeaderboard_t hSteamLeaderboard, ELeaderboardDataRequest eLeaderboardDataRequest, int nRangeStart, int nRangeEnd)
        {
            LeaderboardEntry_t[] ranked = s_boards.TryGetValue(hSteamLeaderboard.m_SteamLeaderboard, out Leaderboard board)
                ? board.Ranked()
                : new LeaderboardEntry_t[0];
            ulong user = SteamAPI.LocalUser.m_SteamID;
            int userRank = ranked.Where(e => e.m_steamIDUser.m_SteamID == user).Select(e => e.m_nGlobalRank).FirstOrDefault();
            LeaderboardEntry_t[] rows;
            switch (eLeaderboardDataRequest)
            {
                case ELeaderboardDataRequest.k_ELeaderboardDataRequestGlobal:
                    rows = ranked.Where(e => e.m_nGlobalRank >= nRangeStart && e.m_nGlobalRank <= nRangeEnd).ToArray();
                    break;
                case ELeaderboardDataRequest.k_ELeaderboardDataRequestGlobalAroundUser:
                    rows = userRank == 0
                        ? new LeaderboardEntry_t[0]
                        : ranked.Where(e => e.m_nGlobalRank >= userRank + nRangeStart && e.m_nGlobalRank <= userRank + nRangeEnd).ToArray();
                    break;
                default:
                    rows = ranked.Where(e => e.m_steamIDUser.m_SteamID == user).ToArray();
                    break;
            }
            ulong entriesHandle = SteamAPI.NextHandle();
            s_downloads[entriesHandle] = rows;
            return SteamAPI.QueueCallResult(new LeaderboardScoresDownloaded_t
            {
                m_hSteamLeaderboard = hSteamLeaderboard,
                m_hSteamLeaderboardEntries = new SteamLeaderboardEntries_t(entriesHandle),
                m_cEntryCount = rows.Length
            });
        }

        public static bool GetDownloadedLeaderboardEntry(SteamLeaderboardEntries_t hSteamLeaderboardEntries, int index, out LeaderboardEntry_t pLeaderboardEntry, int[] pDetails, int cDetailsMax)
        {
            if (s_downloads.TryGetValue(hSteamLeaderboardEntries.m_SteamLeaderboardEntries, out LeaderboardEntry_t[] rows)
                && index >= 0 && index < rows.Length)
            {
                pLeaderboardEntry = rows[index];
                return true;
            }
            pLeaderboardEntry = default;
            return false;
        }

        /// <summary>Queues UserStatsReceived_t (OK, this app's game id); false before SteamAPI.Init.</summary>
        public static bool RequestCurrentStats()
        {
            if (!SteamAPI.s_initialized)
                return false;
            SteamAPI.QueueCallback(new UserStatsReceived_t { m_nGameID = GameId, m_eResult = EResult.k_EResultOK });
            return true;
        }

        public static bool SetStat(string pchName, int nData)
        {
            s_stats[pchName] = nData;
            return true;
        }

        /// <summary>A stat never set reads 0.</summary>
        public static bool GetStat(string pchName, out int pData)
        {
            s_stats.TryGetValue(pchName, out pData);
            return true;
        }

        public static bool SetAchievement(string pchName)
        {
            if (s_achievements.Add(pchName))
                s_unstoredAchievements.Add(pchName);
            return true;
        }

        public static bool GetAchievement(string pchName, out bool pbAchieved)
        {
            pbAchieved = s_achievements.Contains(pchName);
            return true;
        }

        /// <summary>No display texts are configured: "name" gives the API name itself, any other key "".</summary>
        public static string GetAchievementDisplayAttribute(string pchName, string pchKey)
        {
            return pchKey == "name" ? pchName : "";
        }

        /// <summary>
        /// Queues UserStatsStored_t (OK), then one UserAchievementStored_t (a full unlock, max progress
        /// 0) for each achievement set since the last store; false before SteamAPI.Init.
        /// </summary>
        public static bool StoreStats()
        {
            if (!SteamAPI.s_initialized)
                return false;
            SteamAPI.QueueCallback(new UserStatsStored_t { m_nGameID = GameId, m_eResult = EResult.k_EResultOK });
            foreach (string name in s_unstoredAchievements)
                SteamAPI.QueueCallback(new UserAchievementStored_t { m_nGameID = GameId, m_rgchAchievementName = name });
            s_unstoredAchievements.Clear();
            return true;
        }
    }
}
