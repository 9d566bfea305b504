/*
 * Builds and shows a text tooltip for one of three things: a dwarf's experience progress, a stat
 * description, or a "coming soon" notice. Awake caches the text component and pre-localized
 * strings from the "Battle Preparation" table, and Start hides the object. Each public method
 * writes its text into the cached component and then activates the object. All three depend on
 * Awake having run first, because they use the cached component.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class TooltipInfo : MonoBehaviour
{
    /// <summary>
    /// Found in Awake on this object or one of its children; every public method writes its output
    /// here.
    /// </summary>
    private TMP_Text tooltipText;
    private Dictionary<string, string> _localizedStrings = new Dictionary<string, string>();

    void Awake()
    {
        tooltipText = GetComponentInChildren<TMP_Text>();
        // The appended newline puts this heading on its own line above the experience lines that
        // GenerateExpTooltip adds.
        _localizedStrings.Add("details info", LocalizationManager.Instance.GetLocalizedString("Battle Preparation", "details info") + "\n");
        _localizedStrings.Add("exp needed", LocalizationManager.Instance.GetLocalizedString("Battle Preparation", "exp needed"));
        _localizedStrings.Add("next battle exp", LocalizationManager.Instance.GetLocalizedString("Battle Preparation", "next battle exp"));
        _localizedStrings.Add("coming soon", LocalizationManager.Instance.GetLocalizedString("Battle Preparation", "coming soon"));
    }

    void Start()
    {
        // Hidden once at startup, so the tooltip only appears after one of the public methods
        // activates it.
        gameObject.SetActive(false);
    }

    public void GenerateExpTooltip(Dwarf dwarf)
    {
        int dwarfExp = (int)dwarf.exp;
        int expForNextLevel = dwarf.GetExpForNextLevel();
        // Floored after multiplying, e.g. 45 base exp times a 1.5 multiplier gives 67.5, shown as
        // 67.
        int expGainOnNextBattle = Mathf.FloorToInt(MainManager.Instance.GetNextBattleExp() * dwarf.GetExpMultiplier());
        // Remaining exp to level up, e.g. 100 needed for the next level minus 70 held gives 30.
        int expNeeded = expForNextLevel - dwarfExp;

        string tooltipString = _localizedStrings["details info"];
        tooltipString += _localizedStrings["exp needed"] + ": <color=#40c4ffff>" + expNeeded  + "</color>\n";

        // The next-battle line only appears once a battle is chosen. It is green when the gain
        // covers what is needed (67 >= 30) and red otherwise.
        if (MainManager.Instance.battleChosen)
        {
            if (expGainOnNextBattle >= expNeeded)
            {
                tooltipString += _localizedStrings["next battle exp"] + ": <color=green>" + expGainOnNextBattle + "</color>\n";
            }
            else
            {
                tooltipString += _localizedStrings["next battle exp"] + ": <color=red>" + expGainOnNextBattle + "</color>\n";
            }
        }

        tooltipText.text = tooltipString;

        gameObject.SetActive(true);
    }

    public void GenerateStatInfoTooltip(string statString)
    {
        // The key is the stat name plus " description". It is looked up on every call rather than
        // cached in Awake.
        string tooltipString = LocalizationManager.Instance.GetLocalizedString("Classes and Stats", statString + " description");

        tooltipText.text = tooltipString;

        gameObject.SetActive(true);
    }

    public void ShowComingSoonTooltip()
    {
        string tooltipString = _localizedStrings["coming soon"];

        tooltipText.text = tooltipString;

        gameObject.SetActive(true);
    }
}
