/*
 * Lists the battle's loot as item slots, with a header line and the total gold value, and lets the
 * player sell all of it at once. Awake reads MainManager's loot and battle stats. SellButton turns
 * the loot value into gold, empties the shared loot list and blanks every slot.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;


public class LootLayoutCreator : MonoBehaviour
{
    public TMP_Text lootValueText;
    public TMP_Text lootText;
    public GameObject LootItemPrefab;
    private List<UILootItem> lootSlots = new List<UILootItem>();

    void Awake()
    {
        // Generate item slots for the items won from the battle
        List<Item> loot = MainManager.Instance.loot;

        // Zero exp counts as a retreat, and the retreat header is shown even if there is loot.
        if (MainManager.Instance.totalBattleStats["exp"] == 0)
        {
            lootText.text = LocalizationManager.Instance.GetLocalizedString("Battle Results", "battle retreat");
        }
        else
        {
            if (loot.Count == 0)
            {
                lootText.text = LocalizationManager.Instance.GetLocalizedString("Battle Results", "no loot");
            }
            else
            {
                SteamManagerDwarves.UpdateSteamStats("lootAcquired", loot.Count);

                lootText.text = LocalizationManager.Instance.GetLocalizedString("Battle Results", "loot");
            }
        }

        // Each slot is kept in lootSlots so SellButton can blank them later without rebuilding the
        // layout.
        foreach (var item in loot)
        {
            GameObject lootSlot = Instantiate(LootItemPrefab);
            lootSlot.transform.SetParent(gameObject.transform);
            lootSlot.transform.localScale = new Vector3(1,1,1);
            UILootItem ui = lootSlot.GetComponentInChildren<UILootItem>();
            ui.UpdateItem(item);
            lootSlots.Add(ui);
        }

        int lootValueInGold = MainManager.Instance.GetLootValue();
        lootValueText.text = "<color=yellow>" + LocalizationManager.Instance.GetLocalizedString("Battle Results", "value") + ": " + lootValueInGold + "</color>";
    }

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void SellButton()
    {
        // Gold is added first and the list is cleared after, so the value is read while the items
        // are still there.
        MainManager.Instance.gold += MainManager.Instance.GetLootValue();
        MainManager.Instance.loot.Clear();

        foreach (var slot in lootSlots)
        {
            slot.UpdateItem(null);
        }

        // The label is written directly as 0 rather than recomputed.
        lootValueText.text = "<color=yellow>" + LocalizationManager.Instance.GetLocalizedString("Battle Results", "value") + ": 0</color>";
    }
}
