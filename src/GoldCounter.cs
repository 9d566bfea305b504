/*
 * Shows the player's gold, inventory fill, dwarf count and battles won on the battle preparation
 * screen. Each label is built from a localized caption plus values read from MainManager. The
 * labels refresh once on Start and again whenever another scene unloads. Other shop scripts also
 * call UpdateUI directly after they spend gold.
 */
using UnityEngine;
using TMPro;
using UnityEngine.SceneManagement;



public class GoldCounter : MonoBehaviour
{
    // UI text in battle preparation phase
    public TMP_Text goldText;
    public TMP_Text inventoryText;
    public TMP_Text dwarfText;
    public TMP_Text battlesText;
    public GameObject AdvancedShopButton;

    public GameObject SceneOverlay;


    void Start()
    {
        SceneManager.sceneUnloaded += OnSceneUnloaded;
        UpdateUI();
    }

    void OnDestroy()
    {
        SceneManager.sceneUnloaded -= OnSceneUnloaded;
    }

    void OnSceneUnloaded(Scene current)
    {
        // If the unloaded scene has the same build index as the active scene, the handler
        // unsubscribes itself and skips the refresh. Any other unloaded scene triggers UpdateUI.
        if (SceneManager.GetActiveScene().buildIndex == current.buildIndex)
        {
            SceneManager.sceneUnloaded -= OnSceneUnloaded;
            return;
        }
        
        UpdateUI();
    }


    public void UpdateUI()
    {
        goldText.text = LocalizationManager.Instance.GetLocalizedString("Battle Preparation", "gold") + ": <color=yellow>" + MainManager.Instance.gold.ToString() + "</color>";
        // The count turns red at 22 or more, the cap printed in the label. For example, 22 items
        // reads "22/22" in red and 21 reads in light blue.
        if (MainManager.Instance.playerItems.Count >= 22) inventoryText.text = LocalizationManager.Instance.GetLocalizedString("Battle Preparation", "inventory") + ": <color=red>" + MainManager.Instance.playerItems.Count.ToString() + "</color>/22";
        else inventoryText.text = LocalizationManager.Instance.GetLocalizedString("Battle Preparation", "inventory") + ": <color=#40c4ffff>" + MainManager.Instance.playerItems.Count.ToString() + "</color>/22";

        // Exactly 10 dwarves is drawn without a color tag, while every other count is light blue.
        if (MainManager.Instance.playerDwarfs.Count == 10) dwarfText.text = LocalizationManager.Instance.GetLocalizedString("Battle Preparation", "dwarves") + ": " + MainManager.Instance.playerDwarfs.Count.ToString() + "/10";
        else dwarfText.text = LocalizationManager.Instance.GetLocalizedString("Battle Preparation", "dwarves") + ": <color=#40c4ffff>" + MainManager.Instance.playerDwarfs.Count.ToString() + "</color>/10";

        // Battles won is level minus one, clamped at zero, so level 1 shows 0 and level 4 shows 3.
        int battlesWon = (int)MainManager.Instance.level - 1;
        if (battlesWon < 0) battlesWon = 0;
        battlesText.text = LocalizationManager.Instance.GetLocalizedString("Battle Preparation", "battles won") + ": " + battlesWon.ToString();
    }

    void Update()
    {
        
    }
}
