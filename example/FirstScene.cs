// What the first scene (build index 0) holds: the persistent managers and the title menu.
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public static class FirstScene
{
    /// <summary>
    /// Creates the persistent managers in the order the engine wakes them (SaveDataManager before
    /// LocalizationManager, which reads the saved language in its Awake).
    /// </summary>
    public static void BuildManagers()
    {
        Manager<SaveDataManager>();
        Manager<LocalizationManager>();
        Manager<MainManager>();
        Manager<ItemDatabase>();
        Manager<ItemOrcDatabase>();
        Manager<ArtifactDatabase>();
        Manager<ItemHelpers>();
        Manager<ItemPassiveDatabase>();
        Manager<DwarfHelpers>();
        Manager<EnemyDatabase>();
        Manager<SkillTreeManager>();
        Manager<SoundManager>();
        Manager<SceneControlManager>();

        // The stats component sits disabled on the Steam object; SteamManagerDwarves enables it.
        GameObject steam = new GameObject("SteamManager");
        steam.SetActive(false);
        steam.AddComponent<SteamManagerDwarves>();
        steam.AddComponent<SteamStatsAndAchievements>().enabled = false;
        steam.SetActive(true);
    }

    /// <summary>
    /// The title menu with the popouts, labels and volume sliders its fields name.
    /// </summary>
    public static MainMenu BuildTitleMenu()
    {
        GameObject canvas = new GameObject("Canvas", typeof(RectTransform));
        canvas.AddComponent<Canvas>();
        GameObject menuObject = Node(canvas.transform, "MainMenu");
        menuObject.SetActive(false);
        MainMenu menu = menuObject.AddComponent<MainMenu>();
        Transform parent = menuObject.transform;

        menu.continuePopout = Node(parent, "ContinuePopout", false);
        menu.abandonPopout = Node(parent, "AbandonPopout", false);
        menu.quitPopout = Node(parent, "QuitPopout", false);
        menu.tutorialPopout = Node(parent, "TutorialPopout", false);
        menu.patchnotesPopout = Node(parent, "PatchnotesPopout", false);
        menu.patchnotesPopout.AddComponent<PatchNotes>().patchNoteText = Text(menu.patchnotesPopout.transform, "PatchNoteText");
        menu.discordButton = Node(parent, "DiscordButton");
        menu.qqButton = Node(parent, "QQButton");
        menu.title = Node(parent, "Title");
        menu.titleChinese = Node(parent, "TitleChinese");

        menu.autosellText = Text(parent, "AutosellText");
        menu.showDmgText = Text(parent, "ShowDmgText");
        menu.showHPText = Text(parent, "ShowHPText");
        menu.screenShakeText = Text(parent, "ScreenShakeText");
        menu.modeText = Text(parent, "ModeText");
        menu.displayText = Text(parent, "DisplayText");
        menu.infoText = Text(parent, "InfoText");
        menu.infoTitle = Text(parent, "InfoTitle");
        menu.musicValue = Text(parent, "MusicValue");
        menu.soundValue = Text(parent, "SoundValue");
        menu.versionNumText = Text(parent, "VersionNumText");
        menu.volumeMusicSlider = Slider(parent, "VolumeMusicSlider");
        menu.volumeSoundSlider = Slider(parent, "VolumeSoundSlider");

        menuObject.SetActive(true);
        return menu;
    }

    private static T Manager<T>() where T : Component
    {
        return new GameObject(typeof(T).Name).AddComponent<T>();
    }

    public static GameObject Node(Transform parent, string name, bool active = true)
    {
        GameObject node = new GameObject(name, typeof(RectTransform));
        node.transform.SetParent(parent);
        node.SetActive(active);
        return node;
    }

    public static TMP_Text Text(Transform parent, string name)
    {
        return Node(parent, name).AddComponent<TextMeshProUGUI>();
    }

    private static Slider Slider(Transform parent, string name)
    {
        Slider slider = Node(parent, name).AddComponent<Slider>();
        // The value the slider is saved with in the scene: the default volume of new settings.
        slider.value = 0.1f;
        return slider;
    }
}
