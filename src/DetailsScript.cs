/*
 * Drives a dwarf details panel. UpdateDetails stores the dwarf to show, fills its name, body and
 * equipment slots, then renders the paged stats text and the ultimate description. The stats text
 * is one of four pages, cycled by InfoPrev and InfoNext, and built as TextMeshPro rich text from
 * localized labels cached in Start and values from DwarfHelpers. Rows on the first two pages are
 * wrapped in link tags; LateUpdate hit-tests the mouse against those links, highlights the hovered
 * row by editing the text, and opens a stat tooltip keyed by the link ID. Renaming runs through
 * OpenNewNameWindow and ReadStringNameInput, then NewNameOK or NewNameCancel, which toggle
 * MainManager's typing flag.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using DG.Tweening;

public class DetailsScript : MonoBehaviour
{
	/// <summary>
	/// Character panel that is told when details are shown (UpdateDetails) and when they close
	/// (OnDisable).
	/// </summary>
	private UIInventoryDwarf _uIInventoryDwarf;
	/// <summary>
	/// English keys for the four stat pages, in page order. They also key the localized titles
	/// cached in Start, so their order must match the page branches in UpdateInfo.
	/// </summary>
	private List<string> _statTitle = new List<string>() { "Main Stats", "Secondary Stats", "Battle Stats", "Passives" };
	/// <summary>
	/// _infoSite is the current page index, kept between 0 and _infoSiteMax - 1 by InfoPrev and
	/// InfoNext.
	/// </summary>
	private int _infoSite;
	private int _infoSiteMax;

	public TMP_Text dwarfNameTMP;
	public TMP_Text statTitleTMP;
	public TMP_Text statTextTMP;
	public TMP_Text ultimateTextTMP;

	public DetailsDwarfBase detailsDwarfBase;
	public DetailsSingleItem detailsMainHand;
	public DetailsSingleItem detailsHelmet;
	public DetailsSingleItem detailsShoulders;
	public DetailsSingleItem detailsOffHand;
	public DetailsSingleItem detailsArtifact1;
	public DetailsSingleItem detailsArtifact2;

	/// <summary>
	/// Dwarf last passed to UpdateDetails. The renderers, rename, navigation and hover code all
	/// read it, so UpdateDetails must have run first.
	/// </summary>
	private Dwarf _dwarf;
	/// <summary>
	/// Pending name accepted by ReadStringNameInput; empty means no valid name has been stored
	/// since the last OK or Cancel.
	/// </summary>
	private string _dwarfNameNew = "";

	/// <summary>
	/// Localized strings cached once in Start, keyed by their English text. UpdateInfo and
	/// UpdateUltimateText index this dictionary directly, so every key they use must be added in
	/// Start.
	/// </summary>
	private Dictionary<string, string> _localizedStrings = new Dictionary<string, string>();

	public TooltipInfo tooltipInfo;
	private Canvas _canvas;
	private Camera _camera;
	/// <summary>
	/// Index into statTextTMP's link info of the row currently highlighted, or -1 when none is.
	/// </summary>
	private int _currentLink = -1;

	void Awake()
	{
		_infoSiteMax = _statTitle.Count;
		_infoSite = 0;

		// TMP_TextUtilities expects a null camera for a Screen Space Overlay canvas and the
		// canvas's world camera otherwise. The camera chosen here is reused for every hit test in
		// LateUpdate.
		_canvas = GetComponentInParent<Canvas>();
		if (_canvas.renderMode == RenderMode.ScreenSpaceOverlay)
			_camera = null;
		else
			_camera = _canvas.worldCamera;
	}

	void Start()
	{
		// The first four entries are the page titles; the rest are row labels and fallback texts.
		_localizedStrings.Add(_statTitle[0], LocalizationManager.Instance.GetLocalizedString("Battle Preparation", _statTitle[0]));
		_localizedStrings.Add(_statTitle[1], LocalizationManager.Instance.GetLocalizedString("Battle Preparation", _statTitle[1]));
		_localizedStrings.Add(_statTitle[2], LocalizationManager.Instance.GetLocalizedString("Battle Preparation", _statTitle[2]));
		_localizedStrings.Add(_statTitle[3], LocalizationManager.Instance.GetLocalizedString("Battle Preparation", _statTitle[3]));
		_localizedStrings.Add("no passives", LocalizationManager.Instance.GetLocalizedString("Battle Preparation", "no passives"));
		_localizedStrings.Add("no ultimate description", LocalizationManager.Instance.GetLocalizedString("Battle Preparation", "no ultimate description"));
		_localizedStrings.Add("level", LocalizationManager.Instance.GetLocalizedString("Battle Preparation", "level"));
		_localizedStrings.Add("exp", LocalizationManager.Instance.GetLocalizedString("Battle Preparation", "exp"));
		_localizedStrings.Add("health", LocalizationManager.Instance.GetLocalizedString("Battle Preparation", "health"));
		_localizedStrings.Add("base attack", LocalizationManager.Instance.GetLocalizedString("Battle Preparation", "base attack"));
		_localizedStrings.Add("base heal", LocalizationManager.Instance.GetLocalizedString("Battle Preparation", "base heal"));
		_localizedStrings.Add("magic attack", LocalizationManager.Instance.GetLocalizedString("Battle Preparation", "magic attack"));

		// Found by GameObject name. It must be assigned before the SetActive(false) below, because
		// that call runs OnDisable, which uses it.
		_uIInventoryDwarf = GameObject.Find("CharacterPanel").GetComponent<UIInventoryDwarf>();

		gameObject.SetActive(false);
	}

	void Update()
	{

	}

	public void UpdateDetails(Dwarf dwarf)
	{
		_dwarf = dwarf;

		dwarfNameTMP.text = dwarf.name;
		detailsDwarfBase.UpdateDwarf(dwarf);
		detailsMainHand.UpdateItem(dwarf.items["WeaponMainhand"]);
		// When no main-hand weapon is equipped, the main-hand slot is reused to show the shield.
		if (dwarf.items["WeaponMainhand"] == null)
			detailsMainHand.UpdateItem(dwarf.items["Shield"]);
		detailsHelmet.UpdateItem(dwarf.items["Helmet"]);
		detailsShoulders.UpdateItem(dwarf.items["Shoulders"]);
		detailsOffHand.UpdateItem(dwarf.items["WeaponOffhand"]);
		detailsArtifact1.UpdateItem(dwarf.items["Artifact1"]);
		detailsArtifact2.UpdateItem(dwarf.items["Artifact2"]);

		// Both renderers read _dwarf, so it must be assigned above before they run.
		UpdateInfo();
		UpdateUltimateText();

		_uIInventoryDwarf.SignalDetailsClicked();
	}

	public bool IsActiveDwarf(Dwarf dwarf)
	{
		return _dwarf == dwarf;
	}

	private void UpdateUltimateText()
    {
		// getUltimate returns the literal "None" when there is no ultimate; that case shows the
		// cached fallback text and skips formatting.
		string ultimateName = _dwarf.getUltimate();

		if (ultimateName == "None")
		{
			ultimateTextTMP.text = _localizedStrings["no ultimate description"];
			return;
		}

		string ultimateLocToken = LocalizationManager.Instance.GetLocalizedString("Ultimates and Passives", ultimateName);
		string ultimateDescription = LocalizationManager.Instance.GetLocalizedString("Ultimates and Passives", ultimateName + " description");
		// Header line holds the localized ultimate name with the dwarf's max mana in parentheses,
		// for example "Name (50):".
		string output = "<color=orange>" + ultimateLocToken + " (" + _dwarf.getMaxMana() + ")</color>:\n";

		// The localized description is a format string whose {0} to {2} placeholders are filled
		// from the scaling numbers. With numbers [30, 2], string.Format(description, 30, 2) puts
		// 30 into {0} and 2 into {1}. Zero numbers, or more than three, fall to default and show
		// the description unformatted.
		List<int> numbers = DwarfHelpers.Instance.GetUltimateScalingNumbers(_dwarf);
		switch (numbers.Count)
		{
			case 1:
				output += string.Format(ultimateDescription, numbers[0]);
				break;
			case 2:
				output += string.Format(ultimateDescription, numbers[0], numbers[1]);
				break;
			case 3:
				output += string.Format(ultimateDescription, numbers[0], numbers[1], numbers[2]);
				break;
			default:
				output += ultimateDescription;
				break;
		}

		ultimateTextTMP.text = output;
	}

	public void ReadStringNameInput(string newName)
	{
		Debug.Log("New dwarf name length: " + newName.Length);
		// A name is stored only when its length is in range; an out-of-range entry leaves the
		// previously accepted value in place. For the language setting checked here the range is 1
		// to 9 characters, otherwise 3 to 18.
		if (LocalizationManager.Instance.currentLanguageSetting == "zh-Hans")
		{
			//max length 9, min length 1
			if (newName.Length >= 1 && newName.Length <= 9)
			{
				_dwarfNameNew = newName;
			}
		}
		else
		{
			//max length 18, min length 3
			if (newName.Length >= 3 && newName.Length <= 18)
			{
				_dwarfNameNew = newName;
			}
		}
		
	}

	public void NewNameOK()
	{
		MainManager.Instance.userIsTyping = false;
		// With nothing pending the dwarf keeps its name. Both OK and Cancel clear the userIsTyping
		// flag that OpenNewNameWindow set.
		if (_dwarfNameNew != "")
		{
			_dwarf.name = _dwarfNameNew;
			dwarfNameTMP.text = _dwarfNameNew;
			_dwarfNameNew = "";
		}
	}

	public void NewNameCancel()
	{
		MainManager.Instance.userIsTyping = false;
		_dwarfNameNew = "";
	}

	public void OpenNewNameWindow()
	{
		MainManager.Instance.userIsTyping = true;

	}

	/// <summary>
	/// Steps back one page, wrapping from the first to the last: with four pages, 0 becomes 3.
	/// </summary>
	public void InfoPrev()
	{
		_infoSite--;
		if (_infoSite < 0)
			_infoSite = _infoSiteMax - 1;
		
		UpdateInfo();
	}

	/// <summary>
	/// Steps forward one page, wrapping 3 back to 0.
	/// </summary>
	public void InfoNext()
	{
		_infoSite++;
		if (_infoSite > _infoSiteMax - 1)
			_infoSite = 0;
		
		UpdateInfo();
	}

	/// <summary>
	/// Searches board positions downward from the current dwarf's, wrapping from 0 to 9, and shows
	/// the first occupied one. Ten steps cover every position, the start included, so a lone dwarf
	/// finds itself again. From position 2, with dwarfs only at 2 and 7, it checks 1, 0, 9, 8, 7
	/// and shows the dwarf at 7.
	/// </summary>
	public void NextDwarf()
	{
		Dwarf newDwarf = null;
		int newPosition = _dwarf.position;

		for (int i = 0; i < 10; i++)
		{
			newPosition--;
			if (newPosition < 0)
				newPosition = 9;
			
			newDwarf = MainManager.Instance.playerDwarfs.Find(d => d.position == newPosition);
			if (newDwarf != null)
				break;
		}

		if (newDwarf != null)
			UpdateDetails(newDwarf);
	}

	/// <summary>
	/// Mirror of NextDwarf that searches upward and wraps from 9 to 0. From position 7, with dwarfs
	/// at 2 and 7, it checks 8, 9, 0, 1, 2.
	/// </summary>
	public void PrevDwarf()
	{
		Dwarf newDwarf = null;
		int newPosition = _dwarf.position;

		for (int i = 0; i < 10; i++)
		{
			newPosition++;
			if (newPosition > 9)
				newPosition = 0;
			
			newDwarf = MainManager.Instance.playerDwarfs.Find(d => d.position == newPosition);
			if (newDwarf != null)
				break;
		}

		if (newDwarf != null)
			UpdateDetails(newDwarf);
	}

	private void UpdateInfo()
	{
		statTitleTMP.text = _localizedStrings[_statTitle[_infoSite]];

		string output = "";

		// Rows use the layout label:<indent><color>value</link></color></indent>, and their link
		// IDs are the stat keys LateUpdate passes to the tooltip. The highlight replacement in
		// LateUpdate matches this exact tag sequence, so the two must change together.
		if (_infoSite == 0)
		{
			output = "<link=\"level\">" + _localizedStrings["level"] + ":<indent=150><color=#5d95ffff>" + _dwarf.level + "</link></color></indent>\n";
			output += "<link=\"exp\">" + _localizedStrings["exp"] + ":<indent=150><color=#5d95ffff>" + _dwarf.exp + "/" + _dwarf.GetExpForNextLevel() + "</link></color></indent>\n";
			output += "<link=\"health\">" + _localizedStrings["health"] + ":<indent=150><color=#5d95ffff>" + DwarfHelpers.Instance.GetMaxHP(_dwarf) + "</link></color></indent>\n";

			// Two entries show as a min - max range. A single entry shows as base heal for a
			// Priest and as magic attack for anyone else.
			List<int> baseAttack = DwarfHelpers.Instance.GetBaseAttack(_dwarf);
			if (baseAttack.Count > 1)
				output += "<link=\"base attack\">" + _localizedStrings["base attack"] + ":<indent=150><color=#5d95ffff>" + baseAttack[0] + " - " + baseAttack[1] + "</link></color></indent>\n";
			else if (_dwarf.GetProfession() == "Priest")
				output += "<link=\"base heal\">" + _localizedStrings["base heal"] + ":<indent=150><color=#5d95ffff>" + baseAttack[0] + "</link></color></indent>\n";
			else
				output += "<link=\"magic attack\">" + _localizedStrings["magic attack"] + ":<indent=150><color=#5d95ffff>" + baseAttack[0] + "</link></color></indent>\n";

			Dictionary<string, int> mainStats = DwarfHelpers.Instance.GetTotalStats(_dwarf);
			foreach (KeyValuePair<string, int> stat in mainStats)
			{
				// Keys containing "Attack" are skipped because attack is already shown above.
				if (!stat.Key.Contains("Attack"))
					output += "<link=\"" + stat.Key + "\">" + LocalizationManager.Instance.GetLocalizedString("Classes and Stats", stat.Key) + ":<indent=150><color=#5d95ffff>" + stat.Value + "</link></color></indent>\n";
			}
		}

		// Secondary values are integers on a fixed scale. Mana Regen is divided by 10 and Attack
		// Speed by 100, so 25 shows as 2.50 and 125 as 1.25. Life Regen is shown as is, and every
		// other stat gets a percent sign.
		if (_infoSite == 1)
		{
			Dictionary<string, int> stats = DwarfHelpers.Instance.GetSecondaryStatsDisplay(_dwarf);
			foreach (KeyValuePair<string, int> stat in stats)
			{
				output += "<link=\"" + stat.Key + "\">";
				if (stat.Key == "Life Regen")
					output += LocalizationManager.Instance.GetLocalizedString("Classes and Stats", stat.Key) + ":<indent=150><color=#5d95ffff>" + stat.Value + "</link></color></indent>\n";
				else if (stat.Key == "Mana Regen")
					output += LocalizationManager.Instance.GetLocalizedString("Classes and Stats", stat.Key) + ":<indent=150><color=#5d95ffff>" + (stat.Value / 10f).ToString("0.00") + "</link></color></indent>\n";
				else if (stat.Key == "Attack Speed")
					output += LocalizationManager.Instance.GetLocalizedString("Classes and Stats", stat.Key) + ":<indent=150><color=#5d95ffff>" + (stat.Value / 100f).ToString("0.00") + "</link></color></indent>\n";
				else
					output += LocalizationManager.Instance.GetLocalizedString("Classes and Stats", stat.Key) + ":<indent=150><color=#5d95ffff>" + stat.Value + "%</link></color></indent>\n";
			}
		}

		// Battle stats carry no link tags, so they get no hover highlight or tooltip.
		if (_infoSite == 2)
		{
			foreach (KeyValuePair<string, int> stat in _dwarf.statsBattle)
				output += LocalizationManager.Instance.GetLocalizedString("Classes and Stats", stat.Key) + ":<indent=150><color=#5d95ffff>" + stat.Value + "</color></indent>\n";
		}

		// Each passive is formatted like the ultimate, with up to three scaling numbers filled
		// into its description. With no passives the page shows only the cached fallback text.
		if (_infoSite == 3)
		{
			Dictionary<string, int> passives = DwarfHelpers.Instance.GetPassives(_dwarf);
			if (passives.Count > 0)
			{
				
				foreach (KeyValuePair<string, int> passive in passives)
				{
					string passiveLocToken = LocalizationManager.Instance.GetLocalizedString("Ultimates and Passives", passive.Key);
					string passiveDescription = LocalizationManager.Instance.GetLocalizedString("Ultimates and Passives", passive.Key + " description");
					output += "<color=orange>" + passiveLocToken + "</color>: ";

					List<int> numbers = DwarfHelpers.Instance.GetPassiveScalingNumbers(_dwarf, passive.Key);
					switch (numbers.Count)
					{
						case 1:
							output += string.Format(passiveDescription, numbers[0]);
							break;
						case 2:
							output += string.Format(passiveDescription, numbers[0], numbers[1]);
							break;
						case 3:
							output += string.Format(passiveDescription, numbers[0], numbers[1], numbers[2]);
							break;
						default:
							output += passiveDescription;
							break;
					}

					output += "\n";
				}
			} else
            {
				output = _localizedStrings["no passives"];
			}
		}

		statTextTMP.text = output;
	}

	/// <summary>
	/// Runs whenever the panel is hidden, including the deactivation at the end of Start. It
	/// advances tutorial step 9 to 10 and tells the character panel that details closed.
	/// </summary>
	public void OnDisable()
	{
		if (MainManager.Instance.tutorialNumber == 9)
			MainManager.Instance.tutorialNumber++;
		
		_uIInventoryDwarf.SignalDetailsClosed();
	}

	void LateUpdate()
	{
		// Hit-tests the mouse against the stat text. The result is -1 when no link is under the
		// pointer, including when the pointer is outside the text's rect.
		int linkIndex = TMP_TextUtilities.IsIntersectingRectTransform(statTextTMP.rectTransform, Input.mousePosition, _camera)
						   ? TMP_TextUtilities.FindIntersectingLink(statTextTMP, Input.mousePosition, _camera)
						   : -1;

		// On leaving a highlighted link, every mark tag is stripped from the text and the tooltip
		// is hidden.
		if (_currentLink != -1 && _currentLink != linkIndex)
        {
			statTextTMP.text = statTextTMP.text.Replace("<mark=#aaaaaa70>", "");
			statTextTMP.text = statTextTMP.text.Replace("</mark>", "");
			tooltipInfo.gameObject.SetActive(false);
			_currentLink = -1;
		}

		// On entering a new link, its visible text is "label:value", so splitting on the colon
		// gives the parts needed to rebuild the exact tag sequence UpdateInfo wrote. A mark tag
		// opens before the link tag and closes after the row's closing indent, and the tooltip
		// opens for the link ID.
		if (linkIndex != -1 && linkIndex != _currentLink)
		{
			TMP_LinkInfo linkInfo = statTextTMP.textInfo.linkInfo[linkIndex];
			string[] linkText = linkInfo.GetLinkText().Split(":");
			string statKeyName = linkInfo.GetLinkID();
			
			statTextTMP.text = statTextTMP.text.Replace("<link=\"" + statKeyName + "\">" + linkText[0], "<mark=#aaaaaa70><link=\"" + statKeyName + "\">" + linkText[0]);
			statTextTMP.text = statTextTMP.text.Replace("<link=\"" + statKeyName + "\">" + linkText[0] + ":<indent=150><color=#5d95ffff>" + linkText[1] + "</link></color></indent>", "<link=\"" + statKeyName + "\">" + linkText[0] + ":<indent=150><color=#5d95ffff>" + linkText[1] + "</link></color></indent></mark>");
			tooltipInfo.GenerateStatInfoTooltip(statKeyName);
			
			_currentLink = linkIndex;
		}
	}
}
