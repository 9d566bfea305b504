/*
 * Shows one shared tooltip for the main menu. Start loads its localized texts and hides it, and
 * each Generate method sets the text and shows it. The leaderboard text is chosen by the highscore
 * table's current leaderboard id.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using TMPro;

public class TooltipClanInfo : MonoBehaviour {
    public HighscoreTable highscoreTable;
    private TMP_Text _tooltipText;
    private Dictionary<string, string> _localizedStrings = new();

    private void Awake()
    {
        // Cached in Awake, before Start deactivates the object.
        _tooltipText = GetComponentInChildren<TMP_Text>();
    }

    private void Start()
    {
        // Localized Strings
        _localizedStrings.Add("mode info", LocalizationManager.Instance.GetLocalizedString("Main Menu", "MainMenu/Canvas/PopoutContainer/ModeInfoPopout/Text (TMP)"));
        _localizedStrings.Add("skills info", LocalizationManager.Instance.GetLocalizedString("Main Menu", "skills info"));
        _localizedStrings.Add("leaderboard0 info", LocalizationManager.Instance.GetLocalizedString("Main Menu", "leaderboard0 info"));
        _localizedStrings.Add("leaderboard1 info", LocalizationManager.Instance.GetLocalizedString("Main Menu", "leaderboard1 info"));
        _localizedStrings.Add("leaderboard2 info", LocalizationManager.Instance.GetLocalizedString("Main Menu", "leaderboard2 info"));
        _localizedStrings.Add("leaderboard3 info", LocalizationManager.Instance.GetLocalizedString("Main Menu", "leaderboard3 info"));

        // Hidden until a Generate method is called, after the strings are loaded.
        gameObject.SetActive(false);
    }

    public void GenerateModeTooltip()
    {
        _tooltipText.text = _localizedStrings["mode info"];
        gameObject.SetActive(true);
    }

    public void GenerateSkillsTooltip()
    {
        _tooltipText.text = _localizedStrings["skills info"];
        gameObject.SetActive(true);
    }

    public void GenerateLeaderboardTooltip()
    {
        // Id 2, for example, gives the key "leaderboard2 info"; only ids 0 to 3 are loaded, so any
        // other id throws KeyNotFoundException.
        String stringkey = "leaderboard" + highscoreTable.GetLeaderboardID().ToString() + " info";
        _tooltipText.text = _localizedStrings[stringkey];
        gameObject.SetActive(true);
    }
}
