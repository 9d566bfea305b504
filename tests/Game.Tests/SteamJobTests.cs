/*
 * Tests the game's Steam jobs: the leaderboard table, score submission on retiring, after battles
 * and on saves, the cases that submit nothing, the forge achievement's gem reward, and stat
 * totals. Each test starts a fresh program with SteamScenes.Boot and starts clans with
 * SteamScenes.Clan. It then steps frames so Steam's call results arrive and reads the player's
 * scores back per board with SteamScenes.PlayerScores. In these tests a clan's submitted score is
 * its battle level minus one. The score goes on its mode's first board, or on that mode's second
 * board once the clan has a desertion.
 */
using System.Linq;
using BayatGames.SaveGameFree;
using Steamworks;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>Jobs that go through Steam (J6 leaderboards, J7 highscores, stats and the forge achievements) and their rules.</summary>
public class SteamJobTests
{
    private const string Gold = "<color=#c9b037>";

    /// <summary>
    /// Expected table text for one row: TopRow("Player", 41) is the gold tag, "1.", the name at
    /// indent 80, 41 at indent 350, then the closing tags and a newline.
    /// </summary>
    private static string TopRow(string name, int score) => Gold + "1.<indent=80>" + name + "<indent=350>" + score + "</indent></indent>\n</color>";

    [Fact]
    public void J6_TheTableShowsTheCachedBoardFirstThenSteamsRowsForEachBoardAndMode()
    {
        SteamScenes.Boot();
        // Board 0's cached text, which the table must show before Steam answers.
        SaveDataManager.Instance.SaveLeaderboard(0, "rows of an earlier session");
        // The player's best on the Death board, from an earlier run.
        SteamManagerDwarves.UpdateScore(41, 0);
        EngineHost.Step();

        TitleScenes.Title.StartBattle();
        HighscoreTable table = SteamScenes.Table;
        Assert.Equal("Greatest Clan Leaders", table.highscoreTitle.text);
        Assert.Equal("rows of an earlier session", table.highscoreText.text);
        // After one frame Steam's row replaces the cached text and is cached back under board 0.
        EngineHost.Step();
        Assert.Equal(TopRow("Player", 41), table.highscoreText.text);
        Assert.Equal(TopRow("Player", 41), SaveDataManager.Instance.LoadLeaderboard(0));
        Assert.Equal(Color.green, table.buttonGlobalText.color);

        // Local and friends each turn only their own label green; with one player, every view
        // shows the same row.
        table.LocalButton();
        EngineHost.Step();
        Assert.Equal(new[] { Color.white, Color.green, Color.white }, new[] { table.buttonGlobalText.color, table.buttonLocalText.color, table.buttonFriendsText.color });
        Assert.Equal(TopRow("Player", 41), table.highscoreText.text);
        table.FriendsButton();
        EngineHost.Step();
        Assert.Equal(new[] { Color.white, Color.white, Color.green }, new[] { table.buttonGlobalText.color, table.buttonLocalText.color, table.buttonFriendsText.color });
        Assert.Equal(TopRow("Player", 41), table.highscoreText.text);

        // Next goes to the Death mode's second board, which has no rows; two Prevs from there wrap
        // past the first board to the last, the Glory board with the Dishonored suffix.
        table.NextButton();
        EngineHost.Step();
        Assert.Equal("Greatest Clan Leaders - Dishonored", table.highscoreTitle.text);
        Assert.Equal("", table.highscoreText.text);
        table.PrevButton();
        table.PrevButton();
        Assert.Equal("Glorious Clan Leaders - Dishonored", table.highscoreTitle.text);

        // Steam finds the boards only after the ten-second wait: the table still gets its rows.
        SteamScenes.Boot(null, () => new GameObject("SteamLag").AddComponent<SteamLag>());
        // The lag object disabled the Steam client in its first Start; six hundred frames pass
        // before the client is enabled again.
        EngineHost.Step(600);
        Object.FindObjectOfType<SteamManagerDwarves>().enabled = true;
        EngineHost.Step();
        SteamManagerDwarves.UpdateScore(41, 0);
        EngineHost.Step();
        TitleScenes.Title.StartBattle();
        EngineHost.Step();
        Assert.Equal(TopRow("Player", 41), SteamScenes.Table.highscoreText.text);
    }

    /// <summary>Holds back Steam's answers from the first frame on, until the test enables its client again.</summary>
    private class SteamLag : MonoBehaviour
    {
        private void Start() => FindObjectOfType<SteamManagerDwarves>().enabled = false;
    }

    [Fact]
    public void J7_RetiringAClanFromThePauseMenuOrItsSlotSubmitsItsScoreToItsBoard()
    {
        SteamScenes.Boot();
        SteamScenes.Clan("Glory", 8, desertions: 1, slot: 3);
        SteamScenes.Clan("Death", 12);
        // Slot 1's Death clan at level 12 is retired, so 11 lands on board 0 and the title scene
        // is loaded.
        TitleScenes.OpenOverlayInGame().pauseMenu.RetireClan();
        EngineHost.Step();
        Assert.True(SceneManager.GetSceneByBuildIndex(0).isLoaded);
        Assert.Equal(new int?[] { 11, null, null, null }, SteamScenes.PlayerScores());

        TitleScenes.OpenClanScreen();
        EngineHost.Step();
        Assert.Equal(TopRow("Player", 11), SteamScenes.Table.highscoreText.text);

        // Slot 3's clan, then the never-played slot 2, which has no score to submit.
        foreach (int slot in new[] { 3, 2 })
        {
            // Opens the slot's retire popout. Confirming retires slot 3's Glory clan at level 8
            // with one desertion, which puts 7 on board 3; slot 2 submits nothing.
            TitleScenes.Clan.slots[slot - 1].ResetClanButton();
            TitleScenes.Clan.retirePopout.ConfirmRetire();
            EngineHost.Step();
        }
        Assert.Equal(new int?[] { 11, null, null, 7 }, SteamScenes.PlayerScores());
    }

    [Fact]
    public void J7_TheResultsSubmitLiveAfterAWonBattleAndFinalOnGameOverAndStoreTheBattlesStats()
    {
        SteamScenes.Boot();
        SteamScenes.Clan("Death", 15);
        MainManager main = MainManager.Instance;

        // To War counts a desertion, the results take it back.
        int kills = BattleScenes.ChooseOrcBattle();
        BattleScenes.GoToWar();
        main.SetPlayerDwarfHasFallen(main.playerDwarfs[1].id);
        BattleScenes.EndBattle(ItemHelpers.Instance.GetItem("Battle Axe", "normal"));
        EngineHost.Step(2);
        // The won battle, with one fallen dwarf, submits 14 live; the desertion counted by To War
        // is gone by then, so the score stays on board 0.
        Assert.Equal(new int?[] { 14, null, null, null }, SteamScenes.PlayerScores());
        Object.FindObjectOfType<ButtonsResultScene>().OkButton();

        // A lost battle counts no kills.
        BattleScenes.ChooseOrcBattle();
        BattleScenes.GoToWar();
        main.SetPlayerDwarfHasFallen(main.playerDwarfs[0].id);
        BattleScenes.EndBattle();
        EngineHost.Step(2);

        // The lost battle ends the game and submits 15, one higher after the win. The stats count
        // the first battle's kills, both fallen dwarves, one loot and one win.
        Assert.Equal(new int?[] { 15, null, null, null }, SteamScenes.PlayerScores());
        string[] names = { "killsOrcs", "deathsDwarves", "lootAcquired", "battlesWon" };
        Assert.Equal(new[] { kills, 2, 1, 1 }, names.Select(name => SteamUserStats.GetStat(name, out int value) ? value : -1));
    }

    [Fact]
    public void ScoresGoToTheBoardOfTheClansModeAndDesertions()
    {
        SteamScenes.Boot();
        foreach ((string mode, int slot) in new[] { ("Death", 1), ("Glory", 2) })
        {
            // For each mode, a save at its level puts one less on the mode's first board: Death 5
            // gives 4 on board 0, Glory 7 gives 6 on board 2. One desertion and one level then
            // move the next save to the second board, with 5 or 7.
            SteamScenes.Clan(mode, mode == "Death" ? 5 : 7, slot: slot);
            SaveDataManager.Instance.SaveHighscores();
            SaveDataManager.Instance.DeserterCounter(1);
            MainManager.Instance.IncreaseLevel();
            SaveDataManager.Instance.SaveHighscores();
        }
        EngineHost.Step();

        Assert.Equal(new int?[] { 4, 5, 6, 7 }, SteamScenes.PlayerScores());
    }

    [Fact]
    public void NothingIsSubmittedForALevelOneClanWithLeaderboardsOffOrAfterADetectedCheat()
    {
        SteamScenes.Boot();
        SteamScenes.Clan("Death", 1);
        SaveDataManager.Instance.SaveHighscores();

        SteamScenes.Clan("Glory", 9, slot: 2);
        // Leaderboards are turned off for this save only and turned back on after it.
        SaveDataManager.Instance.LeaderboardsOnOff();
        SaveDataManager.Instance.SaveHighscores();
        SaveDataManager.Instance.LeaderboardsOnOff();

        SteamScenes.Clan("Death", 9, slot: 3);
        // A stat edited in memory; Death mode saves on the next spend and the item's checksum fails.
        Item shield = MainManager.Instance.playerItems[0];
        // Bumps the first stat of the clan's first item by 50 without going through the game.
        shield.stats[shield.stats.Keys.First()] += 50;
        MainManager.Instance.ReduceGold(10);
        // The failed checksum asks the program to quit; the save after it submits nothing, so all
        // four boards stay empty.
        Assert.True(EngineHost.QuitRequested);
        SaveDataManager.Instance.SaveHighscores();
        EngineHost.Step();

        Assert.Equal(new int?[4], SteamScenes.PlayerScores());
    }

    [Fact]
    public void ForgingARareItemUnlocksItsAchievementAndGrantsItsGemsOnceSteamStoredIt()
    {
        SteamScenes.Boot();
        SteamScenes.Clan("Glory", 21);
        // Four good spears are owned and the forge hall is unlocked; the hammer turns the first
        // spear rare.
        Item[] spears = Enumerable.Range(0, 4).Select(i => ItemHelpers.Instance.GetItem("Wooden Spear", "good")).ToArray();
        MainManager.Instance.playerItems.AddRange(spears);
        SaveDataManager.Instance.globalData.unlockedHalls.Add("forge");
        HallScenes.ForgeScene forge = HallScenes.OpenForge(spears);
        int gems = SaveDataManager.Instance.globalData.gems;

        forge.forge.HammerButton();
        Assert.Equal("rare", spears[0].rarity);
        // No gems yet: they come only once Steam reports the achievement stored, three frames
        // later, and are then saved to globalData.save.
        Assert.Equal(gems, SaveDataManager.Instance.globalData.gems);
        EngineHost.Step(3);

        Assert.True(SteamUserStats.GetAchievement("ACH_FORGE_RARE", out bool unlocked) && unlocked);
        Assert.Equal(gems + 3, SaveDataManager.Instance.globalData.gems);
        Assert.Equal(gems + 3, SaveGame.Load<SaveDataManager.GlobalData>("globalData.save", null).gems);
    }

    [Fact]
    public void StatsAddToWhatSteamHeldAndTheShopTierKeepsItsHighest()
    {
        string[] names = { "killsOrcs", "deathsDwarves", "lootAcquired", "battlesWon", "maxShopTier" };
        // Every stat starts at 3 on Steam before the managers boot.
        SteamScenes.Boot(() =>
        {
            foreach (string name in names)
            {
                SteamUserStats.SetStat(name, 3);
            }
        });

        SteamManagerDwarves.UpdateSteamStats("battlesWon", 1);
        SteamManagerDwarves.UpdateSteamStats("maxShopTier", 2);
        SteamManagerDwarves.UpdateSteamStats("maxShopTier", 5);
        SteamManagerDwarves.UpdateSteamStats("maxShopTier", 4);
        EngineHost.Step();

        // battlesWon adds 1 to reach 4; maxShopTier keeps the highest of 3, 2, 5 and 4, which is
        // 5; untouched stats stay at 3.
        Assert.Equal(new[] { 3, 3, 3, 4, 5 }, names.Select(name => SteamUserStats.GetStat(name, out int value) ? value : -1));
    }
}
