/*
 * Connects the game to Steam leaderboards and stats on top of SteamManager. On start, when Steam
 * is up and the player's leaderboards setting is "on", Init sends four FindLeaderboard calls, and
 * their callbacks store each board handle and a ready flag. A coroutine waits for all four boards,
 * then downloads each board's top ten one at a time. _leaderboardInitID acts as a shared cursor,
 * so during this phase the download callback raises entry thresholds instead of filling the
 * HighscoreTable. UpdateScore uploads keep-best scores, and UpdateSteamStats routes named stat
 * changes to SteamStatsAndAchievements, which mirrors the user's stats, stores them after changes,
 * unlocks achievements and grants gems when Steam confirms an unlock.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.EventSystems;
using System.Linq;
using DG.Tweening;
using System.Collections.Generic;
using OPS.AntiCheat.Field;
using Steamworks;

public class SteamManagerDwarves : SteamManager
{
    /// <summary>
    /// One score threshold per board, in the same order as s_leaderboardNames; the threshold
    /// download can raise each one above its starting 10.
    /// </summary>
    public static List<int> leaderboardEntryThresholds = new(){10, 10, 10, 10};
    /// <summary>
    /// Cursor into the board list during threshold setup. Values below the board count send
    /// download results to the thresholds. Once it reaches the count, downloads go to the
    /// HighscoreTable.
    /// </summary>
    private static int _leaderboardInitID = 0;
    /// <summary>
    /// The position in this list is the leaderboardID used by every public method, from 0 to 3.
    /// </summary>
    private static List<string> s_leaderboardNames = new() {"Highscores Death Mode", "Highscores Death Mode 2", "Highscores Glory Mode", "Highscores Glory Mode 2"};
    private const ELeaderboardUploadScoreMethod s_leaderboardMethod = ELeaderboardUploadScoreMethod.k_ELeaderboardUploadScoreMethodKeepBest;
    /// <summary>
    /// Handles filled in by the find callbacks, indexed like s_leaderboardNames.
    /// </summary>
    private static List<SteamLeaderboard_t> s_currentLeaderboards;
        
    /// <summary>
    /// Set per board by its find callback. UpdateScore and the threshold coroutine wait on these
    /// flags.
    /// </summary>
    private static List<bool> s_initialized = new() {false, false, false, false};
        
    /// <summary>
    /// One CallResult per board, so the four FindLeaderboard calls sent by Init can all be pending
    /// at once.
    /// </summary>
    static CallResult<LeaderboardFindResult_t> m_findResult0 = new CallResult<LeaderboardFindResult_t>();
    static CallResult<LeaderboardFindResult_t> m_findResult1 = new CallResult<LeaderboardFindResult_t>();
    static CallResult<LeaderboardFindResult_t> m_findResult2 = new CallResult<LeaderboardFindResult_t>();
    static CallResult<LeaderboardFindResult_t> m_findResult3 = new CallResult<LeaderboardFindResult_t>();
        
    /// <summary>
    /// A single shared CallResult serves every upload.
    /// </summary>
    static CallResult<LeaderboardScoreUploaded_t> m_uploadResult = new CallResult<LeaderboardScoreUploaded_t>();
        
    /// <summary>
    /// A single shared CallResult serves every download, so the threshold coroutine issues the next
    /// download only after the previous one has been handled.
    /// </summary>
    static CallResult<LeaderboardScoresDownloaded_t> m_downloadResult = new CallResult<LeaderboardScoresDownloaded_t>();

    /// <summary>
    /// Taken from the same GameObject in Awake. UpdateSteamStats uses it without a null check.
    /// </summary>
    private static SteamStatsAndAchievements _steamStatsAndAchievements;

    protected override void Awake()
    {
        base.Awake();
        // Only the instance that base.Awake keeps as s_instance sets up the static state; any
        // other copy stops here.
        if (s_instance != this) return;
        
        s_currentLeaderboards = new List<SteamLeaderboard_t>();
        // Four placeholder handles make indexes 0 to 3 exist, so the find callbacks can assign
        // into them.
        s_currentLeaderboards.Add(new SteamLeaderboard_t());
        s_currentLeaderboards.Add(new SteamLeaderboard_t());
        s_currentLeaderboards.Add(new SteamLeaderboard_t());
        s_currentLeaderboards.Add(new SteamLeaderboard_t());
        
        _steamStatsAndAchievements = GetComponent<SteamStatsAndAchievements>();
    }

    void Start()
    {
        if (!SteamManager.Initialized) return;
        // Enabling the stats component runs its OnEnable, which builds the achievement list and
        // registers the Steam stat callbacks.
        _steamStatsAndAchievements.enabled = true;
        if (SaveDataManager.Instance.playerSettings.leaderboards == "on")
        {
            // find leaderboards
            Init();
            // Init only sends requests; the coroutine polls s_initialized until the asynchronous
            // find results arrive.
            StartCoroutine(InitializeLeaderboardThresholds());
        }
        else
        {
            Debug.Log("Leaderboards disabled by player.");
        }
    }

    /// <summary>
    /// Waits up to 10 seconds of game time for all four boards to be found. It then downloads the
    /// top ten of each board in order, letting the download callback advance _leaderboardInitID
    /// between requests.
    /// </summary>
    private static IEnumerator InitializeLeaderboardThresholds()
    {
        bool thresholdInitFailed = false;
        float thresholdTimer = Time.time + 10.0f;
        
        while (s_initialized.Any(entry => !entry))
        {
            if (Time.time > thresholdTimer)
            {
                // If any board is still missing at the timeout, nothing is downloaded, every
                // threshold stays at 10 and later downloads go to the highscore table.
                thresholdInitFailed = true;
                _leaderboardInitID = s_leaderboardNames.Count;
                break;
            }
            
            // Yielding null re-checks the flags once per frame.
            yield return null;
        }

        if (thresholdInitFailed)
        {
            Debug.Log("Could not initialize leaderboard thresholds!");
            yield break;
        }
        
        Debug.Log("All leaderboards were initialized!");

        // The cursor is still 0 here, so this first download sets the threshold of board 0.
        GetLeaderBoardData(_leaderboardInitID, ELeaderboardDataRequest.k_ELeaderboardDataRequestGlobal, 10);
        
        for (int i = 1; i < s_leaderboardNames.Count; i++)
        {
            while (_leaderboardInitID < i) yield return null;
            GetLeaderBoardData(_leaderboardInitID, ELeaderboardDataRequest.k_ELeaderboardDataRequestGlobal, 10);
        }
        
        Debug.Log("All leaderboard thresholds were initialized!");
    }
    
    public static void UpdateScore(int score, int leaderboardID, bool live = false)
    {
        // Live scores below the board's threshold are dropped without a request. With a threshold
        // of 250, a score of 200 is never uploaded. Non-live scores skip this check.
        if (live && score < leaderboardEntryThresholds[leaderboardID]) return;
        
        if (!s_initialized[leaderboardID])
        {
            Debug.Log("Can't upload to the leaderboard because it isn't loaded yet!");
            return;
        }
        
        Debug.Log("uploading score(" + score + ") to steam leaderboard(" + s_leaderboardNames[leaderboardID] + ")");
        // KeepBest means Steam keeps the player's existing entry when the new score is lower. No
        // extra details are attached, so the details array is null with a count of 0.
        var handle = SteamUserStats.UploadLeaderboardScore(s_currentLeaderboards[leaderboardID], s_leaderboardMethod, score, null, 0);
        m_uploadResult.Set(handle, OnLeaderboardUploadResult);
    }

    /// <summary>
    /// Sends one find request per board. The results arrive later through the matching callbacks,
    /// which only fire while Steam callbacks are being run.
    /// </summary>
    public static void Init()
    {
        SteamAPICall_t handle;

        handle = SteamUserStats.FindLeaderboard(s_leaderboardNames[0]);
        m_findResult0.Set(handle, OnLeaderboardFindResult0);
        
        handle = SteamUserStats.FindLeaderboard(s_leaderboardNames[1]);
        m_findResult1.Set(handle, OnLeaderboardFindResult1);
        
        handle = SteamUserStats.FindLeaderboard(s_leaderboardNames[2]);
        m_findResult2.Set(handle, OnLeaderboardFindResult2);
        
        handle = SteamUserStats.FindLeaderboard(s_leaderboardNames[3]);
        m_findResult3.Set(handle, OnLeaderboardFindResult3);
    }

    /// <summary>
    /// Stores the handle for board 0 and marks it ready only if the call did not fail and Steam
    /// reports the board as found. The three callbacks below do the same for boards 1 to 3.
    /// </summary>
    static void OnLeaderboardFindResult0(LeaderboardFindResult_t pCallback, bool failure) { 
        Debug.Log("STEAM LEADERBOARDS: Found - " + pCallback.m_bLeaderboardFound + " leaderboardID - " + pCallback.m_hSteamLeaderboard.m_SteamLeaderboard);
        s_currentLeaderboards[0] = pCallback.m_hSteamLeaderboard;
        s_initialized[0] = !failure && pCallback.m_bLeaderboardFound != 0;
    }
    
    static void OnLeaderboardFindResult1(LeaderboardFindResult_t pCallback, bool failure) { 
        Debug.Log("STEAM LEADERBOARDS: Found - " + pCallback.m_bLeaderboardFound + " leaderboardID - " + pCallback.m_hSteamLeaderboard.m_SteamLeaderboard);
        s_currentLeaderboards[1] = pCallback.m_hSteamLeaderboard;
        s_initialized[1] = !failure && pCallback.m_bLeaderboardFound != 0;
    }
    
    static void OnLeaderboardFindResult2(LeaderboardFindResult_t pCallback, bool failure) { 
        Debug.Log("STEAM LEADERBOARDS: Found - " + pCallback.m_bLeaderboardFound + " leaderboardID - " + pCallback.m_hSteamLeaderboard.m_SteamLeaderboard);
        s_currentLeaderboards[2] = pCallback.m_hSteamLeaderboard;
        s_initialized[2] = !failure && pCallback.m_bLeaderboardFound != 0;
    }

    static void OnLeaderboardFindResult3(LeaderboardFindResult_t pCallback, bool failure) { 
        Debug.Log("STEAM LEADERBOARDS: Found - " + pCallback.m_bLeaderboardFound + " leaderboardID - " + pCallback.m_hSteamLeaderboard.m_SteamLeaderboard);
        s_currentLeaderboards[3] = pCallback.m_hSteamLeaderboard;
        s_initialized[3] = !failure && pCallback.m_bLeaderboardFound != 0;
    }
    
    /// <summary>
    /// Only logs the outcome; no game state depends on the upload result.
    /// </summary>
    static void OnLeaderboardUploadResult(LeaderboardScoreUploaded_t pCallback, bool failure)
    {
        if (!failure) Debug.Log("STEAM LEADERBOARDS: Completed - " + pCallback.m_bSuccess + " NewScore: " + pCallback.m_nGlobalRankNew + " Score " + pCallback.m_nScore + " HasChanged - " + pCallback.m_bScoreChanged);
        else Debug.Log("Uploading new score to Steam failed!");
    }

    /// <summary>
    /// One leaderboard row in the form handed to HighscoreTable.FillLeaderboard.
    /// </summary>
    public struct LeaderboardData
    {
        public string username;
        public int rank;
        public int score;
    }
    /// <summary>
    /// Replaced with a new list on every download result.
    /// </summary>
    private static List<LeaderboardData> leaderboardDataset;

    /// <summary>
    /// Requests a range of rows from one board; the result arrives later in
    /// OnLeaderboardDownloadResult. Request types other than the three cases are ignored, and
    /// leaderboardID must be between 0 and 3.
    /// </summary>
    public static void GetLeaderBoardData(int leaderboardID, ELeaderboardDataRequest _type = ELeaderboardDataRequest.k_ELeaderboardDataRequestGlobal, int entries = 14)
    {
        if (!SteamManager.Initialized) return;

        SteamAPICall_t handle;

        switch(_type)
        {
            case ELeaderboardDataRequest.k_ELeaderboardDataRequestGlobal:
                // Global ranks from 1 to entries, so the default of 14 asks for the top 14.
                handle = SteamUserStats.DownloadLeaderboardEntries(s_currentLeaderboards[leaderboardID], _type, 1, entries);
                m_downloadResult.Set(handle, OnLeaderboardDownloadResult);
                break;
            case ELeaderboardDataRequest.k_ELeaderboardDataRequestGlobalAroundUser:
                // The range is relative to the user's own row. With entries = 14 it runs from -6
                // to 7, which covers 6 rows above the user, the user, and 7 rows below.
                handle = SteamUserStats.DownloadLeaderboardEntries(s_currentLeaderboards[leaderboardID], _type, -(entries / 2) + 1, (entries / 2));
                m_downloadResult.Set(handle, OnLeaderboardDownloadResult);
                break;
            case ELeaderboardDataRequest.k_ELeaderboardDataRequestFriends:
                // Friends requests fetch every friend's row. The range arguments are passed to the
                // Steam call.
                handle = SteamUserStats.DownloadLeaderboardEntries(s_currentLeaderboards[leaderboardID], _type, 1, entries);
                m_downloadResult.Set(handle, OnLeaderboardDownloadResult);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Turns the downloaded rows into LeaderboardData. During threshold setup it updates the
    /// current board's threshold and advances the cursor; after setup it hands the rows to the
    /// HighscoreTable in the scene.
    /// </summary>
    static void OnLeaderboardDownloadResult(LeaderboardScoresDownloaded_t pCallback, bool failure) 
    {
        // A failed call is only logged. The method still reads the entry count and builds the list
        // from the callback data.
        if (failure) Debug.Log(string.Format("Steam Leaderboard Download: Result - {0}", pCallback.m_hSteamLeaderboardEntries));
        
        leaderboardDataset = new List<LeaderboardData>();
        
        for (int i = 0; i < pCallback.m_cEntryCount; i++)
        {
            // No per-entry details are read, so the details array is null with a length of 0.
            SteamUserStats.GetDownloadedLeaderboardEntry(pCallback.m_hSteamLeaderboardEntries, i, out LeaderboardEntry_t entry, null, 0);
            
            LeaderboardData newLeaderboardEntry = new LeaderboardData
            {
                username = SteamFriends.GetFriendPersonaName(entry.m_steamIDUser),
                rank = entry.m_nGlobalRank,
                score = entry.m_nScore
            };
            leaderboardDataset.Add(newLeaderboardEntry);
        }

        // While the cursor is below the board count, this result belongs to the threshold setup
        // and never reaches the UI.
        if (_leaderboardInitID < s_leaderboardNames.Count)
        {
            // Needs a full top ten. A board with fewer rows leaves the threshold unchanged, since
            // any score still enters it.
            if (leaderboardDataset.Count >= 10)
            {
                // With ten rows requested, the last row is the tenth-place score. The threshold
                // only ever rises. If tenth place holds 340 and the threshold is 10, it becomes
                // 340, and later live scores under 340 are not uploaded.
                if (leaderboardDataset.Last().score > leaderboardEntryThresholds[_leaderboardInitID])
                    leaderboardEntryThresholds[_leaderboardInitID] = leaderboardDataset.Last().score;
                
                Debug.Log($"Score threshold for leaderboard {_leaderboardInitID}: {leaderboardEntryThresholds[_leaderboardInitID]}");
            }
            // Advancing the cursor releases the coroutine's wait for the next board. After the
            // last board it reaches 4, which ends the setup phase.
            _leaderboardInitID++;
            return;
        }
        // If the scene has no HighscoreTable, the rows are dropped.
        FindObjectOfType<HighscoreTable>()?.FillLeaderboard(leaderboardDataset);
    }
    
    /// <summary>
    /// Maps a stat name to an update on the stats component. The counters add value. "maxShopTier"
    /// keeps the highest value seen. "forgeRarity" unlocks a forge achievement by rarity. Unknown
    /// names are logged and ignored.
    /// </summary>
    public static void UpdateSteamStats(string statName, int value)
    {
        if (!SteamManager.Initialized) return;
        switch (statName)
        {
            case "killsOrcs":
                _steamStatsAndAchievements.AddKillsOrcs(value);
                break;
            case "deathsDwarves":
                _steamStatsAndAchievements.AddDeathsDwarves(value);
                break;
            case "lootAcquired":
                _steamStatsAndAchievements.AddLootAcquired(value);
                break;
            case "battlesWon":
                _steamStatsAndAchievements.AddBattlesWon(value);
                break;
            case "maxShopTier":
                _steamStatsAndAchievements.CompareMaxShopTier(value);
                break;
            case "forgeRarity":
                _steamStatsAndAchievements.CheckSmithAchievements(value);
                break;
            default:
                Debug.Log("Stat not found: " + statName);
                break;
        }
    }
}

/// <summary>
/// Keeps a local copy of the user's Steam stats and achievement flags. Update requests the stats
/// once Steam is up, and after they arrive it writes all five stats back and calls StoreStats on
/// any frame where a change was flagged. The callbacks reload the data, re-sync after rejected
/// values, and grant gems when Steam confirms an unlock.
/// </summary>
internal
class SteamStatsAndAchievements : MonoBehaviour
{
    /// <summary>
    /// Each name's ToString is used as the Steam achievement API name and matched in GrantRewards,
    /// so renaming a member changes which Steam achievement it refers to. The declaration order
    /// sets each entry's index in m_Achievements.
    /// </summary>
    private enum Achievement : int
    {
        ACH_KILLS_ORCS_10,
        ACH_KILLS_ORCS_100,
        ACH_KILLS_ORCS_500,
        ACH_KILLS_ORCS_1000,
        ACH_KILLS_ORCS_10000,
        ACH_KILLS_ORCS_100000,
        ACH_KILLS_ORCS_1000000,
        ACH_FORGE_GOOD,
        ACH_FORGE_RARE,
        ACH_FORGE_EPIC,
        ACH_FORGE_LEGENDARY,
        ACH_FORGE_MYTHIC,
        ACH_SHOP_TIER_2,
        ACH_SHOP_TIER_5,
        ACH_SHOP_TIER_10,
        ACH_SHOP_TIER_15,
        ACH_SHOP_TIER_20,
        ACH_SHOP_TIER_25,
        ACH_BATTLES_WON_10,
        ACH_BATTLES_WON_50,
        ACH_BATTLES_WON_100,
        ACH_BATTLES_WON_500,
        ACH_BATTLES_WON_1000,
        ACH_BATTLES_WON_10000,
        ACH_BATTLES_WON_100000,
        ACH_LOOT_5,
        ACH_LOOT_20,
        ACH_LOOT_100,
        ACH_LOOT_500,
        ACH_LOOT_1000,
        ACH_LOOT_10000,
        ACH_LOOT_100000,
        ACH_DEATHS_DWARVES_1,
        ACH_DEATHS_DWARVES_10,
        ACH_DEATHS_DWARVES_50,
        ACH_DEATHS_DWARVES_100,
        ACH_DEATHS_DWARVES_500,
        ACH_DEATHS_DWARVES_1000
    };
    // Our GameID
    private CGameID m_GameID;

    // Did we get the stats from Steam?
    private bool m_bRequestedStats;
    
    /// <summary>
    /// Becomes true only after a successful stats callback for this game. Until then Update writes
    /// nothing to Steam.
    /// </summary>
    private bool m_bStatsValid;

    // Should we store stats this frame?
    private bool m_bStoreStats;

    // Current Stat details
    private int _killsOrcs;
    /// <summary>
    /// Local totals mirrored from the Steam stats of the same names. OnUserStatsReceived overwrites
    /// them, so increments made before the stats arrive are replaced by the server values.
    /// </summary>
    private int _deathsDwarves;
    private int _lootAcquired;
    private int _battlesWon;
    private int _maxShopTier;

    // Persisted Achievement details
    private Achievement_t[] m_Achievements = new Achievement_t[Enum.GetNames(typeof(Achievement)).Length];

    /// <summary>
    /// Holds one achievement's ID, its display name and description from Steam, and whether it is
    /// unlocked.
    /// </summary>
    class Achievement_t
    {
        public Achievement m_eAchievementID;
        public string m_strName;
        public string m_strDescription;
        public bool m_bAchieved;

        /// <summary>
        /// Creates an Achievement. You must also set the name and description.
        /// </summary>
        public Achievement_t(Achievement achievementID, string name, string desc)
        {
            m_eAchievementID = achievementID;
            m_strName = name;
            m_strDescription = desc;
            m_bAchieved = false;
        }
    }
    
    /// <summary>
    /// Fields that keep the Callback objects created in OnEnable.
    /// </summary>
    protected Callback<UserStatsReceived_t> m_UserStatsReceived;
    protected Callback<UserStatsStored_t> m_UserStatsStored;
    protected Callback<UserAchievementStored_t> m_UserAchievementStored;

    /// <summary>
    /// Fills m_Achievements with one entry per enum value in declaration order and registers the
    /// three Steam callbacks. Stats are not requested here; Update does that on a later frame.
    /// Running it again rebuilds the entries, so every flag starts false until the stats arrive
    /// again.
    /// </summary>
    void OnEnable()
    {
        Debug.Log("SteamStats enabled");
        
        var i = 0;
        foreach (Achievement achievement in Enum.GetValues(typeof(Achievement)))
        {
            m_Achievements[i] = new Achievement_t(achievement, "", "");
            i++;
        }

        // The app ID is kept so the callbacks can ignore results meant for other games.
        m_GameID = new CGameID(SteamUtils.GetAppID());
        m_UserStatsReceived = Callback<UserStatsReceived_t>.Create(OnUserStatsReceived);
        m_UserStatsStored = Callback<UserStatsStored_t>.Create(OnUserStatsStored);
        m_UserAchievementStored = Callback<UserAchievementStored_t>.Create(OnAchievementStored);
        m_bRequestedStats = false;
        m_bStatsValid = false;
        Debug.Log("SteamStats requested");
    }
    
    /// <summary>
    /// Requests stats until a request succeeds. Once the stats are valid, it pushes all five local
    /// stats and stores them whenever a change is flagged. All these writes are batched into one
    /// StoreStats call per frame.
    /// </summary>
    void Update()
    {
        if (!SteamManager.Initialized) return;

        if (!m_bRequestedStats)
        {
            // Is Steam Loaded? if no, can't get stats, done
            if (!SteamManager.Initialized)
            {
                m_bRequestedStats = true;
                return;
            }

            // If yes, request our stats
            bool bSuccess = SteamUserStats.RequestCurrentStats();

            // This function should only return false if we weren't logged in, and we already checked that.
            // But handle it being false again anyway, just ask again later.
            m_bRequestedStats = bSuccess;
        }

        if (!m_bStatsValid) return;
        
        if (m_bStoreStats)
        {
            SteamUserStats.SetStat("killsOrcs", _killsOrcs);
            SteamUserStats.SetStat("deathsDwarves", _deathsDwarves);
            SteamUserStats.SetStat("lootAcquired", _lootAcquired);
            SteamUserStats.SetStat("battlesWon", _battlesWon);
            SteamUserStats.SetStat("maxShopTier", _maxShopTier);
            
            bool bSuccess = SteamUserStats.StoreStats();
            // If this failed, we never sent anything to the server, try
            // again later.
            m_bStoreStats = (!bSuccess);
        }
    }

    /// <summary>
    /// Only ACH_KILLS_ORCS_10 is checked, unlocked when the local orc-kill total reaches 10. No
    /// other achievement is evaluated here.
    /// </summary>
    private void EvaluateAchievements()
    {
        // evaluate achievement
        foreach (Achievement_t achievement in m_Achievements)
        {
            if (achievement.m_bAchieved == false && achievement.m_eAchievementID == Achievement.ACH_KILLS_ORCS_10 && _killsOrcs >= 10)
            {
                UnlockAchievement(achievement);
            }
        }
    }

    /// <summary>
    /// Every Add method raises a local total and flags a store. The new value reaches Steam on the
    /// next Update after the stats are valid.
    /// </summary>
    public void AddKillsOrcs(int orcKills)
    {
        _killsOrcs += orcKills;
        m_bStoreStats = true;
    }
    
    public void AddDeathsDwarves(int dwarfDeaths)
    {
        _deathsDwarves += dwarfDeaths;
        m_bStoreStats = true;
    }
    
    public void AddLootAcquired(int acquiredLoot)
    {
        _lootAcquired += acquiredLoot;
        Debug.Log("Total loot acquired: " + _lootAcquired);
        m_bStoreStats = true;
    }
    
    public void AddBattlesWon(int wonBattles)
    {
        _battlesWon += wonBattles;
        Debug.Log("Total battles won: " + _battlesWon);
        m_bStoreStats = true;
    }
    
    /// <summary>
    /// Keeps only the maximum: with a stored tier of 7, a report of 5 changes nothing, and a report
    /// of 9 sets 9 and flags a store.
    /// </summary>
    public void CompareMaxShopTier(int maxShopTier)
    {
        if (_maxShopTier >= maxShopTier) return;
        _maxShopTier = maxShopTier;
        m_bStoreStats = true;
    }

    /// <summary>
    /// Maps a rarity value to a forge achievement. 2 to 5 pick rare to mythic, and any other value
    /// falls back to ACH_FORGE_GOOD. The matching entry is unlocked if it has not been already.
    /// </summary>
    public void CheckSmithAchievements(int value)
    {
        Achievement achievement = Achievement.ACH_FORGE_GOOD;
        // 2 == rare
        if (value == 2) achievement = Achievement.ACH_FORGE_RARE;
        // 3 == epic
        if (value == 3) achievement = Achievement.ACH_FORGE_EPIC;
        // 4 == legendary
        if (value == 4) achievement = Achievement.ACH_FORGE_LEGENDARY;
        // 5 == mythic
        if (value == 5) achievement = Achievement.ACH_FORGE_MYTHIC;
        foreach (Achievement_t ach in m_Achievements)
        {
            // Skips slots that OnEnable has not filled yet.
            if (ach == null) continue;
            if (ach.m_eAchievementID == achievement)
            {
                UnlockAchievement(ach);
            }
        }
    }

    /// <summary>
    /// The early return keeps an achievement from being set twice in one session. The actual store
    /// happens with the stats batch in the next Update.
    /// </summary>
    void UnlockAchievement(Achievement_t achievement)
    {
        if (achievement.m_bAchieved) return;
        achievement.m_bAchieved = true;

        // mark it down
        SteamUserStats.SetAchievement(achievement.m_eAchievementID.ToString());

        // Store stats end of frame
        m_bStoreStats = true;
    }
    
    //-----------------------------------------------------------------------------
    // Purpose: We have stats data from Steam. It is authoritative, so update
    //			our data with those results now.
    //-----------------------------------------------------------------------------
    private void OnUserStatsReceived(UserStatsReceived_t pCallback)
    {
        // Replaces local state with Steam's values when a successful stats result for this game
        // arrives. Other games' results and failed results are ignored apart from a log line.
        if (!SteamManager.Initialized) return;

        // we may get callbacks for other games' stats arriving, ignore them
        if ((ulong)m_GameID == pCallback.m_nGameID)
        {
            if (EResult.k_EResultOK == pCallback.m_eResult)
            {
                Debug.Log("Received stats and achievements from Steam\n");

                // From here on, Update is allowed to write stats back to Steam.
                m_bStatsValid = true;

                // load achievements
                foreach (Achievement_t ach in m_Achievements)
                {
                    // The out argument writes the unlock flag straight into the entry. The display
                    // name and description are read only when the lookup succeeds.
                    if (SteamUserStats.GetAchievement(ach.m_eAchievementID.ToString(), out ach.m_bAchieved))
                    {
                        ach.m_strName = SteamUserStats.GetAchievementDisplayAttribute(ach.m_eAchievementID.ToString(), "name");
                        ach.m_strDescription = SteamUserStats.GetAchievementDisplayAttribute(ach.m_eAchievementID.ToString(), "desc");
                    }
                    else
                    {
                        Debug.LogWarning("SteamUserStats.GetAchievement failed for Achievement " + ach.m_eAchievementID + "\nIs it registered in the Steam Partner site?");
                    }
                }

                // load stats
                SteamUserStats.GetStat("killsOrcs", out _killsOrcs);
                SteamUserStats.GetStat("deathsDwarves", out _deathsDwarves);
                SteamUserStats.GetStat("lootAcquired", out _lootAcquired);
                SteamUserStats.GetStat("battlesWon", out _battlesWon);
                SteamUserStats.GetStat("maxShopTier", out _maxShopTier);


            }
            else
            {
                Debug.Log("RequestStats - failed, " + pCallback.m_eResult);
            }
        }
    }

    //-----------------------------------------------------------------------------
    // Purpose: Our stats data was stored!
    //-----------------------------------------------------------------------------
    private void OnUserStatsStored(UserStatsStored_t pCallback)
    {
        // we may get callbacks for other games' stats arriving, ignore them
        if ((ulong)m_GameID == pCallback.m_nGameID)
        {
            // Only the result is logged; no local state changes on success or failure.
            if (EResult.k_EResultOK == pCallback.m_eResult)
            {
                Debug.Log("StoreStats - success");
            }
            else if (EResult.k_EResultInvalidParam == pCallback.m_eResult)
            {
                // One or more stats we set broke a constraint. They've been reverted,
                // and we should re-iterate the values now to keep in sync.
                Debug.Log("StoreStats - some failed to validate");
                // Fake up a callback here so that we re-load the values.
                var callback = new UserStatsReceived_t();
                // Building a successful result with this game's ID makes OnUserStatsReceived
                // reload the stats and achievement flags that Steam reverted.
                callback.m_eResult = EResult.k_EResultOK;
                callback.m_nGameID = (ulong)m_GameID;
                OnUserStatsReceived(callback);
            }
            else
            {
                Debug.Log("StoreStats - failed, " + pCallback.m_eResult);
            }
        }
    }

    //-----------------------------------------------------
    // Purpose: An achievement was stored
    //-----------------------------------------------------
    private void OnAchievementStored(UserAchievementStored_t pCallback)
    {
        // we may get callbacks for other games' stats arriving, ignore them
        if ((ulong)m_GameID == pCallback.m_nGameID)
        {
            // A max progress of 0 marks a real unlock rather than a progress notice, and only then
            // are gems granted.
            if (0 == pCallback.m_nMaxProgress)
            {
                Debug.Log("Achievement '" + pCallback.m_rgchAchievementName + "' unlocked!");
                GrantRewards(pCallback.m_rgchAchievementName);
            }
            else
            {
                Debug.Log("Achievement '" + pCallback.m_rgchAchievementName + "' progress callback, (" + pCallback.m_nCurProgress + "," + pCallback.m_nMaxProgress + ")");
            }
        }
    }

    /// <summary>
    /// Grants gems by tier: 1 for the first tier of each achievement family, then 3, 5 and 10 for
    /// the next tiers, and 20 for every other name, including the highest tiers.
    /// </summary>
    private void GrantRewards(string achievementName)
    {
        switch (achievementName)
        {
            case "ACH_KILLS_ORCS_10":
            case "ACH_FORGE_GOOD":
            case "ACH_DEATHS_DWARVES_1":
            case "ACH_LOOT_5":
            case "ACH_BATTLES_WON_10":
            case "ACH_SHOP_TIER_2":
                SaveDataManager.Instance.GrantGems(1);
                break;
            case "ACH_KILLS_ORCS_100":
            case "ACH_FORGE_RARE":
            case "ACH_DEATHS_DWARVES_10":
            case "ACH_LOOT_20":
            case "ACH_BATTLES_WON_50":
            case "ACH_SHOP_TIER_5":
                SaveDataManager.Instance.GrantGems(3);
                break;
            case "ACH_KILLS_ORCS_500":
            case "ACH_FORGE_EPIC":
            case "ACH_DEATHS_DWARVES_50":
            case "ACH_LOOT_100":
            case "ACH_BATTLES_WON_100":
            case "ACH_SHOP_TIER_10":
                SaveDataManager.Instance.GrantGems(5);
                break;
            case "ACH_KILLS_ORCS_1000":
            case "ACH_FORGE_LEGENDARY":
            case "ACH_DEATHS_DWARVES_100":
            case "ACH_LOOT_500":
            case "ACH_BATTLES_WON_500":
            case "ACH_SHOP_TIER_15":
                SaveDataManager.Instance.GrantGems(10);
                break;
            //All other achievements give 20 gems
            default:
                SaveDataManager.Instance.GrantGems(20);
                break;
        }
    }
    
}
