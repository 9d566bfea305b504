/*
 * Builds the rich-text tooltip for an item and shows it. Awake caches the text component and
 * localized labels, and Start hides the object. GenerateTooltip first sorts the item's positive
 * stats into plain stat lines and separate attack values. It then picks one layout by testing, in
 * order, for attack damage, a shield type, an artifact type, special stats, the Bucket title, and
 * finally a fallback. Every layout extends one shared header format string, and stat modifiers and
 * the sell price are appended after it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class TooltipItem : MonoBehaviour
{
    private TMP_Text tooltipText;
    /// <summary>
    /// Filled once in Awake from the "Battle Preparation" and "Classes and Stats" tables;
    /// GenerateTooltip indexes it by these fixed keys.
    /// </summary>
    private Dictionary<string, string> _localizedStrings = new Dictionary<string, string>();

    void Awake()
    {
        tooltipText = GetComponentInChildren<TMP_Text>();
        _localizedStrings.Add("sell for", Localize("Battle Preparation", "sell for"));
        _localizedStrings.Add("requires growth", Localize("Battle Preparation", "requires growth"));
        _localizedStrings.Add("damage", Localize("Battle Preparation", "damage"));
        _localizedStrings.Add("no ultimate", Localize("Battle Preparation", "no ultimate"));
        _localizedStrings.Add("ultimate", Localize("Battle Preparation", "ultimate"));
        _localizedStrings.Add("passive", Localize("Battle Preparation", "passive"));
        _localizedStrings.Add("bucket description", Localize("Battle Preparation", "bucket description"));
        _localizedStrings.Add("block chance", Localize("Classes and Stats", "Block Chance"));
        _localizedStrings.Add("attack speed", Localize("Classes and Stats", "Attack Speed"));
    }

    void Start()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// With showUpgrade true, green deltas from GetUpgradeChanges are shown beside the stats,
    /// looked up by stat name.
    /// </summary>
    public void GenerateTooltip(Item item, bool showUpgrade = false)
    {
        string tooltipStatString = "";
        int tooltipAttackMin = 0;
        int tooltipAttackMax = 0;
        int tooltipAttackSpeed = 0;
        // These are the fallbacks when the item lacks a stat. Mana starts at 100, so an ultimate
        // shows a cost of 100 unless an AttackMana stat overrides it.
        int tooltipAttackMana = 100;

        Dictionary<string, int> upgradeChanges = null;
        if (showUpgrade)
        {
            upgradeChanges = ItemHelpers.Instance.GetUpgradeChanges(item);
        }

        if (item.stats.Count > 0)
        {
            foreach (var stat in item.stats)
            {
                // Stats of zero or below are skipped, so they neither appear as lines nor set any
                // attack value.
                if (stat.Value > 0)
                {
                    // Any stat whose name contains "Attack" stays out of the plain list and goes
                    // to the attack variables below. One matching none of the four names is not
                    // shown.
                    if (!stat.Key.ToString().Contains("Attack"))
                    {
                        tooltipStatString += LocalizationManager.Instance.GetLocalizedString("Classes and Stats", stat.Key.ToString());
                        // indent=140 lines values up in one column; indent=220 below places the
                        // upgrade delta in a second column.
                        tooltipStatString += ":<indent=140>" + stat.Value + "</indent>";

                        // The indexer throws KeyNotFoundException if upgradeChanges has no entry
                        // for this stat. Deltas of zero or less are not shown.
                        if (showUpgrade && upgradeChanges[stat.Key] > 0)
                        {
                            tooltipStatString += "<indent=220><color=green>+" + upgradeChanges[stat.Key] + "</color></indent>";
                        }

                        tooltipStatString += "\n";
                    }
                    else if (stat.Key.ToString().Contains("AttackMin"))
                    {
                        tooltipAttackMin = stat.Value;
                    }
                    else if (stat.Key.ToString().Contains("AttackMax"))
                    {
                        tooltipAttackMax = stat.Value;
                    }
                    else if (stat.Key.ToString().Contains("AttackSpeed"))
                    {
                        tooltipAttackSpeed = stat.Value;
                    }
                    else if (stat.Key.ToString().Contains("AttackMana"))
                    {
                        tooltipAttackMana = stat.Value;
                    }
                }
            }
        }

        // The sell price is a third of the total cost using integer division, e.g. 100 gives 33.
        string itemInfoText = "<align=right><color=yellow>" + _localizedStrings["sell for"] + ": " + (ItemHelpers.Instance.GetItemTotalCost(item) / 3).ToString() + "</color>";
        // The rarity colour opened here is closed by the </color> after the rarity line in the
        // shared format string.
        string itemInfoTitle = "<color=" + ItemHelpers.Instance.GetRarityColorHex(item.rarity) + ">";
        string itemType = Localize("Items", item.type);
        string itemRarity = Localize("Items", item.rarity);
        string professionRequirement = Localize("Classes and Stats", item.profession);

        // An empty result means there is no extra growth requirement. Anything else adds a red
        // line under the profession.
        string professionVariableRequirements = ItemHelpers.Instance.GetProfessionRequirementsDisplay(item, null);
        if (professionVariableRequirements != "")
        {
            professionRequirement += "\n<color=red>" + _localizedStrings["requires growth"] + ": " + professionVariableRequirements + "</color>";
        }

        string localizedTitle = "";
        // Artifact titles come from the "Artifacts" table and all other titles from "Items".
        if (item.type.Contains("Artifact"))
        {
            localizedTitle = Localize("Artifacts", item.title);
        }
        else
        {
            localizedTitle = Localize("Items", item.title);
        }

        // Localized even when unused, including when the ultimate is "None".
        string ultimateDisplayText = Localize("Ultimates and Passives", item.ultimate);

        // This is the shared header: {0} is the bold, enlarged title, {1} the smaller rarity, then
        // {2} type and {3} profession requirement. Each branch appends its own placeholders
        // starting at {4}.
        string itemInfoFormatString = "<line-height=75%><size=125%><b>{0}</b></size>\n<line-height=135%><size=80%>{1}</size></color>\n{2} - {3}\n";
        // A positive AttackMin marks a weapon. This is tested first, so a shield or artifact with
        // AttackMin gets the weapon layout.
        if (tooltipAttackMin > 0)
        {
            string tooltipAttackString = _localizedStrings["damage"] + ":<indent=140>" + tooltipAttackMin + " - " + tooltipAttackMax + "</indent>";

            if (showUpgrade)
            {
                // Unlike stat lines, these deltas show even when zero, and they need AttackMin and
                // AttackMax keys in upgradeChanges.
                tooltipAttackString += "<indent=220><color=green>+" + upgradeChanges["AttackMin"] + " - +" + upgradeChanges["AttackMax"] + "</color></indent>";
            }

            // Attack speed is stored in hundredths, e.g. 125 shows as 1.25.
            string tooltipAttackSpeedString = _localizedStrings["attack speed"] + ":<indent=140>" + (tooltipAttackSpeed / 100f).ToString("0.00") + "</indent>";
            string displayedUltimate = _localizedStrings["no ultimate"];

            // An ultimate takes precedence. Passives show only when the ultimate is "None" and
            // special stats exist, and multiCounter puts commas between them.
            if (item.ultimate != "None")
            {
                displayedUltimate = "<color=#ff00ffff>" + _localizedStrings["ultimate"] + ": " + ultimateDisplayText + " (" + tooltipAttackMana + ")</color>";
            }
            else if (item.specialStats.Count > 0)
            {
                string passive = _localizedStrings["passive"] + ": ";
                int multiCounter = 0;
                foreach (var specialStat in item.specialStats)
                {
                    if (multiCounter != 0)
                    {
                        passive += ", ";
                    }

                    passive += Localize("Ultimates and Passives", specialStat.Key);
                    multiCounter++;
                }

                displayedUltimate = "<color=#00ffffff>" + passive + "</color>";
            }

            itemInfoTitle += String.Format(itemInfoFormatString + "{4}\n<align=left></line-height>{5}\n<line-height=135%>{6}\n</line-height>{7}\n",
                                                 localizedTitle,
                                                 itemRarity,
                                                 itemType,
                                                 professionRequirement,
                                                 displayedUltimate,
                                                 tooltipAttackString,
                                                 tooltipAttackSpeedString,
                                                 tooltipStatString);
        }
        else if (item.type.Contains("Shield"))
        {
            string displayedUltimate = _localizedStrings["no ultimate"];

            // The shield ultimate line gets its magenta colour from the format string below rather
            // than from this string.
            if (item.ultimate != "None")
            {
                displayedUltimate = _localizedStrings["ultimate"] + ": " + ultimateDisplayText + " (" + tooltipAttackMana + ")";
            }

            // Block chance is read from specialStats["blockChance"], so a shield without that key
            // throws. A value of 15 shows as 15%.
            string blockChanceString = _localizedStrings["block chance"] + ":<indent=140>" + item.specialStats["blockChance"] + "%</indent>";

            itemInfoTitle += String.Format(itemInfoFormatString + "<color=#ff00ffff>{4}</color>\n<align=left>{5}\n</line-height>{6}\n",
                                                 localizedTitle,
                                                 itemRarity,
                                                 itemType,
                                                 professionRequirement,
                                                 displayedUltimate,
                                                 blockChanceString,
                                                 tooltipStatString);
        }
        else if (item.type.Contains("Artifact"))
        {
            // Artifacts show only the filled-in description, with no stat lines.
            itemInfoTitle += String.Format(itemInfoFormatString + "</line-height><align=left>{4}\n\n",
                                                     localizedTitle,
                                                     itemRarity,
                                                     itemType,
                                                     professionRequirement,
                                                     LocalizeArtifactDescription(item));
        }
        else if (item.specialStats.Count > 0)
        {
            // Other items with special stats list them as passives. A comma is added only once the
            // string is non-empty.
            string specialStatsString = "";
            foreach (var specialStat in item.specialStats)
            {
                if (specialStatsString != "")
                {
                    specialStatsString += ", ";
                }

                specialStatsString += Localize("Ultimates and Passives", specialStat.Key);
            }

            // Closes the cyan colour that the format string opens before the passive label.
            specialStatsString += "</color>";

            itemInfoTitle += String.Format(itemInfoFormatString + "<color=#00ffffff>" + _localizedStrings["passive"] + ": {4}\n</line-height>" +
                                                 "<align=left>{5}\n",
                                                 localizedTitle,
                                                 itemRarity,
                                                 itemType,
                                                 professionRequirement,
                                                 specialStatsString,
                                                 tooltipStatString);
        }
        else if (item.title == "Bucket")
        {
            // The bucket shows a fixed localized description in place of stats.
            string bucketDescription = _localizedStrings["bucket description"];

            itemInfoTitle += String.Format(itemInfoFormatString + "</line-height>{4}\n\n",
                                                     localizedTitle,
                                                     itemRarity,
                                                     itemType,
                                                     professionRequirement,
                                                     bucketDescription);
        }
        else
        {
            // Any item matching none of the above shows just its stat lines.
            itemInfoTitle += String.Format(itemInfoFormatString + "</line-height><align=left>{4}\n",
                                                     localizedTitle,
                                                     itemRarity,
                                                     itemType,
                                                     professionRequirement,
                                                     tooltipStatString);
        }

        if (item.statModifiers.Count > 0)
        {
            // The rarity colour wraps all modifier lines and is closed after the loop.
            itemInfoTitle += "<color=" + ItemHelpers.Instance.GetRarityColorHex(item.rarity) + ">";
            foreach (KeyValuePair<string, int> statModifier in item.statModifiers)
            {
                string key = statModifier.Key.ToString();
                // Keys with a display mapping are swapped before localizing; others are localized
                // as they are.
                if (ItemHelpers.statModifierOptionsToDisplay.ContainsKey(key))
                {
                    key = ItemHelpers.statModifierOptionsToDisplay[key];
                }

                itemInfoTitle += Localize("Classes and Stats", key);

                // The check runs on the mapped key, so only Crit Chance and Crit Damage get a
                // percent sign, e.g. 10 becomes 10%.
                if (key.Contains("Crit Chance") || key.Contains("Crit Damage"))
                {
                    itemInfoTitle += ":<indent=140>" + statModifier.Value + "%</indent>\n";
                }
                else
                {
                    itemInfoTitle += ":<indent=140>" + statModifier.Value + "</indent>\n";
                }
            }

            itemInfoTitle += "</color>\n";
        }

        // The right-aligned sell line always comes last.
        itemInfoTitle += itemInfoText;

        tooltipText.text = itemInfoTitle;
        gameObject.SetActive(true);
    }

    /// <summary>
    /// All lookups go through LocalizationManager's singleton using the given table and key.
    /// </summary>
    private string Localize(string table, string key)
    {
        return LocalizationManager.Instance.GetLocalizedString(table, key);
    }

    private string LocalizeArtifactDescription(Item artifact)
    {
        // The localized text is used as a format string, and its placeholders are filled from
        // specialStats below.
        string localizedArtifactDescription = Localize("Artifacts", artifact.title + " description");

        string description = "";
        // The description splits on spaces, and every word after the first names a specialStats
        // key. A four-word description gives case 3, filling {0} to {2} from words two to four.
        string[] splitDescription = artifact.description.Split(' ');
        switch(splitDescription.Length - 1)
        {
            case 3:
                description = string.Format(localizedArtifactDescription, artifact.specialStats[splitDescription[1]], artifact.specialStats[splitDescription[2]], artifact.specialStats[splitDescription[3]]);
                break;
            case 2:
                description = string.Format(localizedArtifactDescription, artifact.specialStats[splitDescription[1]], artifact.specialStats[splitDescription[2]]);
                break;
            case 1:
                description = string.Format(localizedArtifactDescription, artifact.specialStats[splitDescription[1]]);
                break;
            // With no extra words, or more than three, the localized text is returned unformatted,
            // so any placeholders stay as literal text.
            case 0:
            default:
                description = localizedArtifactDescription;
                break;
        }

        return description;
    }
}
