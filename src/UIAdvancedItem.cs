/*
 * Sells one advanced-shop item tied to a skill tree entry, for 5000 gold, once that skill has a
 * level above zero. skillNameString picks the item and skill in InitItem. CheckUnlocked reruns
 * InitItem, reads the skill level, and sets the slot's image color and button text. BuyItem checks
 * inventory room before charging, adds a fresh random-rarity copy and refreshes the GoldCounter.
 * Hovering shows a tooltip built from the item base with rarity "random".
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using TMPro;



public class UIAdvancedItem : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    public string skillNameString;
    public GoldCounter goldCounter;
    public Image itemImage;
    public TooltipItem tooltip;
    public TMP_Text buttonText;

    private Item _buyItem;
    private bool _unlocked = false;
    private SkillTree.SkillName skillName;

    private void Awake()
    {
        
    }

    private void Start()
    {
        InitItem();
    }

    private void InitItem()
    {
        // An unmatched string leaves _buyItem unset, and skillName keeps whatever value it had.
        switch (skillNameString)
        {
            case "Paladin":
                _buyItem = ItemDatabase.Instance.GetItemBase("Sentry of Heaven");
                skillName = SkillTree.SkillName.Paladin;
                break;
            case "Warpriest":
                _buyItem = ItemDatabase.Instance.GetItemBase("Oathkeeper");
                skillName = SkillTree.SkillName.Warpriest;
                break;
            case "Reaper":
                _buyItem = ItemDatabase.Instance.GetItemBase("Crimson Scythe");
                skillName = SkillTree.SkillName.Reaper;
                break;
            case "Warlock":
                _buyItem = ItemDatabase.Instance.GetItemBase("Nightstaff");
                skillName = SkillTree.SkillName.Warlock;
                break;
            case "Cannoneer":
                _buyItem = ItemDatabase.Instance.GetItemBase("Bronze Boomstick");
                skillName = SkillTree.SkillName.Cannoneer;
                break; 
        }
    }


    public void CheckUnlocked()
    {
        InitItem();
        // _unlocked is only ever set to true here and is never reset to false.
        if (SkillTreeManager.Instance.skillData[skillName] > 0)
        {
            _unlocked = true;
            itemImage.color = Color.white;
            buttonText.text = LocalizationManager.Instance.GetLocalizedString("Battle Preparation", "buy");
        }
        else 
        {
            itemImage.color = Color.black;
            buttonText.text = LocalizationManager.Instance.GetLocalizedString("Battle Preparation", "locked");
        }
    }

    public void BuyItem()
    {
        if (!_unlocked)         
            return;

        
        // The && short-circuits, so gold is only deducted when the inventory has room.
        if (MainManager.Instance.playerItems.Count < MainManager.Instance.maxInventorySpace && MainManager.Instance.ReduceGold(5000))
        {
            SoundManager.Instance.PlaySound("buy", false);
            Item newItem = ItemHelpers.Instance.GetItem(_buyItem.title, "random", true);
            MainManager.Instance.playerItems.Add(newItem);
            // ReduceGold saved a Death clan before the item was added, so it is saved again.
            if (SaveDataManager.Instance.GetModeForClan() == "Death")
                SaveDataManager.Instance.SaveProgress();
            goldCounter.UpdateUI();
        }
    }

    

    public void OnPointerEnter(PointerEventData eventData)
    {
        // The preview is fetched from the database by title rather than from _buyItem itself.
        Item itemPreview = ItemDatabase.Instance.GetItemBase(_buyItem.title);
        itemPreview.rarity = "random";
        
        tooltip.GenerateTooltip(itemPreview, false);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        tooltip.gameObject.SetActive(false);
    }
}
