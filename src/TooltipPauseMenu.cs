/*
 * Shows a short help text for the mode and autosell options in a tooltip. Start reads both
 * localized strings once and hides the tooltip; each Generate method then sets the text and shows
 * it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class TooltipPauseMenu : MonoBehaviour
{
    private TMP_Text _tooltipText;
    /// <summary>
    /// Filled once in Start, so the texts keep the language active at that time for the object's
    /// lifetime.
    /// </summary>
    private Dictionary<string, string> _localizedStrings = new Dictionary<string, string>();
    private void Awake()
    {
        _tooltipText = GetComponentInChildren<TMP_Text>();
    }

    private void Start()
    {
        // The localization keys are UI hierarchy paths to the popout texts, not short names.
        _localizedStrings.Add("mode info", LocalizationManager.Instance.GetLocalizedString("Main Menu", "MainMenu/Canvas/PopoutContainer/ModeInfoPopout/Text (TMP)"));
        _localizedStrings.Add("autosell info", LocalizationManager.Instance.GetLocalizedString("Main Menu", "MainMenu/Canvas/PopoutContainer/AutosellInfoPopout/Text (TMP)"));

        // The tooltip hides itself after caching, so it appears only when a Generate method
        // activates it.
        gameObject.SetActive(false);
    }

    public void GenerateModeTooltip()
    {
        _tooltipText.text = _localizedStrings["mode info"];
        gameObject.SetActive(true);
    }

    public void GenerateAutosellTooltip()
    {
        _tooltipText.text = _localizedStrings["autosell info"];
        gameObject.SetActive(true);
    }
}
