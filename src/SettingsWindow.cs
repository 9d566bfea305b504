/*
 * Runs the settings window, a set of pages of options stepped through with next and previous
 * buttons. Each toggle asks SaveDataManager to flip a setting, then re-labels from playerSettings,
 * whose string values are keys in the "Main Menu" localization table. Start loads the saved
 * volumes into the sliders before any labels are refreshed, and Update keeps the display label
 * matched to the real fullscreen state.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using TMPro;
using UnityEngine.UI;

public class SettingsWindow : MonoBehaviour
{
    public TMP_Text autosellText;
    public TMP_Text showDmgText;
    public TMP_Text showHPText;
    public TMP_Text screenShakeText;
    public TMP_Text modeText;
    public TMP_Text displayText;

    public TMP_Text musicValue;
    public TMP_Text soundValue;

    public TMP_Text eventPromptText;
    public TMP_Text vsyncText;
    public TMP_Text showTutorialText;
    public TMP_Text leaderboardsText;

    public Slider volumeMusicSlider;
    public Slider volumeSoundSlider;

    /// <summary>
    /// One page per entry; UpdateSettingsWindow shows only the page at _activeSetting.
    /// </summary>
    public List<GameObject> settingObjects;

    /// <summary>
    /// Index of the visible page; wraps in both directions.
    /// </summary>
    private int _activeSetting;

    /// <summary>
    /// Last fullscreen state written to the label, compared against Screen.fullScreen in Update.
    /// </summary>
    private bool isFullScreen;

    private void Start()
    {
        _activeSetting = 0;
        // The sliders must hold the saved values before the handlers run, because the handlers
        // write the slider values back into playerSettings.
        volumeMusicSlider.value = SaveDataManager.Instance.playerSettings.volumeMusic;
        volumeSoundSlider.value = SaveDataManager.Instance.playerSettings.volumeSound;
        ChangeMusicVolume();
        ChangeSoundVolume();
        // This runs both volume handlers a second time, so labels and playback settle on the same
        // values.
        UpdateAllOptionTexts();
    }

    public void ChangeMusicVolume()
    {
        // Values under 0.005 snap to 0 and read "off"; 0.004 becomes silent, while 0.25 shows as
        // 25.
        if (volumeMusicSlider.value < 0.005f)
        {
            volumeMusicSlider.value = 0;
            musicValue.text = LocalizationManager.Instance.GetLocalizedString("Main Menu", "off");
        }
        else
        {
            musicValue.text = (volumeMusicSlider.value * 100f).ToString("0");
        }

        SaveDataManager.Instance.playerSettings.volumeMusic = volumeMusicSlider.value;
        SoundManager.Instance.SetMusicVolume(volumeMusicSlider.value);

        // Volume 0 stops the music entirely instead of playing it silently.
        if (volumeMusicSlider.value > 0f)
        {
            SoundManager.Instance.PlayMusic(true);
        } else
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
            soundValue.text = (volumeSoundSlider.value * 100f).ToString("0");
        }
        
        SaveDataManager.Instance.playerSettings.volumeSound = volumeSoundSlider.value;
        SoundManager.Instance.SetSoundVolume(volumeSoundSlider.value);
    }

    public void SavePlayerSettings()
    {
        // The volume handlers only assign playerSettings fields; this forwards to
        // SaveDataManager.SavePlayerSettings.
        SaveDataManager.Instance.SavePlayerSettings();
    }

    public void ChangeMode()
    {
        // The mode can be switched only while scene 0 is loaded; elsewhere the button does
        // nothing.
        if (!SceneManager.GetSceneByBuildIndex(0).isLoaded)
        {
            return;
        }
        SaveDataManager.Instance.SwitchMode();
        modeText.text = LocalizationManager.Instance.GetLocalizedString("Main Menu", SaveDataManager.Instance.playerSettings.mode);
    }

    public void ChangeAutosell()
    {
        SaveDataManager.Instance.AutosellOnOff();
        autosellText.text = LocalizationManager.Instance.GetLocalizedString("Main Menu", SaveDataManager.Instance.playerSettings.autosell);
    }

    public void ChangeEventPrompt()
    {
        SaveDataManager.Instance.EventPromptOnOff();
        eventPromptText.text = LocalizationManager.Instance.GetLocalizedString("Main Menu", SaveDataManager.Instance.playerSettings.eventPrompt);
    }

    public void ChangeVSync()
    {
        // The setting is flipped before CheckVSync runs, so MainManager applies the new value.
        SaveDataManager.Instance.VSyncOnOff();
        vsyncText.text = LocalizationManager.Instance.GetLocalizedString("Main Menu", SaveDataManager.Instance.playerSettings.vsync);
        MainManager.Instance.CheckVSync();
    }

    public void ChangeShowDmg()
    {
        SaveDataManager.Instance.SwitchShowDmg();
        showDmgText.text = LocalizationManager.Instance.GetLocalizedString("Main Menu", SaveDataManager.Instance.playerSettings.showDmg);
    }

    public void ChangeShowTutorial()
    {
        SaveDataManager.Instance.ShowTutorialOnOff();
        showTutorialText.text = LocalizationManager.Instance.GetLocalizedString("Main Menu", SaveDataManager.Instance.playerSettings.showTutorial);
    }

    public void ChangeLeaderboards()
    {
        SaveDataManager.Instance.LeaderboardsOnOff();
        leaderboardsText.text = LocalizationManager.Instance.GetLocalizedString("Main Menu", SaveDataManager.Instance.playerSettings.leaderboards);
    }

    public void ChangeShowHP()
    {
        SaveDataManager.Instance.HealthbarsOnOff();
        showHPText.text = LocalizationManager.Instance.GetLocalizedString("Main Menu", SaveDataManager.Instance.playerSettings.healthbars);
    }

    public void ChangeScreenShake()
    {
        SaveDataManager.Instance.ScreenShakeOnOff();
        screenShakeText.text = LocalizationManager.Instance.GetLocalizedString("Main Menu", SaveDataManager.Instance.playerSettings.screenShake);
    }

    public void ChangeDisplay()
    {
        // After flipping the flag, the label is rewritten; if Screen.fullScreen reports the new
        // state only on a later frame, the poll in Update corrects the label then.
        if (Screen.fullScreen)
        {
            Screen.fullScreen = false;
        }
        else
        {
            Screen.fullScreen = true;
        }
        CheckDisplayText();
    }

    public void SettingsNext()
    {
        _activeSetting += 1;
        // With 3 pages, Next from index 2 wraps to 0.
        if (_activeSetting >= settingObjects.Count)
        {
            _activeSetting = 0;
        }

        UpdateSettingsWindow();
    }

    public void SettingsPrev()
    {
        _activeSetting -= 1;
        // Prev from 0 wraps to the last page. With an empty list the index drops to -1 and no page
        // is shown.
        if (_activeSetting < 0)
        {
            _activeSetting = settingObjects.Count - 1;
        }

        UpdateSettingsWindow();
    }

    public void UpdateSettingsWindow()
    {
        for (int i = 0; i < settingObjects.Count; i++)
        {
            if (i == _activeSetting)
            {
                settingObjects[i].SetActive(true);
            }
            else
            {
                settingObjects[i].SetActive(false);
            }
        }
    }

    public void UpdateAllOptionTexts()
    {
        string mode = SaveDataManager.Instance.playerSettings.mode;
        // Outside scene 0 the label shows the clan's mode rather than the player's default mode.
        if (!SceneManager.GetSceneByBuildIndex(0).isLoaded)
        {
            mode = SaveDataManager.Instance.GetModeForClan();
        }

        autosellText.text = LocalizationManager.Instance.GetLocalizedString("Main Menu", SaveDataManager.Instance.playerSettings.autosell);
        showDmgText.text = LocalizationManager.Instance.GetLocalizedString("Main Menu", SaveDataManager.Instance.playerSettings.showDmg);
        showHPText.text = LocalizationManager.Instance.GetLocalizedString("Main Menu", SaveDataManager.Instance.playerSettings.healthbars);
        screenShakeText.text = LocalizationManager.Instance.GetLocalizedString("Main Menu", SaveDataManager.Instance.playerSettings.screenShake);
        eventPromptText.text = LocalizationManager.Instance.GetLocalizedString("Main Menu", SaveDataManager.Instance.playerSettings.eventPrompt);
        vsyncText.text = LocalizationManager.Instance.GetLocalizedString("Main Menu", SaveDataManager.Instance.playerSettings.vsync);
        showTutorialText.text = LocalizationManager.Instance.GetLocalizedString("Main Menu", SaveDataManager.Instance.playerSettings.showTutorial);
        leaderboardsText.text = LocalizationManager.Instance.GetLocalizedString("Main Menu", SaveDataManager.Instance.playerSettings.leaderboards);
        modeText.text = LocalizationManager.Instance.GetLocalizedString("Main Menu", mode);
        CheckDisplayText();
        // Re-running both volume handlers refreshes their labels and writes the current slider
        // values back into playerSettings.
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

    private void Update()
    {
        // Catches fullscreen changes made outside this window, such as by ChangeDisplay or the
        // platform.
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
        Application.OpenURL("http://qm.qq.com/cgi-bin/qm/qr?_wv=1027&k=QQ_GROUP_KEY_2&authKey=QQ_AUTH_KEY_2&noverify=0&group_code=000000002");
    }

}
