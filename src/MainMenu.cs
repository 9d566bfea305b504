/*
 * Drives the main menu: the volume sliders, the option labels, a paged info panel, the popouts,
 * and buttons that add other scenes or open web pages. Volume and option values live in
 * SaveDataManager.Instance.playerSettings, and every label is looked up in the "Main Menu"
 * localization table by a key or a setting string. Start picks the language-dependent buttons and
 * title and applies the saved volumes, while Update watches Escape and the fullscreen state.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using TMPro;
using UnityEngine.UI;
using Steamworks;

public class MainMenu : MonoBehaviour
{
    public GameObject continuePopout;
    public GameObject abandonPopout;
    public GameObject quitPopout;
    public GameObject patchnotesPopout;
    public GameObject tutorialPopout;
    public GameObject discordButton;
    public GameObject qqButton;
    public GameObject title;
    public GameObject titleChinese;
    public TMP_Text autosellText;
    public TMP_Text showDmgText;
    public TMP_Text showHPText;
    public TMP_Text screenShakeText;
    public TMP_Text modeText;
    public TMP_Text displayText;
    public TMP_Text infoText;
    public TMP_Text infoTitle;
    public TMP_Text musicValue;
    public TMP_Text soundValue;
    public TMP_Text versionNumText;

    private int infoSite;
    /// <summary>
    /// The page count comes from the InfoTitle list, which has 12 entries, so valid pages run from
    /// 0 to 11.
    /// </summary>
    private int infoSiteMax = MainMenuTextDatabase.InfoTitle.Count;

    public Slider volumeMusicSlider;
    public Slider volumeSoundSlider;

    /// <summary>
    /// Read only by the last info page, which expects the keys desertedHighscore, desertedBattles,
    /// highscore and totalBattles.
    /// </summary>
    private Dictionary<string, int> highscores;

    /// <summary>
    /// Last fullscreen state written to the label; Update compares it with Screen.fullScreen to
    /// notice changes made outside the display button.
    /// </summary>
    private bool isFullScreen;

    public void StartBattle()
    {
        SceneManager.LoadScene((int)MainManager.Scenes.SAVE_SLOT, LoadSceneMode.Additive);
    }

    public void ChangeMusicVolume()
    {
        // Values under 0.005 snap to 0 and show the localized "off", so a slider left at 0.004
        // counts as silent and stops the music below.
        if (volumeMusicSlider.value < 0.005f)
        {
            volumeMusicSlider.value = 0;
            musicValue.text = LocalizationManager.Instance.GetLocalizedString("Main Menu", "off");
        }
        else
        {
            // The slider value is shown as a whole percentage, so 0.42 shows as 42.
            musicValue.text = (volumeMusicSlider.value * 100f).ToString("0");
        }

        SaveDataManager.Instance.playerSettings.volumeMusic = volumeMusicSlider.value;
        SoundManager.Instance.SetMusicVolume(volumeMusicSlider.value);
        // Music playback follows the snapped value, so volume 0 stops the music rather than just
        // muting it.
        if (volumeMusicSlider.value > 0f)
        {
            SoundManager.Instance.PlayMusic(true);
        }
        else
        {
            SoundManager.Instance.PlayMusic(false);
        }
    }

    public void ChangeSoundVolume()
    {
        if (volumeSoundSlider.value < 0.005f)
        {
            volumeSoundSlider.value = 0;
            soundValue.text = LocalizationManager.Instance.GetLocalizedString("Main Menu", "off");
        }
        else
        {
            // The sound slider uses the same 0.005 snap and percentage label as music, but it only
            // sets a volume and does not start or stop anything.
            soundValue.text = (volumeSoundSlider.value * 100f).ToString("0");
        }

        SaveDataManager.Instance.playerSettings.volumeSound = volumeSoundSlider.value;
        SoundManager.Instance.SetSoundVolume(volumeSoundSlider.value);
    }

    private void Start()
    {
        // The Chinese setting swaps in the second community button and the Chinese title; every
        // other language gets the defaults.
        if (LocalizationManager.Instance.currentLanguageSetting == "zh-Hans")
        {
            discordButton.SetActive(false);
            qqButton.SetActive(true);
            title.SetActive(false);
            titleChinese.SetActive(true);
        }
        else
        {
            discordButton.SetActive(true);
            qqButton.SetActive(false);
            title.SetActive(true);
            titleChinese.SetActive(false);
        }

        SoundManager.Instance.SetSoundVolume(SaveDataManager.Instance.playerSettings.volumeSound);
        SoundManager.Instance.SetMusicVolume(SaveDataManager.Instance.playerSettings.volumeMusic);
        // Play or stop is decided by the slider's current value, while the volumes just above come
        // from the saved settings.
        if (volumeMusicSlider.value > 0f)
        {
            SoundManager.Instance.PlayMusic(true);
        }
        else
        {
            SoundManager.Instance.PlayMusic(false);
        }

        // The patch-notes popout and version label are handled only when a version text is
        // assigned.
        if (versionNumText != null)
        {
            if (!SaveDataManager.Instance.PatchNotesRead())
            {
                patchnotesPopout.SetActive(true);
            }
            versionNumText.text = SaveDataManager.versionString;
        }
    }

    public void UpdateAllOptionTexts()
    {
        string mode = SaveDataManager.Instance.playerSettings.mode;
        // While the build-index 6 scene, the one OptionsButton adds, is loaded, the mode label
        // shows the clan's mode and the community buttons are left as they are.
        if (SceneManager.GetSceneByBuildIndex(6).isLoaded)
        {
            mode = SaveDataManager.Instance.GetModeForClan();
        }
        else if (LocalizationManager.Instance.currentLanguageSetting == "zh-Hans")
        {
            discordButton.SetActive(false);
            qqButton.SetActive(true);
        }
        else
        {
            discordButton.SetActive(true);
            qqButton.SetActive(false);
        }

        // Each setting value doubles as its own localization key, so the label shows the
        // translated form of the stored value.
        autosellText.text = LocalizationManager.Instance.GetLocalizedString("Main Menu", SaveDataManager.Instance.playerSettings.autosell);
        showDmgText.text = LocalizationManager.Instance.GetLocalizedString("Main Menu", SaveDataManager.Instance.playerSettings.showDmg);
        showHPText.text = LocalizationManager.Instance.GetLocalizedString("Main Menu", SaveDataManager.Instance.playerSettings.healthbars);
        screenShakeText.text = LocalizationManager.Instance.GetLocalizedString("Main Menu", SaveDataManager.Instance.playerSettings.screenShake);
        modeText.text = LocalizationManager.Instance.GetLocalizedString("Main Menu", mode);
        CheckDisplayText();
        // Re-running both volume handlers refreshes their labels from the current slider positions
        // and writes those values back into playerSettings.
        ChangeSoundVolume();
        ChangeMusicVolume();
    }

    private void CheckDisplayText()
    {
        if (Screen.fullScreen)
        {
            isFullScreen = true;
            displayText.text = LocalizationManager.Instance.GetLocalizedString("Main Menu", "fullscreen");
        }
        else
        {
            isFullScreen = false;
            displayText.text = LocalizationManager.Instance.GetLocalizedString("Main Menu", "windowed");
        }
    }

    public void InfoPrev()
    {
        // Paging wraps around: from page 0, InfoPrev goes to 11.
        infoSite -= 1;
        if (infoSite < 0)
        {
            infoSite = infoSiteMax - 1;
        }
        UpdateInfo();
    }

    public void InfoNext()
    {
        infoSite += 1;
        // From page 11, InfoNext wraps back to 0.
        if (infoSite > infoSiteMax - 1)
        {
            infoSite = 0;
        }
        UpdateInfo();
    }

    public void UpdateInfo()
    {
        // The title carries a smaller page counter; the first page reads "(1/12)".
        infoTitle.text = LocalizationManager.Instance.GetLocalizedString("Main Menu", MainMenuTextDatabase.InfoTitle[infoSite]) + " <size=50%>(" + (infoSite + 1) + "/" + infoSiteMax + ")";
        // Only the final page, index 11, is a format template; it takes the four highscore values
        // in that order.
        if (infoSite == infoSiteMax - 1)
        {
            infoText.text = string.Format(LocalizationManager.Instance.GetLocalizedString("Main Menu",
                MainMenuTextDatabase.InfoText[infoSite]),
                highscores["desertedHighscore"], highscores["desertedBattles"], highscores["highscore"], highscores["totalBattles"]);
        }
        else
        {
            infoText.text = LocalizationManager.Instance.GetLocalizedString("Main Menu", MainMenuTextDatabase.InfoText[infoSite]);
        }
        
    }

    public void SkillsButton()
    {
        SceneManager.LoadScene((int)MainManager.Scenes.SKILLTREE, LoadSceneMode.Additive);
    }

    public void OptionsButton()
    {
        // Scene 6 is the options scene; ResumeButton and Update test and unload that same index.
        SceneManager.LoadScene(6, LoadSceneMode.Additive);
    }

    public void ResumeButton()
    {
        SceneManager.UnloadSceneAsync(6);
    }

    public void ExitButton()
    {
        quitPopout.SetActive(true);
    }

    void Update()
    {
        // Escape opens the quit popout only while the options scene is closed.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (!SceneManager.GetSceneByBuildIndex(6).isLoaded)
            {
                quitPopout.SetActive(true);
            }
        }

        // Fullscreen can change outside this menu, so the label is refreshed whenever the state
        // differs from the cached one.
        if (Screen.fullScreen != isFullScreen)
        {
            CheckDisplayText();
        }
    }

    public void QuitGame()
    {
        Application.Quit();
    }

    public void OpenDiscordURL()
    {
        Application.OpenURL("https://discord.gg/exampleinvite");
    }

    public void OpenQQURL()
    {
        Application.OpenURL("http://qm.qq.com/cgi-bin/qm/qr?_wv=1027&k=QQ_GROUP_KEY_1&authKey=QQ_AUTH_KEY_1&noverify=0&group_code=000000001");
    }

    public void OpenSteamURL()
    {
        // With Steamworks running, the store page opens in the Steam overlay; otherwise it opens
        // in the system browser. The two links differ only in a tracking parameter.
        if (SteamManager.Initialized)
        {
            SteamFriends.ActivateGameOverlayToWebPage(
            "https://store.steampowered.com/app/STEAM_APP_ID?utm_source=demo&utm_medium=overlay",
            EActivateGameOverlayToWebPageMode.k_EActivateGameOverlayToWebPageMode_Default);
        }
        else
        {
            Application.OpenURL("https://store.steampowered.com/app/STEAM_APP_ID?utm_source=demo&utm_medium=menu");
        }
        
    }
}
