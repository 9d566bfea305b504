/*
 * Tooltip for the map's hall entries. Awake fetches each description and locked text once from the
 * "Battle Preparation" localization table and caches them by key, and Start hides the object. Each
 * ShowTooltip method writes one cached string into the child text and activates the object. The
 * skills, formation, forge and storage versions use the locked text when their flag in
 * mapFunctions.unlockedHalls is false. Entrance, inventory and menu have no locked text.
 */
using UnityEngine;
using System.Collections.Generic;
using TMPro;

public class TooltipMapInfo : MonoBehaviour
{
    public MapFunctions mapFunctions;
    TMP_Text tooltipText;
    /// <summary>
    /// The dictionary is created at the field so Awake can add to it. Add throws on a duplicate
    /// key, so each key appears once.
    /// </summary>
    private Dictionary<string, string> _localizedStrings = new Dictionary<string, string>();

    void Awake()
    {
        tooltipText = GetComponentInChildren<TMP_Text>();
        // Strings are fetched only here, so text reflects the language active when Awake ran.
        _localizedStrings.Add("entrance description", LocalizationManager.Instance.GetLocalizedString("Battle Preparation", "entrance description"));
        _localizedStrings.Add("inventory description", LocalizationManager.Instance.GetLocalizedString("Battle Preparation", "inventory description"));
        _localizedStrings.Add("menu description", LocalizationManager.Instance.GetLocalizedString("Battle Preparation", "menu description"));
        _localizedStrings.Add("skills description", LocalizationManager.Instance.GetLocalizedString("Battle Preparation", "skills description"));
        _localizedStrings.Add("skills locked", LocalizationManager.Instance.GetLocalizedString("Battle Preparation", "skills locked"));
        _localizedStrings.Add("formation description", LocalizationManager.Instance.GetLocalizedString("Battle Preparation", "formation description"));
        _localizedStrings.Add("formation locked", LocalizationManager.Instance.GetLocalizedString("Battle Preparation", "formation locked"));
        _localizedStrings.Add("forge description", LocalizationManager.Instance.GetLocalizedString("Battle Preparation", "forge description"));
        _localizedStrings.Add("forge locked", LocalizationManager.Instance.GetLocalizedString("Battle Preparation", "forge locked"));
        _localizedStrings.Add("storage description", LocalizationManager.Instance.GetLocalizedString("Battle Preparation", "storage description"));
        _localizedStrings.Add("storage locked", LocalizationManager.Instance.GetLocalizedString("Battle Preparation", "storage locked"));
    }

    void Start()
    {
        // Start runs after Awake before the first frame, so a Show call made before then is hidden
        // again here.
        gameObject.SetActive(false);
    }

    public void ShowTooltipEntrance()
    {
        tooltipText.text = _localizedStrings["entrance description"];
        gameObject.SetActive(true);
    }
    public void ShowTooltipInventory()
    {
        tooltipText.text = _localizedStrings["inventory description"];
        gameObject.SetActive(true);
    }
    public void ShowTooltipMenu()
    {
        tooltipText.text = _localizedStrings["menu description"];
        gameObject.SetActive(true);
    }
    public void ShowTooltipSkills()
    {
        // The indexer throws KeyNotFoundException if unlockedHalls has no "skills" entry; the same
        // holds for the other hall keys below.
        if (mapFunctions.unlockedHalls["skills"])
        {
            tooltipText.text = _localizedStrings["skills description"];
        }
        else
        {
            tooltipText.text = _localizedStrings["skills locked"];
        }
        // The tooltip is shown whether the hall is locked or not; only the text differs.
        gameObject.SetActive(true);
    }
    public void ShowTooltipFormation()
    {
        if (mapFunctions.unlockedHalls["formation"])
        {
            tooltipText.text = _localizedStrings["formation description"];
        }
        else
        {
            tooltipText.text = _localizedStrings["formation locked"];
        }
        gameObject.SetActive(true);
    }
    public void ShowTooltipForge()
    {
        if (mapFunctions.unlockedHalls["forge"])
        {
            tooltipText.text = _localizedStrings["forge description"];
        }
        else
        {
            tooltipText.text = _localizedStrings["forge locked"];
        }
        gameObject.SetActive(true);
    }
    public void ShowTooltipStorage()
    {
        if (mapFunctions.unlockedHalls["storage"])
        {
            tooltipText.text = _localizedStrings["storage description"];
        }
        else
        {
            tooltipText.text = _localizedStrings["storage locked"];
        }
        gameObject.SetActive(true);
    }
}
