// Test helper for the Steam jobs: the title and clan-screen objects they use, a clan ready to submit, the player's scores on Steam.
using System.Collections.Generic;
using Steamworks;
using UnityEngine;

public static class SteamScenes
{
    /// <summary>Steam's names of the four boards, by the board index the game submits to.</summary>
    public static readonly string[] BoardNames = { "Highscores Death Mode", "Highscores Death Mode 2", "Highscores Glory Mode", "Highscores Glory Mode 2" };

    /// <summary>The highscore table of the last load of scene 9.</summary>
    public static HighscoreTable Table;

    /// <summary>
    /// A fresh program on the title (the first scene's managers and title menu; every scene built on
    /// load as TitleScenes registers them, scene 9 with the highscore table too) with Steam's first
    /// answers in: the four boards found and their thresholds read (one Steam round trip each, a
    /// few frames), the stats received. steamHolds puts on Steam what earlier sessions left there;
    /// managersAwake runs once the managers are awake, before their Start.
    /// </summary>
    public static void Boot(System.Action steamHolds = null, System.Action managersAwake = null)
    {
        GameWorld.Reset();
        steamHolds?.Invoke();
        FirstScene.BuildManagers();
        managersAwake?.Invoke();
        TitleScenes.Title = FirstScene.BuildTitleMenu();
        TitleScenes.Register();
        GameWorld.OnSceneLoaded((int)MainManager.Scenes.SAVE_SLOT, () =>
        {
            TitleScenes.Clan = TitleScenes.BuildClanScreen();
            Table = HighscoreTable();
        });
        EngineHost.Step(10);
    }

    /// <summary>
    /// The clan screen's leaderboard panel: title, rows and the three mode buttons' labels.
    /// </summary>
    public static HighscoreTable HighscoreTable()
    {
        return GameWorld.Component<HighscoreTable>("HighscoreTable", table =>
        {
            Transform panel = table.transform;
            table.highscoreTitle = FirstScene.Text(panel, "HighscoreTitle");
            table.highscoreText = FirstScene.Text(panel, "HighscoreText");
            table.buttonGlobalText = FirstScene.Text(FirstScene.Node(panel, "GlobalButton").transform, "Text");
            table.buttonLocalText = FirstScene.Text(FirstScene.Node(panel, "LocalButton").transform, "Text");
            table.buttonFriendsText = FirstScene.Text(FirstScene.Node(panel, "FriendsButton").transform, "Text");
        });
    }

    /// <summary>
    /// A new clan started from the slot's buttons (TitleScenes.StartClan), played to the given battle
    /// with that many desertions, and saved as the results screen saves it. Leaves the map loaded.
    /// </summary>
    public static void Clan(string mode, int battle, int desertions = 0, int slot = 1)
    {
        TitleScenes.StartClan(slot, mode);
        for (int i = 0; i < desertions; i++)
        {
            SaveDataManager.Instance.DeserterCounter(1);
        }
        while (MainManager.Instance.level < battle)
        {
            MainManager.Instance.IncreaseLevel();
        }
        SaveDataManager.Instance.SaveProgress();
    }

    /// <summary>
    /// The local player's score on each board (null where there is none), read through the Steam
    /// client as another program would: find the board, download the player's row.
    /// </summary>
    public static int?[] PlayerScores()
    {
        var scores = new int?[BoardNames.Length];
        for (int i = 0; i < BoardNames.Length; i++)
        {
            int board = i;
            var find = new CallResult<LeaderboardFindResult_t>();
            var download = new CallResult<LeaderboardScoresDownloaded_t>();
            find.Set(SteamUserStats.FindLeaderboard(BoardNames[board]), (found, failed) =>
                download.Set(SteamUserStats.DownloadLeaderboardEntries(found.m_hSteamLeaderboard, ELeaderboardDataRequest.k_ELeaderboardDataRequestFriends, 1, 1), (rows, failed2) =>
                {
                    if (SteamUserStats.GetDownloadedLeaderboardEntry(rows.m_hSteamLeaderboardEntries, 0, out LeaderboardEntry_t row, null, 0))
                    {
                        scores[board] = row.m_nScore;
                    }
                }));
            SteamAPI.RunCallbacks();
            SteamAPI.RunCallbacks();
        }
        return scores;
    }
}
