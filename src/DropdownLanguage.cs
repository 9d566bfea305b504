/*
 * Keeps a TMP dropdown in step with the localization language. On start it selects the option
 * mapped from the current language setting. Each user choice is turned back into a language code
 * and applied, and once localization initialization reports done, the settings window texts are
 * refreshed. The component disables itself when the scene at build index 0 is not loaded.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Localization.Settings;
using UnityEngine.SceneManagement;

public class DropdownLanguage : MonoBehaviour
{

    public MainMenu mainMenu;
    public SettingsWindow settingsWindow;

    /// <summary>
    /// The indexes must match the order of the dropdown's options, and each index should appear
    /// only once, because GetLanguageFromOption returns the first code whose index matches.
    /// </summary>
    public Dictionary<string, int> languageToOptionValue = new Dictionary<string, int>{
        { "en", 0 },
        { "de", 1 },
        { "es", 2 },
        { "zh-Hans", 3 },
        { "pt-BR", 4 },
        { "it", 5 }
    };
    private TMP_Dropdown _dropdown;

    // Start is called once before the first execution of Update after the MonoBehaviour is created
    void Start()
    {
        if(!SceneManager.GetSceneByBuildIndex(0).isLoaded){
            gameObject.SetActive(false);
            return;
        }
        _dropdown = GetComponent<TMP_Dropdown>();

        string language = LocalizationManager.Instance.currentLanguageSetting;
        // The indexer throws KeyNotFoundException if the current setting is not one of these six
        // codes.
        int value = languageToOptionValue[language];

        // The value is set before the listener is attached, so this initial selection does not
        // reach OnLanguageChanged.
        _dropdown.value = value;
        _dropdown.onValueChanged.AddListener(OnLanguageChanged);
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void OnLanguageChanged(int value)
    {
        string language = GetLanguageFromOption(value);
        LocalizationManager.Instance.SetLanguage(language);
        StartCoroutine(UpdateAfterLocalization());
    }

    IEnumerator UpdateAfterLocalization(){
        // Waits one frame at a time until initialization is done, so the window reads its texts in
        // the new language.
        while (!LocalizationSettings.InitializationOperation.IsDone)
        {
            yield return null;
        }
        settingsWindow.UpdateAllOptionTexts();
    }

    string GetLanguageFromOption(int value){
        foreach (KeyValuePair<string, int> entry in languageToOptionValue)
        {
            if(entry.Value == value){
                return entry.Key;
            }
        }
        // Returns null for an index that is not in the map, and that null is passed on to
        // SetLanguage.
        return null;
    }
}
