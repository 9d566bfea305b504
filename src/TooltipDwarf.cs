/*
 * Builds a rich-text tooltip for a dwarf and shows it on a child TMP text. Awake caches localized
 * labels, and Start looks up the scene's SelectedItem once and hides the tooltip. GenerateTooltip
 * then fills the text through UpdateTooltip before showing it. When a non-artifact item is held,
 * each stat line gets a coloured difference from DwarfHelpers.CompareItem, and the level line gets
 * any profession requirements. The layout has four variants, chosen by whether the dwarf has an
 * ultimate and whether it has any passives.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class TooltipDwarf : MonoBehaviour
{
	/// <summary>
	/// Label cache filled once in Awake; lookups in UpdateTooltip throw KeyNotFoundException for
	/// any key not added here.
	/// </summary>
	private Dictionary<string, string> _localizedStrings = new Dictionary<string, string>();
	private TMPro.TMP_Text tooltipText;
	/// <summary>
	/// Null when no object named SelectedItem exists at Start, in which case tooltips never show
	/// comparisons or requirements.
	/// </summary>
	private UIItem selectedItem;

	private void Awake()
	{
		tooltipText = GetComponentInChildren<TMPro.TMP_Text>();
		// Dictionary.Add throws on a duplicate key, so each label key may be added only once.
		_localizedStrings.Add("damage", LocalizationManager.Instance.GetLocalizedString("Battle Preparation", "damage"));
		_localizedStrings.Add("attack speed", LocalizationManager.Instance.GetLocalizedString("Battle Preparation", "attack speed"));
		_localizedStrings.Add("bounty", LocalizationManager.Instance.GetLocalizedString("Battle Preparation", "bounty"));
		_localizedStrings.Add("level", LocalizationManager.Instance.GetLocalizedString("Battle Preparation", "level"));
		_localizedStrings.Add("no ultimate", LocalizationManager.Instance.GetLocalizedString("Battle Preparation", "no ultimate"));
		_localizedStrings.Add("ultimate", LocalizationManager.Instance.GetLocalizedString("Battle Preparation", "ultimate"));
		_localizedStrings.Add("passive", LocalizationManager.Instance.GetLocalizedString("Battle Preparation", "passive"));
		_localizedStrings.Add("requires growth", LocalizationManager.Instance.GetLocalizedString("Battle Preparation", "requires growth"));
	}

	private void Start()
	{
		selectedItem = null;
		if (GameObject.Find("SelectedItem") != null)
		{
			selectedItem = GameObject.Find("SelectedItem").GetComponent<UIItem>();
		}
		// Hides the tooltip until GenerateTooltip activates it; Awake has already run by now, so
		// the labels are cached.
		gameObject.SetActive(false);
	}

	public void GenerateTooltip(Dwarf dwarf, bool isRecruit = false)
	{
		// Text is built before activation so the first visible frame shows current content.
		UpdateTooltip(dwarf, isRecruit);
		gameObject.SetActive(true);
	}

	/// <summary>
	/// Can be called again while the tooltip is shown to refresh it in place.
	/// </summary>
	public void UpdateTooltip(Dwarf dwarf, bool isRecruit = false)
	{
		string statsText = "";
		string requirementsText = "";
		int attackMin = 0;
		int attackMax = 0;
		int attackSpeed = 0;
		int dexterity = 0;
		Dictionary<string, int> comparison = null;
		// Artifacts are excluded, so hovering with an artifact held shows plain values with no
		// comparison or requirements.
		if (selectedItem != null && selectedItem.item != null && selectedItem.item.type != "Artifact")
		{
			comparison = DwarfHelpers.Instance.CompareItem(dwarf, selectedItem.item);
			requirementsText = ItemHelpers.Instance.GetProfessionRequirementsDisplay(selectedItem.item, dwarf);
			// An empty result means nothing is missing; otherwise the text is shown in red after
			// the level line.
			if (requirementsText != "")
			{
				requirementsText = "\n<color=red>" + _localizedStrings["requires growth"] + ": " + requirementsText + "</color>";
			}
		}

		if (DwarfHelpers.Instance.GetTotalStats(dwarf, true, false).Count > 0)
		{
			// Attack stats are gathered into locals rather than listed; every other positive stat
			// becomes one line, and zero or negative stats are skipped.
			foreach (KeyValuePair<string, int> stat in DwarfHelpers.Instance.GetTotalStats(dwarf, true, isRecruit))
			{
				if (stat.Value > 0)
				{
					if (!stat.Key.ToString().Contains("Attack"))
					{
						statsText += LocalizationManager.Instance.GetLocalizedString("Classes and Stats", stat.Key.ToString());
						if (comparison != null)
						{
							// Assumes CompareItem returns a key for every listed stat, since a
							// missing key throws. Example: value 12 and difference 3 give the
							// name, 12 at indent 140 and a green +3 at indent 220; a difference of
							// 0 adds nothing.
							int difference = comparison[stat.Key];
							string differenceText = "";
							if (difference > 0)
							{
								differenceText = "<color=green>+" + difference + "</color>";
							}
							else if (difference < 0)
							{
								differenceText = "<color=red>" + difference + "</color>";
							}
							statsText = string.Concat(new string[]
							{
								statsText,
								":<indent=140>",
								stat.Value.ToString(),
								"<indent=220>",
								differenceText,
								"</indent></indent>\n"
							});
						}
						else
						{
							statsText = statsText + ":<indent=140>" + stat.Value + "</indent>\n";
						}
						// Dexterity is still listed but is also kept so it can be folded into
						// attack speed below.
						if (stat.Key.ToString().Contains("Dexterity"))
						{
							dexterity = stat.Value;
						}
					}
					else if (stat.Key.ToString().Contains("AttackMin"))
					{
						attackMin = stat.Value;
					}
					else if (stat.Key.ToString().Contains("AttackMax"))
					{
						attackMax = stat.Value;
					}
					else if (stat.Key.ToString().Contains("AttackSpeed"))
					{
						attackSpeed = stat.Value;
					}
				}
			}
		}
		string tooltipContent = "";
		// Dexterity adds to attack speed, which is shown divided by 100: speed 80 plus dexterity
		// 20 gives 1.00.
		attackSpeed += dexterity;
		string ultimateName = LocalizationManager.Instance.GetLocalizedString("Ultimates and Passives", dwarf.getUltimate());
		string damageDifference = "";
		string attackSpeedDifference = "";
		if (comparison != null)
		{
			// A zero difference counts as a gain here, so an unchanged minimum shows a green +0,
			// unlike the stat lines.
			if (comparison["AttackMin"] >= 0)
			{
				damageDifference = "<color=green>+" + comparison["AttackMin"] + " - </color>";
			}
			else if (comparison["AttackMin"] < 0)
			{
				damageDifference = "<color=red>" + comparison["AttackMin"] + " - </color>";
			}
			if (comparison["AttackMax"] >= 0)
			{
				damageDifference = damageDifference + "<color=green>+" + comparison["AttackMax"] + "</color>";
			}
			else if (comparison["AttackMax"] < 0)
			{
				damageDifference = damageDifference + "<color=red>" + comparison["AttackMax"] + "</color>";
			}
			// The attackSpeed terms cancel, so this is the item's AttackSpeed difference plus its
			// Dexterity difference over 100: differences 10 and 5 give +0.15.
			float speedDifference = (attackSpeed + comparison["AttackSpeed"] + comparison["Dexterity"] - attackSpeed) / 100f;
			if (speedDifference > 0f)
			{
				attackSpeedDifference = "<color=green>+" + speedDifference.ToString("0.00") + "</color>";
			}
			else if (speedDifference < 0f)
			{
				attackSpeedDifference = "<color=red>" + speedDifference.ToString("0.00") + "</color>";
			}
		}
		string damageLine = _localizedStrings["damage"] + ":<indent=140>" + attackMin + " - " + attackMax + "<indent=220>" + damageDifference + "</indent></indent>";
		string attackSpeedLine = _localizedStrings["attack speed"] + ":<indent=140>" + (attackSpeed / 100f).ToString("0.00") + "<indent=220>" + attackSpeedDifference + "</indent></indent>";
		string levelLine = _localizedStrings["level"] + ": " + dwarf.level.ToString();
		if (requirementsText != "")
		{
			levelLine += requirementsText;
		}
		string professionName = LocalizationManager.Instance.GetLocalizedString("Classes and Stats", dwarf.GetProfession());
		Dictionary<string, int> passives = DwarfHelpers.Instance.GetPassives(dwarf);
		string passivesText = "";
		if (passives.Count > 0)
		{
			foreach (KeyValuePair<string, int> passive in passives)
			{
				if (passivesText != "")
				{
					passivesText += ", ";
				}
				passivesText += LocalizationManager.Instance.GetLocalizedString("Ultimates and Passives", passive.Key);
			}
			passivesText = "<color=#00ffffff>" + _localizedStrings["passive"] + ": " + passivesText + "</color>";
		}
		// The four templates differ only in whether the ultimate line and the passives line
		// appear; an ultimate of "None" drops its line, and empty passives drop theirs.
		if (dwarf.getUltimate() != "None" && passivesText != "")
		{
			// The number in brackets is the dwarf's maximum mana.
			string ultimateLine = "<color=#ff00ffff>" + _localizedStrings["ultimate"] + ": " + ultimateName + " (" + dwarf.getMaxMana().ToString() + ")</color>";
			tooltipContent = string.Format("<color=#add8e6ff><line-height=75%><size=125%><b>{0}</b></size>\n</line-height><size=80%>{1} - {2}</size></color>\n{3}<line-height=135%>\n{4}\n{5}\n</line-height><align=left>{6}\n<line-height=135%>{7}\n</line-height>{8}", new object[]
			{
				dwarf.name,
				professionName,
				this.GetMainAttributeDisplay(dwarf),
				levelLine,
				ultimateLine,
				passivesText,
				damageLine,
				attackSpeedLine,
				statsText
			});
		}
		else if (dwarf.getUltimate() != "None")
		{
			string ultimateLine = "<color=#ff00ffff>" + _localizedStrings["ultimate"] + ": " + ultimateName + " (" + dwarf.getMaxMana().ToString() + ")</color>";
			tooltipContent = string.Format("<color=#add8e6ff><line-height=75%><size=125%><b>{0}</b></size>\n</line-height><size=80%>{1} - {2}</size></color>\n{3}<line-height=135%>\n{4}\n</line-height><align=left>{5}\n<line-height=135%>{6}\n</line-height>{7}", new object[]
			{
				dwarf.name,
				professionName,
				this.GetMainAttributeDisplay(dwarf),
				levelLine,
				ultimateLine,
				damageLine,
				attackSpeedLine,
				statsText
			});
		}
		else if (passivesText != "")
		{
			tooltipContent = string.Format("<color=#add8e6ff><line-height=75%><size=125%><b>{0}</b></size>\n</line-height><size=80%>{1} - {2}</size></color>\n{3}<line-height=135%>\n{4}\n</line-height><align=left>{5}\n<line-height=135%>{6}\n</line-height>{7}", new object[]
			{
				dwarf.name,
				professionName,
				this.GetMainAttributeDisplay(dwarf),
				levelLine,
				passivesText,
				damageLine,
				attackSpeedLine,
				statsText
			});
		}
		else
		{
			tooltipContent = string.Format("<color=#add8e6ff><line-height=75%><size=125%><b>{0}</b></size>\n</line-height><size=80%>{1} - {2}</size></color>\n{3}<line-height=135%>\n</line-height><align=left>{4}\n<line-height=135%>{5}\n</line-height>{6}", new object[]
			{
				dwarf.name,
				professionName,
				this.GetMainAttributeDisplay(dwarf),
				levelLine,
				damageLine,
				attackSpeedLine,
				statsText
			});
		}
		tooltipText.text = tooltipContent;
	}

	private string GetMainAttributeDisplay(Dwarf dwarf)
	{
		string result = "";
		string attributeName = "";
		int count = 0;
		foreach (string attribute in dwarf.GetMainAttributes())
		{
			if (count > 0)
			{
				result += ", ";
			}
			// Each attribute is mapped to its short key before localization, and a name missing
			// from AttributesToShort throws. Two attributes yield "A, B", with the separator only
			// between entries.
			attributeName = DwarfDatabase.AttributesToShort[attribute];
			attributeName = LocalizationManager.Instance.GetLocalizedString("Classes and Stats", attributeName);
			result += attributeName;
			count++;
		}
		return result;
	}

	private void Update()
	{
	}
}
