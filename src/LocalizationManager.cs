/*
 * Keeps one persistent object that chooses the active locale for Unity Localization and serves
 * translated strings. On wake it reads the language saved in the player settings. A saved value
 * other than "none" is applied directly; otherwise the device language is mapped to a locale code
 * and applied. Each applied code is written back to the player settings, so later runs take the
 * first path.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Localization;
using UnityEngine.Localization.Settings;
using UnityEngine.Localization.SmartFormat;
using UnityEngine.Localization.Tables;

public class LocalizationManager : MonoBehaviour
{
    public static LocalizationManager Instance;
    public string currentLanguageSetting;
    private void Awake()
    {
        // A second instance destroys its own object and returns before Initialize, so the first
        // instance's selection stands.
        if (Instance != null)
        {
            Destroy(gameObject);
            return;
        }
        Instance = this;
        Initialize();

        DontDestroyOnLoad(gameObject);
    }

    IEnumerator AsyncInit()
    {
        while (!LocalizationSettings.Instance.GetInitializationOperation().IsDone)
            yield return null;
        Initialize();
    }

    private void Initialize()
    {
        
        currentLanguageSetting = SaveDataManager.Instance.playerSettings.language;
        // Only the exact value "none" falls through to device detection; any other string is
        // passed to SetLanguage as it is.
        if(currentLanguageSetting!="none")
        {
            SetLanguage(currentLanguageSetting);
            return;
        }
        string setLanguage = "en";
        // Languages without a case, such as French, take the default branch and get "en".
        switch(Application.systemLanguage)
        {
            case SystemLanguage.German:
                setLanguage = "de";
                break;
            case SystemLanguage.Italian:
                setLanguage = "it";
                break;
            case SystemLanguage.Spanish:
                setLanguage = "es";
                break;
            case SystemLanguage.ChineseSimplified:
                setLanguage = "zh-Hans";
                break;
            default:
                setLanguage = "en";
                break;
        }
        Debug.Log("System Language: " + setLanguage);
        Debug.Log("Set Language: " + LocalizationSettings.AvailableLocales.GetLocale(setLanguage));
        SetLanguage(setLanguage);
    }

    private void Start()
    {
        
    }

    public void SetLanguage(string languageIdentifier)
    {
        LocalizationSettings.SelectedLocale = LocalizationSettings.AvailableLocales.GetLocale(languageIdentifier);
        currentLanguageSetting = languageIdentifier;
        SaveDataManager.Instance.playerSettings.language = languageIdentifier;
    }

    public string GetLocalizedString(string table,string key)
    {
        return LocalizationSettings.StringDatabase.GetLocalizedString(table,key);
    }
}
