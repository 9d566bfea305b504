/*
 * Shows one item slot; the object named SelectedItem uses this same class as the held-item hand,
 * and the other slots swap items with it on click. UpdateItem is the single redraw path: it writes
 * the item's inventoryPosition (-1 when held, otherwise this slot's id), mirrors off-hand icons,
 * sizes the sprite and colours the border by rarity. A right-click sells the item when autosell is
 * not off.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System.Linq;
using System.Collections.Generic;

public class UIItem : MonoBehaviour
{
    /// <summary>
    /// Copied into item.inventoryPosition for items shown here.
    /// </summary>
    public int id = -1;
    public Item item;
    public Image borderImage;

    Image spriteImage;
    UIItem selectedItem;
    UIDwarf selectedDwarf;
    TooltipItem tooltip;

    void Awake()
    {
        spriteImage = GetComponent<Image>();

        selectedItem = GameObject.Find("SelectedItem").GetComponent<UIItem>();
        tooltip = GameObject.Find("Tooltip").GetComponent<TooltipItem>();
        // SelectedDwarf is optional here; when absent selectedDwarf stays null, which the
        // null-conditional check in OnPointerClick tolerates.
        if (GameObject.Find("SelectedDwarf") != null)
        {
            selectedDwarf = GameObject.Find("SelectedDwarf").GetComponentInChildren<UIDwarf>();
        }
        UpdateItem(null);
    }

    public void UpdateItem(Item item)
    {
        this.item = item;
        if (this.item != null)
        {
            // The hand slot marks its item with position -1 and tints its outline material by
            // rarity.
            if (this == selectedItem)
            {
                this.item.inventoryPosition = -1;
                selectedItem.gameObject.GetComponent<Image>().material.SetColor("_OutlineColor", ItemHelpers.Instance.GetRarityColor(item.rarity));
            }
            else
            {
                this.item.inventoryPosition = id;
            }

            Vector3 tempScale = this.spriteImage.rectTransform.localScale;
            // Types containing (off-hand) flip the icon horizontally; others set the scale back to
            // 1 so a reused slot drops an earlier flip.
            if (item.type.Contains("(off-hand)"))
            {
                tempScale.x = -1;
            }
            else
            {
                tempScale.x = 1;
            }
            this.spriteImage.rectTransform.localScale = tempScale;

            spriteImage.color = Color.white;
            spriteImage.sprite = this.item.icon;
            // Size is the sprite's bounds times 100, e.g. bounds 0.32 by 0.48 give a 32 by 48
            // rect.
            float width = spriteImage.sprite.bounds.size.x;
            float height = spriteImage.sprite.bounds.size.y;
            spriteImage.rectTransform.sizeDelta = new Vector2(width * 100, height * 100);
            if (borderImage != null)
            {
                borderImage.color = ItemHelpers.Instance.GetRarityColor(this.item.rarity);
            }
        }
        else
        {
            spriteImage.color = Color.clear;
            if (borderImage != null)
            {
                borderImage.color = Color.grey;
            }
        }
    }

    /// <summary>
    /// A right-click sells for a third of the total cost, e.g. 90 gives 30 gold, removes the item
    /// from playerItems and advances tutorial step 5; it never picks the item up.
    /// </summary>
    public void OnPointerClick(PointerEventData eventData)
    {
        if (eventData.button == PointerEventData.InputButton.Right)
        {
            // Only the exact value off blocks selling; any other value allows it.
            if (SaveDataManager.Instance.playerSettings.autosell == "off")
            {
                return;
            }
            if (item != null)
            {
                SoundManager.Instance.PlaySound("sell", false);
                MainManager.Instance.gold += ItemHelpers.Instance.GetItemTotalCost(this.item)/3;
                MainManager.Instance.playerItems.Remove(this.item);
                UpdateItem(null);
                if (MainManager.Instance.tutorialNumber == 5)
                {
                    MainManager.Instance.tutorialNumber += 1;
                }
            }
            return;
        }

        // While a dwarf is held, left clicks on items do nothing.
        if (selectedDwarf?.dwarf != null)
        {
            return;
        }

        if (item != null)
        {
            SoundManager.Instance.PlaySound("equip", true);
            if (selectedItem.item != null)
            {
                // Resolved from playerItems by reference; if the held item is not in that list,
                // Find returns null and this slot ends empty after the swap.
                Item tempItem = MainManager.Instance.playerItems.Find((Item item) => item == selectedItem.item);

                selectedItem.UpdateItem(item);
                UpdateItem(tempItem);
            }

            else
            {
                selectedItem.UpdateItem(item);
                UpdateItem(null);
            }
        }

        else if (selectedItem.item != null)
        {
                SoundManager.Instance.PlaySound("equip", true);
                // Empty slot with an item in hand: the item is placed here and the hand cleared.
                UpdateItem(selectedItem.item);
                selectedItem.UpdateItem(null);
        }
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        if (item != null)
        { 
            tooltip.GenerateTooltip(this.item, false);
        }
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        // Hidden on every exit, even when no tooltip was shown.
        tooltip.gameObject.SetActive(false);
    }
}
