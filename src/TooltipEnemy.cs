/*
 * Builds a TextMeshPro rich-text tooltip for an enemy unit that carries a bounty, then shows it.
 * Awake caches localized labels and Start hides the object. GenerateTooltip reads the unit's stats
 * through DwarfHelpers, assembles the markup, writes it to the child text, updates two artifact
 * icons and finally activates the object. GenerateTooltip indexes the label cache directly, so it
 * relies on Awake having run first.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.UI;

public class TooltipEnemy : MonoBehaviour
{
    public GameObject artifact1, artifact2;
    public GameObject artifactAnchor;
    private TMP_Text tooltipText;
    /// <summary>
    /// Keys match the lookups in GenerateTooltip exactly; a missing key there would throw
    /// KeyNotFoundException.
    /// </summary>
    private Dictionary<string, string> _localizedStrings = new Dictionary<string, string>();

    private void Awake()
    {
        // The first TMP_Text found on this object or its children receives the whole tooltip.
        tooltipText = GetComponentInChildren<TMP_Text>();
        
        _localizedStrings.Add("damage", LocalizationManager.Instance.GetLocalizedString("Battle Preparation", "damage"));
        _localizedStrings.Add("attack speed", LocalizationManager.Instance.GetLocalizedString("Battle Preparation", "attack speed"));
        _localizedStrings.Add("bounty", LocalizationManager.Instance.GetLocalizedString("Battle Preparation", "bounty"));
        _localizedStrings.Add("lvl", LocalizationManager.Instance.GetLocalizedString("Battle Preparation", "lvl"));
        _localizedStrings.Add("no ultimate", LocalizationManager.Instance.GetLocalizedString("Battle Preparation", "no ultimate"));
        _localizedStrings.Add("ultimate", LocalizationManager.Instance.GetLocalizedString("Battle Preparation", "ultimate"));
    }

    private void Start() 
    {
        // Stays hidden until GenerateTooltip fills it and activates it.
        gameObject.SetActive(false);
    }

    public void GenerateTooltip(Dwarf dwarf)
    {
        // Units with zero bounty get no tooltip, and the object keeps whatever visibility it
        // already had.
        if (dwarf.bounty == 0)
        {
            Debug.Log("Called GenerateTooltip of TooltipEnemy without bounty");
            return;
        }

        string stats = "";
        int attackSpeed = 0;
        int dexterity = 0;

        // Stats of zero or less are skipped. Keys containing "Attack" are kept out of the listed
        // stats, and only the AttackSpeed value is captured so it can be combined with dexterity.
        if (DwarfHelpers.Instance.GetTotalStats(dwarf, true, false).Count > 0)
        {
            foreach (KeyValuePair<string, int> entry in DwarfHelpers.Instance.GetTotalStats(dwarf, false, false))
            {
                if (entry.Value > 0)
                {
                    if (!entry.Key.ToString().Contains("Attack"))
                    {
                        stats += LocalizationManager.Instance.GetLocalizedString("Classes and Stats", entry.Key.ToString());
                        stats += ":<indent=140>" + entry.Value.ToString() + "</indent>\n";

                        if (entry.Key.ToString().Contains("Dexterity"))
                        {
                            dexterity = entry.Value;
                        }
                    }
                    else
                    {
                        // A key counts as attack speed only if it contains "AttackSpeed" and
                        // neither "AttackMin" nor "AttackMax".
                        if (!entry.Key.ToString().Contains("AttackMin") && !entry.Key.ToString().Contains("AttackMax") && entry.Key.ToString().Contains("AttackSpeed"))
                        {
                            attackSpeed = entry.Value;
                        }
                    }
                }
            }
        }

        string active = "";
        // Dexterity adds directly to attack speed, and the sum is shown divided by 100. For
        // example, attack speed 80 plus dexterity 25 gives 105, which is displayed as "1.05".
        attackSpeed += dexterity;
        string ultimate = LocalizationManager.Instance.GetLocalizedString("Ultimates and Passives", dwarf.getUltimate());
        List<int> baseAttack = DwarfHelpers.Instance.GetBaseAttack(dwarf, false);
        string attack = "";

        // With two or more values, the first two are shown as a "min - max" range. Otherwise only
        // the first value is shown, so an empty list would throw.
        if (baseAttack.Count > 1)
        {
            attack = _localizedStrings["damage"] + ":<indent=140>" + baseAttack[0].ToString() + " - " + baseAttack[1].ToString() + "</indent>";
        }
        else
        {
            attack = _localizedStrings["damage"] + ":<indent=140>" + baseAttack[0].ToString() + "</indent>";
        }
        
        string speed = _localizedStrings["attack speed"] + ":<indent=140>" + (attackSpeed / 100.00f).ToString("0.00") + "</indent>";
        string bounty = "<color=yellow><align=right>" + _localizedStrings["bounty"] + ": " + dwarf.bounty.ToString() + "</color>";
        string level = _localizedStrings["lvl"] + ": " + dwarf.level.ToString();
        string profession = LocalizationManager.Instance.GetLocalizedString("Classes and Stats", dwarf.GetProfession());
        string nameString = "";

        // A unit whose ultimate is "None" gets a layout without the ultimate line.
        if (dwarf.getUltimate() != "None")
        {
            string localizedUltimate = "<color=#ff00ffff>" + _localizedStrings["ultimate"] + ": " + ultimate + "</color>";

            // Units with id above 150 get a cyan name. Their name is split at the first space: the
            // first word is kept verbatim and the remainder is localized under "Orcs". For
            // example, "Grok the Bold" becomes "Grok" plus the localized "the Bold". A name
            // without a space would make tempString[1] throw.
            if (dwarf.id > 150)
            {
                string[] tempString = dwarf.name.Split(' ', 2);

                nameString = tempString[0] + " " + LocalizationManager.Instance.GetLocalizedString("Orcs", tempString[1]);
                active = $"<color=#00ffffff><line-height=75%><size=125%><b>{nameString}</b></size>\n</line-height><size=80%>{profession}</size></color>\n{level}<line-height=135%>\n{localizedUltimate}\n</line-height><align=left>{attack}\n<line-height=135%>{speed}\n</line-height>{stats}\n{bounty}";
            }
            else
            {
                nameString = LocalizationManager.Instance.GetLocalizedString("Orcs", dwarf.name);
                active = $"<color=red><line-height=75%><size=125%><b>{nameString}</b></size>\n</line-height><size=80%>{profession}</size></color>\n{level}<line-height=135%>\n{localizedUltimate}\n</line-height><align=left>{attack}\n<line-height=135%>{speed}\n</line-height>{stats}\n{bounty}";
            }
            
        }
        else
        {
            nameString = LocalizationManager.Instance.GetLocalizedString("Orcs", dwarf.name);
            active = $"<color=red><line-height=75%><size=125%><b>{nameString}</b></size>\n</line-height><size=80%>{profession}</size></color>\n{level}<line-height=135%>\n</line-height><align=left>{attack}\n<line-height=135%>{speed}\n</line-height>{stats}\n{bounty}";
        }
        
        tooltipText.text = active;
        // The items dictionary must hold both "Artifact1" and "Artifact2" keys, though their
        // values may be null. Activation comes last, so the tooltip appears fully built.
        UpdateArtifacts(dwarf.items["Artifact1"], dwarf.items["Artifact2"]);
        gameObject.SetActive(true);
    }

    /// <summary>
    /// A present artifact shows its icon at a white tint. An absent one gets Color.clear, which
    /// leaves the old sprite in place but makes it invisible.
    /// </summary>
    private void UpdateArtifacts(Item item1, Item item2)
    {
        if (item1 != null)
        {
            artifact1.GetComponent<Image>().color = Color.white;
            artifact1.GetComponent<Image>().sprite = item1.icon;
        }
        else
        {
            artifact1.GetComponent<Image>().color = Color.clear;
        }

        if (item2 != null)
        {
            artifact2.GetComponent<Image>().color = Color.white;
            artifact2.GetComponent<Image>().sprite = item2.icon;
        }
        else
        {
            artifact2.GetComponent<Image>().color = Color.clear;
        }
    }
}
