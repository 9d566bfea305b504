// Test helper: what the title (0), the clan / save-slot screen (9) and the options / pause overlay (6) hold.
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class TitleScenes
{
    /// <summary>Scene 9: the save slots (ids 1..n), the two popouts and the back button.</summary>
    public sealed class ClanScreen
    {
        public List<SaveSlot> slots = new List<SaveSlot>();
        public RetirePopout retirePopout;
        public TutorialPopout tutorialPopout;
        public ButtonsClan buttons;
    }

    /// <summary>Scene 6: pause menu, options pages, key bindings, language, guide, retire button.</summary>
    public sealed class OptionsOverlay
    {
        public PauseMenu pauseMenu;
        public SettingsWindow settings;
        public Dictionary<string, KeybindSettings> keybinds = new Dictionary<string, KeybindSettings>();
        public TMP_Dropdown languageDropdown;
        public DropdownLanguage language;
        public GuideWindow guide;
        public RetireButton retireButton;
    }

    /// <summary>The title menu of the last load of scene 0 (or of the boot).</summary>
    public static MainMenu Title;
    /// <summary>The contents of the last load of scene 9.</summary>
    public static ClanScreen Clan;
    /// <summary>The contents of the last load of scene 6.</summary>
    public static OptionsOverlay Options;

    /// <summary>
    /// A fresh world booted into the title: the first scene's managers and title menu, every scene's
    /// builder registered, one frame stepped. With a data folder, the saves of an earlier
    /// session are kept (a restart of the game).
    /// </summary>
    public static void Boot(string dataPath = null)
    {
        GameWorld.Reset();
        if (dataPath != null)
        {
            EngineHost.PersistentDataPath = dataPath;
        }
        FirstScene.BuildManagers();
        Title = FirstScene.BuildTitleMenu();
        Register();
        EngineHost.Step();
    }

    /// <summary>
    /// Registers the builders of scenes 0 (loaded again after return / retire / game over), 6 and 9, and
    /// those of the map, the halls and the battle.
    /// </summary>
    public static void Register()
    {
        GameWorld.OnSceneLoaded(MapScene.BuildIndex, () => MapScene.Current = MapScene.Build());
        HallScenes.RegisterBuilders();
        BattleScenes.RegisterBuilders();
        GameWorld.OnSceneLoaded(0, () =>
        {
            FirstScene.BuildManagers();
            Title = FirstScene.BuildTitleMenu();
        });
        GameWorld.OnSceneLoaded(6, () => Options = BuildOptionsOverlay());
        GameWorld.OnSceneLoaded((int)MainManager.Scenes.SAVE_SLOT, () => Clan = BuildClanScreen());
    }

    /// <summary>The title's Play button, then one frame: the slots read their saves in Start.</summary>
    public static ClanScreen OpenClanScreen()
    {
        Title.StartBattle();
        EngineHost.Step();
        return Clan;
    }

    public static ClanScreen BuildClanScreen(int slotCount = 3)
    {
        ClanScreen clan = new ClanScreen();
        Transform canvas = Canvas("ClanCanvas");
        clan.retirePopout = FirstScene.Node(canvas, "RetirePopout", false).AddComponent<RetirePopout>();
        clan.tutorialPopout = FirstScene.Node(canvas, "TutorialPopout", false).AddComponent<TutorialPopout>();
        clan.buttons = GameWorld.Component<ButtonsClan>("ButtonsClan", null, canvas);
        for (int id = 1; id <= slotCount; id++)
        {
            clan.slots.Add(GameWorld.Component<SaveSlot>("SaveSlot" + id, slot =>
            {
                slot.slotID = id;
                slot.startButtonText = FirstScene.Text(slot.transform, "StartButtonText");
                slot.modeButtonText = FirstScene.Text(slot.transform, "ModeButtonText");
                slot.skillsButtonText = FirstScene.Text(slot.transform, "SkillsButtonText");
                slot.infoText = FirstScene.Text(slot.transform, "InfoText");
                slot.retirePopout = clan.retirePopout;
                slot.tutorialPopout = clan.tutorialPopout;
            }, canvas));
        }
        return clan;
    }

    /// <summary>
    /// The options window has three pages (toggles, display and audio, key bindings); only the first is
    /// active, as saved in the scene. The volume sliders call their handlers on change, as wired in the scene.
    /// </summary>
    public static OptionsOverlay BuildOptionsOverlay()
    {
        OptionsOverlay options = new OptionsOverlay();
        Transform canvas = Canvas("OptionsCanvas");
        options.pauseMenu = GameWorld.Component<PauseMenu>("PauseMenu", null, canvas);
        options.retireButton = GameWorld.Component<RetireButton>("RetireButton", null, options.pauseMenu.transform);
        options.guide = GameWorld.Component<GuideWindow>("GuideWindow", guide =>
        {
            guide.infoTitle = FirstScene.Text(guide.transform, "InfoTitle");
            guide.infoText = FirstScene.Text(guide.transform, "InfoText");
        }, canvas);

        options.settings = GameWorld.Component<SettingsWindow>("SettingsWindow", window =>
        {
            Transform toggles = FirstScene.Node(window.transform, "TogglesPage").transform;
            Transform display = FirstScene.Node(window.transform, "DisplayPage", false).transform;
            Transform keys = FirstScene.Node(window.transform, "KeybindsPage", false).transform;
            window.settingObjects = new List<GameObject> { toggles.gameObject, display.gameObject, keys.gameObject };

            window.autosellText = FirstScene.Text(toggles, "AutosellText");
            window.showDmgText = FirstScene.Text(toggles, "ShowDmgText");
            window.showHPText = FirstScene.Text(toggles, "ShowHPText");
            window.screenShakeText = FirstScene.Text(toggles, "ScreenShakeText");
            window.modeText = FirstScene.Text(toggles, "ModeText");
            window.eventPromptText = FirstScene.Text(toggles, "EventPromptText");
            window.showTutorialText = FirstScene.Text(toggles, "ShowTutorialText");
            window.leaderboardsText = FirstScene.Text(toggles, "LeaderboardsText");
            window.displayText = FirstScene.Text(display, "DisplayText");
            window.vsyncText = FirstScene.Text(display, "VSyncText");
            window.musicValue = FirstScene.Text(display, "MusicValue");
            window.soundValue = FirstScene.Text(display, "SoundValue");
            window.volumeMusicSlider = FirstScene.Node(display, "VolumeMusicSlider").AddComponent<Slider>();
            window.volumeSoundSlider = FirstScene.Node(display, "VolumeSoundSlider").AddComponent<Slider>();
            window.volumeMusicSlider.onValueChanged.AddListener(value => window.ChangeMusicVolume());
            window.volumeSoundSlider.onValueChanged.AddListener(value => window.ChangeSoundVolume());

            foreach (string key in SaveDataManager.Instance.playerSettings.keybindings.Keys)
            {
                options.keybinds[key] = GameWorld.Component<KeybindSettings>(key + "Button", bind =>
                {
                    bind.keyToSet = key;
                    bind.buttonLabel = FirstScene.Text(bind.transform, "Label");
                }, keys);
            }
        }, canvas);

        options.language = GameWorld.Component<DropdownLanguage>("DropdownLanguage", dropdown =>
        {
            options.languageDropdown = dropdown.gameObject.AddComponent<TMP_Dropdown>();
            dropdown.settingsWindow = options.settings;
        }, options.settings.transform);
        return options;
    }

    /// <summary>The pause key on the map opens the overlay (scene 6) over it.</summary>
    public static OptionsOverlay OpenOverlayInGame()
    {
        KeyCode pause = SaveDataManager.Instance.playerSettings.keybindings["PauseKey"];
        EngineHost.PressKey(pause);
        EngineHost.Step();
        EngineHost.ReleaseKey(pause);
        EngineHost.Step();
        return Options;
    }

    /// <summary>
    /// A new clan started as the player starts one: from the map back to the title by the pause key and
    /// Return to main, the clan screen opened unless it is open, the slot's mode button pressed for a
    /// Death clan, its Start button, the tutorial declined. Leaves the map loaded.
    /// </summary>
    public static void StartClan(int slot = 1, string mode = "Glory")
    {
        if (SceneManager.GetSceneByBuildIndex(MapScene.BuildIndex).isLoaded)
        {
            OpenOverlayInGame().pauseMenu.ReturnToMainButton();
            EngineHost.Step();
        }
        if (!SceneManager.GetSceneByBuildIndex((int)MainManager.Scenes.SAVE_SLOT).isLoaded)
        {
            OpenClanScreen();
        }
        SaveSlot saveSlot = Clan.slots[slot - 1];
        if (!saveSlot.modeButtonText.text.Contains(mode.ToLower()))
        {
            saveSlot.ModeButton();
        }
        saveSlot.StartGameButton();
        if (Clan.tutorialPopout.gameObject.activeSelf)
        {
            Clan.tutorialPopout.DeclineTutorial();
        }
        EngineHost.Step();
    }

    /// <summary>
    /// A clan saved in a slot as after some battles: a new clan started from the slot, then the level
    /// and gold it reached, saved as the results screen does. Leaves the map loaded.
    /// </summary>
    public static void SaveClanAtLevel(int slot, int level, int gold, string mode = "Glory")
    {
        StartClan(slot, mode);
        MainManager.Instance.level = level;
        MainManager.Instance.gold = gold;
        SaveDataManager.Instance.SaveProgress();
    }

    private static Transform Canvas(string name)
    {
        GameObject canvas = new GameObject(name, typeof(RectTransform));
        canvas.AddComponent<Canvas>();
        return canvas.transform;
    }
}
