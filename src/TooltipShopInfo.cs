/*
 * Fills a tooltip panel with localized text about the shop upgrade, the retreat item or the
 * advanced shop, then shows it. Six captions are looked up once in Awake and cached by key. The
 * panel hides itself in Start, so each Show method rewrites the child TMP_Text and reactivates the
 * object.
 */
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;



public class TooltipShopInfo : MonoBehaviour
{
    TMP_Text tooltipText;
    private Dictionary<string, string> _localizedStrings = new Dictionary<string, string>();

    private void Awake()
    {
        tooltipText = GetComponentInChildren<TMP_Text>();

        // These keys must match the ones the Show methods read, because indexing a missing key
        // throws KeyNotFoundException.
        _localizedStrings.Add("upgrade info", LocalizationManager.Instance.GetLocalizedString("Battle Preparation", "upgrade info"));
        _localizedStrings.Add("retreat info", LocalizationManager.Instance.GetLocalizedString("Battle Preparation", "retreat info"));
        _localizedStrings.Add("advanced shop info", LocalizationManager.Instance.GetLocalizedString("Battle Preparation", "advanced shop info"));


        _localizedStrings.Add("upgrade item", LocalizationManager.Instance.GetLocalizedString("Battle Preparation", "upgrade item"));
        _localizedStrings.Add("retreat item", LocalizationManager.Instance.GetLocalizedString("Battle Preparation", "retreat item"));
        _localizedStrings.Add("unlocks", LocalizationManager.Instance.GetLocalizedString("Battle Preparation", "unlocks"));
    }

    private void Start()
    {
        this.gameObject.SetActive(false);
    }

    public void ShowUpgradeInfo()
    {
        tooltipText.text = "<align=center><size=125%>" + _localizedStrings["upgrade item"] + "</size>\n\n";
        tooltipText.text += "<align=left>" + _localizedStrings["upgrade info"];

        List<string> itemsCurrent = ItemHelpers.Instance.GetAvailableItemList((int)MainManager.Instance.shopTier);
        // Except drops items already available at the current tier and also removes duplicates.
        // For example, current [A, B] and next [A, B, C] leave [C]. An empty result omits the
        // unlocks section.
        List<string> itemsNext = ItemHelpers.Instance.GetAvailableItemList((int)MainManager.Instance.shopTier + 1).Except(itemsCurrent).ToList();

        if (itemsNext.Count > 0)
        {
            tooltipText.text += "\n\n" + _localizedStrings["unlocks"] + ":\n<color=green><indent=20>";
            foreach (string itemTitle in itemsNext)
            {
                tooltipText.text += LocalizationManager.Instance.GetLocalizedString("Items", itemTitle);
                tooltipText.text += "\n";
            }
            tooltipText.text += "</color>";
        }

        this.gameObject.SetActive(true);
    }

    public void ShowRetreatInfo()
    {
        tooltipText.text = "<align=center><size=125%>" + _localizedStrings["retreat item"] + "</size>\n\n";
        tooltipText.text += "<align=left>" + _localizedStrings["retreat info"];
        this.gameObject.SetActive(true);
    }

    public void ShowAdvancedShopInfo()
    {
        tooltipText.text = _localizedStrings["advanced shop info"];
        this.gameObject.SetActive(true);
    }
}
