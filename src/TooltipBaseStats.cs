/*
 * Builds and shows a rich-text tooltip that breaks a dwarf's main stats into their sources. Awake
 * reads localized labels once and builds a header template whose colored labels form a legend,
 * ending in a {0} slot. GenerateTooltip fills that slot with one line per stat, coloring each
 * bonus like its header label, then activates the object.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class TooltipBaseStats : MonoBehaviour
{
    private Dictionary<string, string> _localizedStrings = new Dictionary<string, string>();
    private TMP_Text   tooltipText;
    private string     _localizedText;

    private void Awake()
    {
        _localizedStrings.Add("stats", LocalizationManager.Instance.GetLocalizedString("Battle Preparation", "stats"));
        _localizedStrings.Add("base", LocalizationManager.Instance.GetLocalizedString("Battle Preparation", "base"));
        _localizedStrings.Add("growth", LocalizationManager.Instance.GetLocalizedString("Battle Preparation", "growth"));
        _localizedStrings.Add("items", LocalizationManager.Instance.GetLocalizedString("Battle Preparation", "items"));
        _localizedStrings.Add("special", LocalizationManager.Instance.GetLocalizedString("Battle Preparation", "special"));

        _localizedText = "<size=120%><b>" + _localizedStrings["stats"] + ": " + _localizedStrings["base"] + " <color=#40c4ffff>";
        _localizedText += _localizedStrings["growth"] + "</color> <color=green>" + _localizedStrings["items"] + "</color> <color=#ffe15dff>";
        _localizedText += _localizedStrings["special"] + "</color></b></size>\n\n{0}";
        // Cached here so GenerateTooltip can write text even though Start later deactivates the
        // object.
        tooltipText    =  GetComponentInChildren<TMP_Text>();
    }

    private void Start()
    {
        // Starts hidden until GenerateTooltip turns it back on.
        gameObject.SetActive(false);
    }

    public void GenerateTooltip(Dwarf dwarf)
    {
        string                      result               = "";
        Dictionary<string, int>     itemStats            = DwarfHelpers.Instance.GetMainStatIncreaseFromItems(dwarf);
        Dictionary<string, int>     formationArtifactStats = DwarfHelpers.Instance.GetMainStatChangeFromArtifactsAndFormations(dwarf);
        // Skill-tree bonuses come from the manager and do not depend on this dwarf.
        Dictionary<string, int>     skillTreeStats       = SkillTreeManager.Instance.GetMainStatIncrease();
        string                      tooltipString;
        if (dwarf.stats.Count > 0)
        {
            foreach (KeyValuePair<string, int> stat in dwarf.stats)
            {
                // Every key in dwarf.stats must also be in the artifact/formation, skill-tree,
                // growth and item dictionaries, or the indexer throws KeyNotFoundException.
                int altered        = formationArtifactStats[stat.Key] + skillTreeStats[stat.Key];
                int levelUpsBonus  = dwarf.statsGrowth[stat.Key];
                // Level-up growth is subtracted so it can be shown separately, e.g. a value of 15
                // with growth 3 shows "12 (+3)".
                int rawStat        = stat.Value - levelUpsBonus;
                result       += LocalizationManager.Instance.GetLocalizedString("Classes and Stats", stat.Key) + ":<indent=100>" + rawStat;

                if (dwarf.statsGrowth[stat.Key] > 0)
                {
                    result += " (<color=#40c4ffff>+" + dwarf.statsGrowth[stat.Key] + "</color>)";
                }

                if (itemStats[stat.Key] > 0)
                {
                    result += " (<color=green>+" + itemStats[stat.Key] + "</color>)";
                }

                // A positive change gets an explicit plus sign, a negative one keeps its own minus
                // sign, and zero adds nothing.
                if (altered > 0)
                {
                    result += " (<color=#ffe15dff>+" + altered + "</color>)";
                }

                if (altered < 0)
                {
                    result += " (<color=#ffe15dff>" + altered + "</color>)";
                }

                result += "</indent>\n";

            }
        }

        // With no stats, the header is shown above an empty body.
        tooltipString = string.Format(_localizedText, result);
        tooltipText.text = tooltipString;
        gameObject.SetActive(true);
    }

    private void Update()
    {
    }
}
