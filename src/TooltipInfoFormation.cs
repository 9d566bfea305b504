/*
 * Builds rich-text tooltips for formations. Awake fetches each formation's localized name and
 * description from the "Battle Preparation" table into a dictionary. Each Generate method looks up
 * the entries by the formation's name, writes formatted text into the child text component, and
 * shows the object. Start hides the tooltip, so it stays hidden until a Generate method is called.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class TooltipInfoFormation : MonoBehaviour
{
    /// <summary>
    /// Keys are a formation name, or that name plus " description"; the dictionary is filled only
    /// in Awake, so lookups before Awake has run find nothing.
    /// </summary>
    Dictionary<string, string> _localizedStrings = new();

    private TMP_Text tooltipText;

    private void Awake()
    {
        // Takes the first TMP_Text found on this object or its children; both Generate methods
        // write to it.
        tooltipText = this.GetComponentInChildren<TMP_Text>();

        // Cache every formation tooltip text once, then look up the one we need each time.
        _localizedStrings.Add("Crusade", LocalizationManager.Instance.GetLocalizedString("Battle Preparation", "Crusade"));
        _localizedStrings.Add("Crusade description", LocalizationManager.Instance.GetLocalizedString("Battle Preparation", "Crusade description"));
        _localizedStrings.Add("BurningLegion", LocalizationManager.Instance.GetLocalizedString("Battle Preparation", "BurningLegion"));
        _localizedStrings.Add("BurningLegion description", LocalizationManager.Instance.GetLocalizedString("Battle Preparation", "BurningLegion description"));
        _localizedStrings.Add("PackOfThieves", LocalizationManager.Instance.GetLocalizedString("Battle Preparation", "PackOfThieves"));
        _localizedStrings.Add("PackOfThieves description", LocalizationManager.Instance.GetLocalizedString("Battle Preparation", "PackOfThieves description"));
        _localizedStrings.Add("Bannerlords", LocalizationManager.Instance.GetLocalizedString("Battle Preparation", "Bannerlords"));
        _localizedStrings.Add("Bannerlords description", LocalizationManager.Instance.GetLocalizedString("Battle Preparation", "Bannerlords description"));
        _localizedStrings.Add("Ragtag", LocalizationManager.Instance.GetLocalizedString("Battle Preparation", "Ragtag"));
        _localizedStrings.Add("Ragtag description", LocalizationManager.Instance.GetLocalizedString("Battle Preparation", "Ragtag description"));
        _localizedStrings.Add("FreeForAll", LocalizationManager.Instance.GetLocalizedString("Battle Preparation", "FreeForAll"));
        _localizedStrings.Add("FreeForAll description", LocalizationManager.Instance.GetLocalizedString("Battle Preparation", "FreeForAll description"));
        _localizedStrings.Add("StrengthInNumbers", LocalizationManager.Instance.GetLocalizedString("Battle Preparation", "StrengthInNumbers"));
        _localizedStrings.Add("StrengthInNumbers description", LocalizationManager.Instance.GetLocalizedString("Battle Preparation", "StrengthInNumbers description"));
        _localizedStrings.Add("Phalanx", LocalizationManager.Instance.GetLocalizedString("Battle Preparation", "Phalanx"));
        _localizedStrings.Add("Phalanx description", LocalizationManager.Instance.GetLocalizedString("Battle Preparation", "Phalanx description"));
        _localizedStrings.Add("click to activate", LocalizationManager.Instance.GetLocalizedString("Battle Preparation", "click to activate"));
    }

    /// <summary>
    /// Hiding here rather than in Awake lets Awake run on an active object first, so the cache and
    /// text reference are set before the tooltip is hidden.
    /// </summary>
    private void Start()
    {
        // Off by default.
        gameObject.SetActive(false);
    }

    public void GenerateBonusFormationTooltip(ClanHelpers.Formation formation)
    {
        tooltipText.text = $"<align=center><color=lightblue><size=125%>{_localizedStrings[formation.ToString()]}</size></align></color>\n";
        // Throws KeyNotFoundException if formation.ToString() has no cached entry, for example a
        // formation name missing from the Awake list.
        tooltipText.text += _localizedStrings[formation.ToString() + " description"];

        this.gameObject.SetActive(true);
    }

    public void GenerateActiveFormationTooltip(MainManager.ActiveFormation formation)
    {
        // The center alignment opened here is closed at the end of the next line, so the title and
        // the hint are both centered while the description keeps the default alignment.
        tooltipText.text = $"<align=center><color=lightblue><size=125%>{_localizedStrings[formation.ToString()]}</size></color>\n";
        tooltipText.text += $"<color=grey><size=75%>{_localizedStrings["click to activate"]}</size></color></align>\n";
        tooltipText.text += _localizedStrings[formation.ToString() + " description"];

        // Display it, and done.
        this.gameObject.SetActive(true);
    }
}
