/*
 * Drives the title, clan-slot and options screens through the TitleScenes and EngineHost helpers,
 * then checks which scenes are loaded, the state of the manager singletons, UI labels and the
 * SaveGame files each action leaves. Most tests boot a fresh world with TitleScenes.Boot. Calling
 * Boot again with EngineHost.PersistentDataPath keeps the save folder, so the second boot behaves
 * as a restart that reads the earlier saves. Where a scene load or a frame-driven handler must run
 * before the next check, the test calls EngineHost.Step. State carried between calls lives in
 * singletons such as MainManager.Instance and SaveDataManager.Instance, and in the save files.
 */
using System.Linq;
using BayatGames.SaveGameFree;
using Steamworks;
using UnityEngine;
using UnityEngine.Localization.Settings;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>Jobs of the title, the save slots and the options (J1-J5, J8, J9) and the checks they rest on.</summary>
public class TitleJobTests
{
    /// <summary>
    /// Tests use these build indices: the title (0), the overlay (6), the clan screen (9), and
    /// scene 3, which a started clan loads.
    /// </summary>
    private static bool Loaded(int buildIndex) => SceneManager.GetSceneByBuildIndex(buildIndex).isLoaded;

    /// <summary>
    /// One full key stroke: the key is held for exactly one stepped frame, so a key-down check in
    /// an update sees it once, and it is released without a further step.
    /// </summary>
    private static void Press(KeyCode key)
    {
        EngineHost.PressKey(key);
        EngineHost.Step();
        EngineHost.ReleaseKey(key);
    }

    [Fact]
    public void J1_NewClanInDeathModeWithTheTutorialReachesTheMap()
    {
        TitleScenes.Boot();
        TitleScenes.OpenClanScreen();
        // Back must unload the clan screen before it is opened again.
        TitleScenes.Clan.buttons.BackButton();
        EngineHost.Step();
        Assert.False(Loaded(9));

        TitleScenes.OpenClanScreen();
        // slots[0] has slot ID 1, because BuildClanScreen numbers slots from 1, so its files are
        // gameData1.save and checksumData1.save.
        SaveSlot slot = TitleScenes.Clan.slots[0];
        Assert.Equal("<color=green>new clan</color>", slot.startButtonText.text);
        Assert.Equal("deserted battles0\ndwarves0/10", slot.infoText.text);
        // On a fresh slot, one press of the mode button switches to death mode, shown in the
        // light-blue colour.
        slot.ModeButton();
        Assert.Equal("<color=#40c4ffff>death mode</color>", slot.modeButtonText.text);
        // Starting a new clan first raises the tutorial popout; only its answer goes on to load
        // scene 3, and showTutorial records that answer.
        slot.StartGameButton();
        Assert.True(TitleScenes.Clan.tutorialPopout.gameObject.activeSelf);
        TitleScenes.Clan.tutorialPopout.ConfirmTutorial();

        Assert.True(Loaded(3));
        Assert.False(Loaded(0) || Loaded(9));
        MainManager main = MainManager.Instance;
        Assert.True(main.showTutorial);
        Assert.Equal(1, main.saveSlotID);
        // The starting state of a death clan: 500 gold, two dwarves, a single Golden Shield and no
        // retreat charges.
        Assert.Equal(500, (int)main.gold);
        Assert.Equal(2, main.playerDwarfs.Count);
        Assert.Equal("Golden Shield", main.playerItems.Single().title);
        Assert.Equal(0, main.GetRetreatCharges());
        Assert.Equal("Death", SaveDataManager.Instance.GetModeForClan());
        // The new clan is saved at once at level 1, and the checksum file holds the same value as
        // the game data file; AChecksumMismatchShowsTheSlotAsANewClan breaks that match on
        // purpose.
        SaveDataManager.GameData saved = SaveGame.Load<SaveDataManager.GameData>("gameData1.save", null);
        Assert.Equal(1, saved.level);
        Assert.Equal(saved.checksum, SaveGame.Load<SaveDataManager.ChecksumData>("checksumData1.save", null).checksum);
    }

    [Fact]
    public void J2_ContinueRestoresTheSavedClanAfterARestartAndADeathClanKeepsWhatItPaidFor()
    {
        // A fixed draw: the shop card bought below is no Wizard Hat, the item the forge step counts.
        Random.InitState(1);
        // The first boot saves a level-7 death clan with 9000 gold in slot 1, and the second boot
        // reads that folder as after a restart.
        TitleScenes.Boot();
        TitleScenes.SaveClanAtLevel(1, 7, 9000, "Death");
        TitleScenes.Boot(EngineHost.PersistentDataPath);

        TitleScenes.OpenClanScreen();
        SaveSlot slot = TitleScenes.Clan.slots[0];
        Assert.Equal("<color=yellow>battle 7</color>", slot.startButtonText.text);
        Assert.Equal("deserted battles0\ndwarves2/10", slot.infoText.text);
        slot.StartGameButton();
        // Continue is given 40 frames before the restored clan is read.
        EngineHost.Step(40);

        Assert.True(Loaded(3));
        MainManager main = MainManager.Instance;
        Assert.Equal(7, (int)main.level);
        Assert.Equal(9000, (int)main.gold);
        // Only the two starting dwarves, ids 1 and 2, come back.
        Assert.Equal(new[] { 1, 2 }, main.playerDwarfs.Select(dwarf => dwarf.id));
        Assert.Equal("Golden Shield", main.playerItems.Single().title);

        // Death mode saves on each spend: after each purchase, Return to main and Continue keep it.
        void ReturnAndContinue(System.Action buy)
        {
            // The spend runs first, then the item titles, gold and shop tier are captured. The run
            // then leaves through Return to main and continues slot 1. Nothing in this helper
            // saves before leaving, so the asserts pass only if the spend itself wrote the save.
            buy();
            string[] owned = main.playerItems.Select(item => item.title).ToArray();
            (int gold, int tier) = (main.gold, main.shopTier);
            TitleScenes.OpenOverlayInGame().pauseMenu.ReturnToMainButton();
            EngineHost.Step();
            TitleScenes.OpenClanScreen().slots[0].StartGameButton();
            EngineHost.Step(40);
            Assert.Equal(owned, main.playerItems.Select(item => item.title));
            Assert.Equal((gold, tier), ((int)main.gold, (int)main.shopTier));
        }
        ReturnAndContinue(() =>
        {
            // Clicks the map event chosen by Deal(1), then steps 60 frames; the seed from
            // InitState(1) keeps that draw the same on every run.
            MapScene.Click(MapScene.Current.events[MapScene.Current.Deal(1)]);
            EngineHost.Step(60);
        });
        ReturnAndContinue(() =>
        {
            // The shop opens after 20 frames, and its tier upgrade is bought.
            MapScene.Current.shopClick.Invoke();
            EngineHost.Step(20);
            MapScene.Current.shop.ShopUpgrade();
        });
        ReturnAndContinue(() =>
        {
            // The Paladin skill is set to 1 before the shop opens; then the first advanced item is
            // bought.
            SkillTreeManager.Instance.skillData[SkillTree.SkillName.Paladin] = 1;
            MapScene.Current.shopClick.Invoke();
            EngineHost.Step(20);
            MapScene.Current.advancedItems[0].BuyItem();
        });
        // After three spends: the Golden Shield plus two bought items, and the upgrade has raised
        // shopTier to 2.
        Assert.Equal(3, main.playerItems.Count);
        Assert.Equal(2, (int)main.shopTier);

        // A forge upgrade: four rare hats, one hammered on the anvil, a bonus card picked.
        ReturnAndContinue(() =>
        {
            // Unlocking the forge hall and adding four rare Wizard Hats prepares a forge of four
            // equal items; the hammer is struck, and the first bonus card is clicked after 60
            // frames.
            SaveDataManager.Instance.globalData.unlockedHalls.Add("forge");
            Item[] hats = Enumerable.Range(0, 4).Select(i => ItemHelpers.Instance.GetItem("Wizard Hat", "rare")).ToArray();
            main.playerItems.AddRange(hats);
            HallScenes.ForgeScene forge = HallScenes.OpenForge(hats);
            forge.forge.HammerButton();
            EngineHost.Step(60);
            forge.cards[0].OnPointerClick(HallScenes.Click());
            EngineHost.Step(150);
        });
        // Single throws unless exactly one Wizard Hat remains, so this passes only if the four
        // rare hats became one epic hat and that result survived Continue.
        Assert.Equal("epic", main.playerItems.Single(item => item.title == "Wizard Hat").rarity);
    }

    [Fact]
    public void J3_RetireFromTheSlotPopout()
    {
        TitleScenes.Boot();
        TitleScenes.SaveClanAtLevel(1, 7, 1234);
        TitleScenes.Boot(EngineHost.PersistentDataPath);
        TitleScenes.OpenClanScreen();
        SaveSlot slot = TitleScenes.Clan.slots[0];
        RetirePopout popout = TitleScenes.Clan.retirePopout;

        slot.ResetClanButton();
        // Declining hides the popout and leaves the saved clan untouched.
        popout.DeclineRetire();
        Assert.False(popout.gameObject.activeSelf);
        Assert.Equal("<color=yellow>battle 7</color>", slot.startButtonText.text);

        slot.ResetClanButton();
        Assert.True(popout.gameObject.activeSelf);
        // Confirming resets the slot: it reads as a new clan, and its game file is rewritten at
        // level 1 rather than removed.
        popout.ConfirmRetire();
        Assert.False(popout.gameObject.activeSelf);
        Assert.Equal("<color=green>new clan</color>", slot.startButtonText.text);
        Assert.Equal(1, SaveGame.Load<SaveDataManager.GameData>("gameData1.save", null).level);
    }

    [Fact]
    public void J3_RetireFromThePauseMenuReturnsToTheTitle()
    {
        TitleScenes.Boot();
        TitleScenes.SaveClanAtLevel(1, 7, 1234);
        TitleScenes.OpenOverlayInGame();
        // The retire button is visible when the overlay is opened over a running clan.
        Assert.True(TitleScenes.Options.retireButton.gameObject.activeSelf);

        // RetireClan returns to the title before any frame is stepped: scene 0 is active and
        // scenes 3 and 6 are unloaded, and the slot file is already back at level 1.
        TitleScenes.Options.pauseMenu.RetireClan();
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
        Assert.False(Loaded(3) || Loaded(6));
        Assert.Equal(1, SaveGame.Load<SaveDataManager.GameData>("gameData1.save", null).level);
        // One step runs the scene-0 builder registered in TitleScenes.Register before the clan
        // screen is opened.
        EngineHost.Step();
        TitleScenes.OpenClanScreen();
        Assert.Equal("<color=green>new clan</color>", TitleScenes.Clan.slots[0].startButtonText.text);

        // Over the title the retire button hides itself.
        TitleScenes.Title.OptionsButton();
        EngineHost.Step();
        Assert.False(TitleScenes.Options.retireButton.gameObject.activeSelf);
    }

    [Fact]
    public void J4_EachOptionChangesItsLabelAndIsSavedOnlyBySave()
    {
        TitleScenes.Boot();
        TitleScenes.Title.OptionsButton();
        EngineHost.Step();
        SettingsWindow window = TitleScenes.Options.settings;

        // Each option is changed once, except ShowDmg, which is changed twice and ends on "crit",
        // so that option cycles through more than two values.
        window.ChangeAutosell();
        window.ChangeEventPrompt();
        window.ChangeVSync();
        window.ChangeShowDmg();
        window.ChangeShowDmg();
        window.ChangeShowTutorial();
        window.ChangeLeaderboards();
        window.ChangeShowHP();
        window.ChangeScreenShake();
        window.ChangeMode();
        window.ChangeDisplay();
        window.volumeMusicSlider.value = 0.5f;
        window.volumeSoundSlider.value = 0.25f;
        // The expected labels line up one to one with the text fields listed below.
        Assert.Equal(new[] { "on", "off", "on", "crit", "off", "off", "on", "off", "Death", "windowed", "50", "25" },
            new[] { window.autosellText, window.eventPromptText, window.vsyncText, window.showDmgText, window.showTutorialText,
                window.leaderboardsText, window.showHPText, window.screenShakeText, window.modeText, window.displayText,
                window.musicValue, window.soundValue }.Select(text => text.text));
        // The VSync label "on" sets vSyncCount to 1, and "windowed" clears Screen.fullScreen; a
        // second ChangeDisplay switches back to fullscreen.
        Assert.Equal(1, QualitySettings.vSyncCount);
        Assert.False(Screen.fullScreen);
        window.ChangeDisplay();
        Assert.Equal("fullscreen", window.displayText.text);
        // The slider listeners wired in BuildOptionsOverlay carry the values through: music to the
        // SoundManager AudioSource volume, sound to soundVolume.
        Assert.Equal(0.5f, SoundManager.Instance.GetComponent<AudioSource>().volume);
        Assert.Equal(0.25f, SoundManager.Instance.soundVolume);

        // Prev on the first page wraps to the last, the key-bindings page at index 2, and hides
        // the first page.
        window.SettingsPrev();
        Assert.True(window.settingObjects[2].activeSelf);
        Assert.False(window.settingObjects[0].activeSelf);
        EngineHost.Step();
        KeybindSettings reroll = TitleScenes.Options.keybinds["RerollKey"];
        // ChangeKey waits for the next key; T is taken, the label shows the key name, and
        // userIsTyping is cleared.
        reroll.ChangeKey();
        Press(KeyCode.T);
        Assert.Equal("T", reroll.buttonLabel.text);
        Assert.False(MainManager.Instance.userIsTyping);

        // Until SavePlayerSettings runs, every change exists only in memory, and no settings file
        // is written.
        Assert.False(SaveGame.Exists("playerSettings.save"));
        window.SavePlayerSettings();
        SaveDataManager.PlayerSettings saved = SaveGame.Load<SaveDataManager.PlayerSettings>("playerSettings.save", null);
        // The file stores the toggles as their label strings, with show HP stored under
        // healthbars.
        Assert.Equal(new[] { "on", "off", "on", "crit", "off", "off", "on", "off", "Death" },
            new[] { saved.autosell, saved.eventPrompt, saved.vsync, saved.showDmg, saved.showTutorial,
                saved.leaderboards, saved.healthbars, saved.screenShake, saved.mode });
        Assert.Equal(0.5f, saved.volumeMusic);
        Assert.Equal(0.25f, saved.volumeSound);
        Assert.Equal(KeyCode.T, saved.keybindings["RerollKey"]);
    }

    [Fact]
    public void J5_PickingALanguageOnTheTitleSwitchesTheLocaleAndRetranslatesTheOptions()
    {
        TitleScenes.Boot();
        TitleScenes.Title.OptionsButton();
        EngineHost.Step();
        // The autosell label is blanked, so its text after the language change can only come from
        // a refresh.
        TitleScenes.Options.settings.autosellText.text = "";

        // Setting the dropdown to 1 changes the selected locale, LocalizationManager and the
        // player settings before any frame; the option labels are rewritten on the next step.
        TitleScenes.Options.languageDropdown.value = 1;
        Assert.Equal("de", LocalizationSettings.SelectedLocale.Identifier.Code);
        Assert.Equal("de", LocalizationManager.Instance.currentLanguageSetting);
        Assert.Equal("de", SaveDataManager.Instance.playerSettings.language);
        EngineHost.Step();
        Assert.Equal("off", TitleScenes.Options.settings.autosellText.text);
    }

    [Fact]
    public void J8_HelpPagesPatchNotesAndLinks()
    {
        TitleScenes.Boot();
        MainMenu title = TitleScenes.Title;
        // At boot the title shows the patch-notes popout, filled from the PatchNotes constant.
        Assert.True(title.patchnotesPopout.activeSelf);
        Assert.Equal(PatchNotes.patch_1_0_6, title.patchnotesPopout.GetComponent<PatchNotes>().patchNoteText.text);

        // The title's info pager has 12 pages, with "(page/12)" at half size in the title; Next
        // moves from page 1 to page 2.
        title.InfoNext();
        Assert.Equal("SECONDARY STATS <size=50%>(2/12)", title.infoTitle.text);
        Assert.Equal("SECONDARY STATS description", title.infoText.text);

        title.OptionsButton();
        EngineHost.Step();
        GuideWindow guide = TitleScenes.Options.guide;
        Assert.Equal("MAIN STATS <size=50%>(1/12)", guide.infoTitle.text);
        // The guide keeps its own position, starting at page 1. Prev from page 1 wraps to page 12,
        // and Next from page 12 wraps back to page 1.
        guide.InfoPrev();
        Assert.Equal("ADVANCED PROFESSIONS <size=50%>(12/12)", guide.infoTitle.text);
        Assert.Equal("ADVANCED PROFESSIONS description", guide.infoText.text);
        guide.InfoNext();
        Assert.Equal("MAIN STATS <size=50%>(1/12)", guide.infoTitle.text);

        // The link buttons go through the engine's URL opener, recorded in LastOpenedURL; the
        // Steam button goes through the Steam overlay instead.
        title.OpenDiscordURL();
        Assert.Equal("https://discord.gg/exampleinvite", EngineHost.LastOpenedURL);
        TitleScenes.Options.settings.OpenQQURL();
        Assert.StartsWith("http://qm.qq.com/", EngineHost.LastOpenedURL);
        TitleScenes.Options.pauseMenu.OpenSteamURL();
        Assert.EndsWith("utm_medium=overlay", SteamFriends.LastOverlayURL);
    }

    [Fact]
    public void J9_PauseResumeReturnToTheTitleAndQuit()
    {
        TitleScenes.Boot();
        MainMenu title = TitleScenes.Title;
        title.OptionsButton();
        EngineHost.Step();
        // Escape over the title closes the overlay and does not raise the quit popout; Resume also
        // closes it.
        Press(KeyCode.Escape);
        EngineHost.Step();
        Assert.False(Loaded(6));
        Assert.False(title.quitPopout.activeSelf);
        title.OptionsButton();
        EngineHost.Step();
        TitleScenes.Options.pauseMenu.ResumeButton();
        EngineHost.Step();
        Assert.False(Loaded(6));

        // With a clan started and the overlay open in game, Return to main reaches the title
        // before any step.
        TitleScenes.SaveClanAtLevel(1, 2, 500);
        TitleScenes.OpenOverlayInGame();
        TitleScenes.Options.pauseMenu.ReturnToMainButton();
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
        Assert.False(Loaded(3) || Loaded(6));

        EngineHost.Step();
        // After one step, Escape on the title with no overlay open raises the quit popout, and
        // QuitGame asks the engine to quit.
        Press(KeyCode.Escape);
        Assert.True(TitleScenes.Title.quitPopout.activeSelf);
        TitleScenes.Title.QuitGame();
        Assert.True(EngineHost.QuitRequested);
    }

    [Fact]
    public void Slot0IsNeverWritten()
    {
        TitleScenes.Boot();
        // After Reset, SaveProgress must write neither slot-0 files nor version.save.
        SaveDataManager.Instance.Reset();
        SaveDataManager.Instance.SaveProgress();
        Assert.False(SaveGame.Exists("gameData0.save") || SaveGame.Exists("checksumData0.save") || SaveGame.Exists("version.save"));
    }

    [Fact]
    public void AChecksumMismatchShowsTheSlotAsANewClan()
    {
        TitleScenes.Boot();
        TitleScenes.SaveClanAtLevel(1, 7, 1234);
        SaveDataManager.ChecksumData checksum = SaveGame.Load<SaveDataManager.ChecksumData>("checksumData1.save", null);
        // Adding 1 to the stored checksum breaks its match with the game data, so after the
        // restart the slot reads as a new clan with 0 dwarves instead of the level-7 clan.
        checksum.checksum += 1;
        SaveGame.Save("checksumData1.save", checksum);
        TitleScenes.Boot(EngineHost.PersistentDataPath);

        TitleScenes.OpenClanScreen();
        SaveSlot slot = TitleScenes.Clan.slots[0];
        Assert.Equal("<color=green>new clan</color>", slot.startButtonText.text);
        Assert.Equal("deserted battles0\ndwarves0/10", slot.infoText.text);
    }

    [Fact]
    public void TheModeCannotChangeOnAStartedClan()
    {
        TitleScenes.Boot();
        TitleScenes.SaveClanAtLevel(1, 7, 1234, "Death");

        // In game the options show the clan's mode and ChangeMode does nothing.
        TitleScenes.OpenOverlayInGame();
        // In game, the mode label shows the clan's mode, Death, and ChangeMode leaves
        // playerSettings.mode at the default Glory.
        TitleScenes.Options.settings.ChangeMode();
        Assert.Equal("Death", TitleScenes.Options.settings.modeText.text);
        Assert.Equal("Glory", SaveDataManager.Instance.playerSettings.mode);

        // On the slot of the started clan the mode button does nothing.
        TitleScenes.Options.pauseMenu.ReturnToMainButton();
        TitleScenes.OpenClanScreen();
        SaveSlot slot = TitleScenes.Clan.slots[0];
        // On a started slot, ModeButton keeps death mode, shown in orange rather than the light
        // blue of a new slot, and Start keeps the clan in Death.
        slot.ModeButton();
        Assert.Equal("<color=orange>death mode</color>", slot.modeButtonText.text);
        slot.StartGameButton();
        Assert.Equal("Death", SaveDataManager.Instance.GetModeForClan());
    }

    [Fact]
    public void AKeyAlreadyBoundIsRefusedAndTheMouseIgnored()
    {
        TitleScenes.Boot();
        TitleScenes.Title.OptionsButton();
        EngineHost.Step();
        // Two presses of Next from the first page reach the key-bindings page.
        TitleScenes.Options.settings.SettingsNext();
        TitleScenes.Options.settings.SettingsNext();
        EngineHost.Step();
        KeybindSettings reroll = TitleScenes.Options.keybinds["RerollKey"];
        KeybindSettings pause = TitleScenes.Options.keybinds["PauseKey"];
        reroll.ChangeKey();
        string waiting = reroll.buttonLabel.text;

        // While the reroll binding is waiting, opening the pause binding leaves its label at
        // Escape. H and a left click are then both ignored: reroll keeps its waiting label and its
        // R binding, and input stays in typing mode.
        pause.ChangeKey();
        Assert.Equal("Escape", pause.buttonLabel.text);
        Press(KeyCode.H);
        EngineHost.PressMouse(0);
        EngineHost.Step();
        EngineHost.ReleaseMouse(0);
        Assert.Equal(waiting, reroll.buttonLabel.text);
        Assert.Equal(KeyCode.R, SaveDataManager.Instance.playerSettings.keybindings["RerollKey"]);
        Assert.True(MainManager.Instance.userIsTyping);

        // A key not yet bound, T, is accepted for reroll.
        Press(KeyCode.T);
        Assert.Equal(KeyCode.T, SaveDataManager.Instance.playerSettings.keybindings["RerollKey"]);
    }

    [Fact]
    public void VolumesBelowHalfAPercentShowOffAndStopTheMusic()
    {
        TitleScenes.Boot();
        TitleScenes.Title.OptionsButton();
        EngineHost.Step();
        SettingsWindow window = TitleScenes.Options.settings;
        AudioSource music = SoundManager.Instance.GetComponent<AudioSource>();
        Assert.True(music.isPlaying);

        // 0.004 is below half a percent, so both labels show "off", both stored volumes become 0,
        // sound is muted and the music stops.
        window.volumeMusicSlider.value = 0.004f;
        window.volumeSoundSlider.value = 0.004f;
        Assert.Equal(("off", "off"), (window.musicValue.text, window.soundValue.text));
        Assert.Equal((0f, 0f), (SaveDataManager.Instance.playerSettings.volumeMusic, SaveDataManager.Instance.playerSettings.volumeSound));
        Assert.Equal(0f, SoundManager.Instance.soundVolume);
        Assert.False(music.isPlaying);

        // The title's own copy of the handler does the same.
        TitleScenes.Title.volumeMusicSlider.value = 0.004f;
        TitleScenes.Title.ChangeMusicVolume();
        Assert.Equal("off", TitleScenes.Title.musicValue.text);
        Assert.Equal(0f, TitleScenes.Title.volumeMusicSlider.value);
    }
}
