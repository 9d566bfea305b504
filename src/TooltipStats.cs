/*
 * Fills a shared tooltip with a dwarf's battle results in one of two forms. The first is a summary
 * of name, class, main attributes, level gain, stat gains and four totals. The second, used by a
 * stat bar, is a short breakdown of a single stat. Start caches the text and localized labels and
 * then hides the object, so both generate methods rely on Start having run. Each generate call
 * rebuilds the whole text and shows the object. DwarfItem and StatBar call it on pointer enter and
 * hide it on exit.
 */
using UnityEngine;
using TMPro;
using System.Collections.Generic;

public class TooltipStats : MonoBehaviour
{
    TMP_Text tooltipText;

    /// <summary>
    /// Label cache keyed by phrase. A key missing from this cache throws at lookup, so every label
    /// used below must be added in Start.
    /// </summary>
    private Dictionary<string, string> _localizedStrings = new Dictionary<string, string>();

    /// <summary>
    /// GameObject.Find only finds active objects. Hiding the tooltip in Start, after other objects'
    /// Awake methods have run, lets DwarfItem and StatBar still find it there.
    /// </summary>
    void Start()
    {
        tooltipText = GetComponentInChildren<TMP_Text>();

        // setup strings
        _localizedStrings.Add("fallen", LocalizationManager.Instance.GetLocalizedString("Battle Results", "fallen"));
        _localizedStrings.Add("revived", LocalizationManager.Instance.GetLocalizedString("Battle Results", "revived"));
        _localizedStrings.Add("level", LocalizationManager.Instance.GetLocalizedString("Battle Results", "level"));
        _localizedStrings.Add("damage dealt", LocalizationManager.Instance.GetLocalizedString("Battle Results", "damage dealt"));
        _localizedStrings.Add("damage received", LocalizationManager.Instance.GetLocalizedString("Battle Results", "damage received"));
        _localizedStrings.Add("healing done", LocalizationManager.Instance.GetLocalizedString("Battle Results", "healing done"));
        _localizedStrings.Add("kills", LocalizationManager.Instance.GetLocalizedString("Battle Results", "kills"));
        _localizedStrings.Add("damage", LocalizationManager.Instance.GetLocalizedString("Battle Results", "damage"));
        _localizedStrings.Add("total", LocalizationManager.Instance.GetLocalizedString("Battle Results", "total"));
        _localizedStrings.Add("basic attack", LocalizationManager.Instance.GetLocalizedString("Battle Results", "basic attack"));
        _localizedStrings.Add("ultimate", LocalizationManager.Instance.GetLocalizedString("Battle Results", "ultimate"));
        _localizedStrings.Add("damage over time", LocalizationManager.Instance.GetLocalizedString("Battle Results", "damage over time"));
        _localizedStrings.Add("damage reflected", LocalizationManager.Instance.GetLocalizedString("Battle Results", "damage reflected"));
        _localizedStrings.Add("defense", LocalizationManager.Instance.GetLocalizedString("Battle Results", "defense"));
        _localizedStrings.Add("damage taken", LocalizationManager.Instance.GetLocalizedString("Battle Results", "damage taken"));
        _localizedStrings.Add("damage reduced", LocalizationManager.Instance.GetLocalizedString("Battle Results", "damage reduced"));
        _localizedStrings.Add("damage dodged", LocalizationManager.Instance.GetLocalizedString("Battle Results", "damage dodged"));
        _localizedStrings.Add("damage blocked", LocalizationManager.Instance.GetLocalizedString("Battle Results", "damage blocked"));
        _localizedStrings.Add("support", LocalizationManager.Instance.GetLocalizedString("Battle Results", "support"));
        _localizedStrings.Add("basic heal", LocalizationManager.Instance.GetLocalizedString("Battle Results", "basic heal"));
        _localizedStrings.Add("ultimate heal", LocalizationManager.Instance.GetLocalizedString("Battle Results", "ultimate heal"));
        _localizedStrings.Add("shield", LocalizationManager.Instance.GetLocalizedString("Battle Results", "shield"));
        _localizedStrings.Add("regenerated health", LocalizationManager.Instance.GetLocalizedString("Battle Results", "regenerated health"));

        gameObject.SetActive(false);
    }

    public void GenerateDwarfTooltip(DwarfItem dwarfItem)
    {
        var stats = dwarfItem.battleStats;

        // {0} becomes the name, {1} the class and {2} the main attributes in the string.Format
        // call below; the status tag is appended before formatting.
        string s = "<color=#add8e6ff><line-height=75%><size=125%><b>{0}";
        string profession = LocalizationManager.Instance.GetLocalizedString("Classes and Stats", dwarfItem.dwarf.GetProfession());

        // Fallen is checked first, so a dwarf with both flags is labelled fallen.
        if (dwarfItem.dwarf.hasFallen)
            s += " <color=red>(" + _localizedStrings["fallen"] + ")</color>";
        else if (dwarfItem.dwarf.wasRevived)
            s += " <color=green>(" + _localizedStrings["revived"] + ")</color>";

        s += "</b></size>\n</line-height><size=80%>{1} - {2}</size></color>\n";

        string str = string.Format(s, dwarfItem.dwarf.name, profession, GetMainAttributeDisplay(dwarfItem.dwarf));
        // Shows the current level with the gain in brackets; a dwarf at level 7 after two
        // level-ups reads "7 (+2)".
        str += _localizedStrings["level"] + ": " + dwarfItem.dwarf.level + " (+" + stats["levelUps"] + ")\n\n";

        str += "<align=left>";

        // Recomputed from the same dwarf and stats that LayoutCreator passed to GrantStatGrowth.
        // Zero entries are skipped, but the green block is still added when the dictionary is
        // non-empty.
        var statIncrease = DwarfHelpers.Instance.GetStatIncreaseFromLastBattle(dwarfItem.dwarf, stats);
        if (statIncrease.Count > 0)
        {
            str += "<color=green>";
            foreach (var stat in statIncrease)
            {
                if(stat.Value != 0)
                {
                    str += LocalizationManager.Instance.GetLocalizedString("Classes and Stats", stat.Key.ToString());
                    str += ":<indent=120>+" + stat.Value + "</indent>\n";
                }
            }

            str += "</color>\n";
        }

        //integer stats
        str += _localizedStrings["damage dealt"] + ":<indent=150>" + stats["damageDealt"] + "</indent>\n";
        str += _localizedStrings["damage received"] + ":<indent=150>" + stats["damageReceived"] + "</indent>\n";
        str += _localizedStrings["healing done"] + ":<indent=150>" + stats["healDone"] + "</indent>\n";
        str += _localizedStrings["kills"] + ":<indent=150>" + stats["kills"] + "</indent>\n";

        tooltipText.text = str;
        gameObject.SetActive(true);
    }

    /// <summary>
    /// Builds a coloured header and, except for kills, a left-aligned breakdown whose first row is
    /// the total and whose other rows are its parts.
    /// </summary>
    public void GenerateBarTooltip(string statToDisplay, DwarfItem dwarfItem)
    {
        string str = "";

        // Each case indexes battleStats directly, so the dwarf's dictionary must hold every key
        // its case reads.
        switch (statToDisplay)
        {
            case "kills":
                str += "<size=110%>" + _localizedStrings["kills"] + ": " + dwarfItem.battleStats["kills"] + "</size>";
                break;

            case "damageDealt":
                str += "<size=110%>";
                str += "<color=#ffff00ff>" + _localizedStrings["damage"] + "</color>";
                str += "</size>\n";

                str += "<align=left>";
                // This total is the same per-dwarf value StatBar uses to size its bar.
                str += _localizedStrings["total"] + ":<indent=150>" + dwarfItem.battleStats["damageDealt"] + "</indent>\n";
                str += _localizedStrings["basic attack"] + ":<indent=150>" + dwarfItem.battleStats["damageAutoAttack"] + "</indent>\n";
                str += _localizedStrings["ultimate"] + ":<indent=150>" + dwarfItem.battleStats["damageUltimate"] + "</indent>\n";
                str += _localizedStrings["damage over time"] + ":<indent=150>" + dwarfItem.battleStats["damageDoT"] + "</indent>\n";
                // The last row of each breakdown leaves off the closing indent tag and the
                // newline.
                str += _localizedStrings["damage reflected"] + ":<indent=150>" + dwarfItem.battleStats["damageReflected"];
                break;

            case "damageReceived":
                str += "<size=110%><color=#ff8000ff>" + _localizedStrings["defense"] + "</color></size>\n";

                str += "<align=left>";
                str += _localizedStrings["total"] + ":<indent=150>" + dwarfItem.battleStats["damageReceived"] + "</indent>\n";
                str += _localizedStrings["damage taken"] + ":<indent=150>" + dwarfItem.battleStats["defenseTaken"] + "</indent>\n";
                str += _localizedStrings["damage reduced"] + ":<indent=150>" + dwarfItem.battleStats["defenseReduction"] + "</indent>\n";
                str += _localizedStrings["damage dodged"] + ":<indent=150>" + dwarfItem.battleStats["defenseDodged"] + "</indent>\n";
                str += _localizedStrings["damage blocked"] + ":<indent=150>" + dwarfItem.battleStats["defenseBlocked"];
                break;

            case "healDone":
                str += "<size=110%><color=#00bc00ff>" + _localizedStrings["support"] + "</color></size>\n";

                str += "<align=left>";
                str += _localizedStrings["total"] + ":<indent=150>" + dwarfItem.battleStats["healDone"] + "</indent>\n";
                str += _localizedStrings["basic heal"] + ":<indent=150>" + dwarfItem.battleStats["supportHealAutoAttack"] + "</indent>\n";
                str += _localizedStrings["ultimate heal"] + ":<indent=150>" + dwarfItem.battleStats["supportHealUltimate"] + "</indent>\n";
                str += _localizedStrings["shield"] + ":<indent=150>" + dwarfItem.battleStats["supportShield"] + "</indent>\n";
                str += _localizedStrings["regenerated health"] + ":<indent=150>" + dwarfItem.battleStats["supportRegeneration"];
                break;

            // An unknown name only logs, so the tooltip is shown with empty text.
            default:
                Debug.Log("unknown statToDisplay: " + statToDisplay);
                break;
        }

        tooltipText.text = str;
        gameObject.SetActive(true);
    }

    /// <summary>
    /// Joins the dwarf's main attributes as localized short names; the counter puts ", " before
    /// every entry but the first, so two attributes give "A, B".
    /// </summary>
    private string GetMainAttributeDisplay(Dwarf dwarf)
    {
        string mainAttribute = "";
        string loc = "";
        int i = 0;

        foreach (var attribute in dwarf.GetMainAttributes())
        {
            if (i > 0)
                mainAttribute += ", ";

            loc = LocalizationManager.Instance.GetLocalizedString("Classes and Stats", DwarfDatabase.AttributesToShort[attribute]);
            mainAttribute += loc;
            i++;
        }

        return mainAttribute;
    }
}
