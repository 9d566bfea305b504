/*
 * Shows one item slot and moves items between it and a shared held slot, the scene object
 * "SelectedItem", which carries this same component. UpdateItem redraws a slot and branches when
 * run on the held slot. A left click swaps or places items after AdjustItemLocation moves a held
 * item out of storage into playerItems. A right click sells the item, and hover shows or hides the
 * shared tooltip.
 */
using OPS.AntiCheat.Field;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class UIItemStorage : MonoBehaviour
{
    /// <summary>
    /// Copied into an item's inventoryPosition when the item is placed in a regular slot.
    /// </summary>
    public int id = -1;
    public Item item;
    public Image borderImage;

    Image spriteImage;

    UIItemStorage selectedItem;
    TooltipItem tooltip;

    void Awake()
    {
        spriteImage = GetComponent<Image>();

        // If either named object is missing when Awake runs, Find returns null and the
        // GetComponent call throws.
        selectedItem = GameObject.Find("SelectedItem").GetComponent<UIItemStorage>();
        tooltip = GameObject.Find("Tooltip").GetComponent<TooltipItem>();

        UpdateItem(null);
    }

    public void UpdateItem(Item item)
    {
        this.item = item;

        if (this.item != null)
        {
            // The held slot marks its item with position -1 and tints its outline by rarity.
            if (this == selectedItem)
            {
                gameObject.GetComponent<Image>().material.SetColor("_OutlineColor", ItemHelpers.Instance.GetRarityColor(item.rarity));
                this.item.inventoryPosition = -1;
            }
            else
            {
                this.item.inventoryPosition = id;
            }

            Vector3 newScale = spriteImage.rectTransform.localScale;
            // Off-hand items are mirrored by a negative x scale; the reset to 1 is needed because
            // the slot may have shown one before.
            if (item.type.Contains("(off-hand)"))
            {
                newScale.x = -1;
            }
            else
            {
                newScale.x = 1;
            }
            spriteImage.rectTransform.localScale = newScale;

            spriteImage.color = Color.white;
            spriteImage.sprite = this.item.icon;

            float width = spriteImage.sprite.bounds.size.x;
            float height = spriteImage.sprite.bounds.size.y;
            // Bounds are in world units, so 0.64 by 0.32 becomes a 64 by 32 UI size.
            spriteImage.rectTransform.sizeDelta = new Vector2(width * 100, height * 100);

            if (borderImage != null) borderImage.color = ItemHelpers.Instance.GetRarityColor(this.item.rarity);
        }
        else
        {
            spriteImage.color = Color.clear;
            if (borderImage != null) borderImage.color = Color.grey;
        }
    }

    //===============================================================================================================================

    public void OnPointerClick(PointerEventData eventData)
    {
        // Right Click
        if (eventData.button == PointerEventData.InputButton.Right)
        {
            if (SaveDataManager.Instance.playerSettings.autosell == "off") return;
            if (item != null)
            {
                SoundManager.Instance.PlaySound("sell");
                // Integer division pays a third of the total cost rounded down, so 100 gives 33.
                MainManager.Instance.gold += ItemHelpers.Instance.GetItemTotalCost(item) / 3;
                MainManager.Instance.playerItems.Remove(item);
                UpdateItem(null);
            }
        }
        else // Left Click
        {
            // The var item basically coresponds to the "PlayerItems", not the "SelectedItem"!
            if (item != null)
            {
                SoundManager.Instance.PlaySound("equip", true);

                if (selectedItem.item != null)
                {
                    AdjustItemLocation(selectedItem.item);

                    // Taken before the held slot is overwritten; since the held item is now in
                    // playerItems, Find returns it and the two slots swap.
                    Item nextItem = MainManager.Instance.playerItems.Find(item => item == selectedItem.item);
                    selectedItem.UpdateItem(this.item);
                    UpdateItem(nextItem);
                }
                else
                {
                    selectedItem.UpdateItem(this.item);
                    UpdateItem(null);
                }
            }
            else
            {
                if (selectedItem.item != null)
                {
                    SoundManager.Instance.PlaySound("equip", true);

                    AdjustItemLocation(selectedItem.item);
                    // This slot takes the held item before the held slot is cleared, or the
                    // reference would be lost.
                    UpdateItem(selectedItem.item);
                    selectedItem.UpdateItem(null);
                }
            }
        }
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        if (item != null)
        {
            tooltip.GenerateTooltip(item);
        }
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        tooltip.gameObject.SetActive(false);
    }

    void AdjustItemLocation(Item item)
    {
        // Items already in playerItems are left alone, so none is added twice.
        if (MainManager.Instance.storageItems.Contains(item))
        {
            MainManager.Instance.playerItems.Add(item);
            MainManager.Instance.storageItems.Remove(item);
        }
    }
}
