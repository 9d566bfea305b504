/*
 * Runs one forge slot, which is either the main slot or an ingredient slot according to
 * isIngredient. UpdateItem shows the item's icon sized from its sprite bounds, mirrors it for
 * off-hand types and colors the border by rarity, and notifies ForgeManager after every change.
 * OnPointerClick swaps items between this slot and the shared SelectedItem once gating checks
 * pass. UpgradeItem raises the item's rarity, through ItemHelpers or, for artifacts, by replacing
 * the item with a new artifact, then reports the rarity to a Steam stat.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System;

public class UIItemForge : MonoBehaviour
{
    public Item item;
    public Image borderImage;
    private Image spriteImage;
    private UIItemStorage selectedItem;
    private TooltipItem tooltip;
    public bool isIngredient;

    private void Awake()
    {
        spriteImage = GetComponent<Image>();
        selectedItem = GameObject.Find("SelectedItem").GetComponent<UIItemStorage>();
        tooltip = GameObject.Find("Tooltip").GetComponent<TooltipItem>();
    }

    private void Start()
    {
        // Every slot starts empty, and ForgeManager is notified once per slot as it clears.
        UpdateItem(null);
    }

    public void UpdateItem(Item item)
    {
        this.item = item;
        if (this.item != null)
        {
            Vector3 newScale = spriteImage.rectTransform.localScale;
            // Types containing "(off-hand)" are mirrored by a negative x scale. Other types reset
            // it to 1 so an earlier flip does not carry over.
            if (item.type.Contains("(off-hand)"))
            {
                newScale.x = -1f;
            }
            else
            {
                newScale.x = 1f;
            }
            spriteImage.rectTransform.localScale = newScale;

            spriteImage.color = Color.white;
            spriteImage.sprite = this.item.icon;
            float w = spriteImage.sprite.bounds.size.x;
            float h = spriteImage.sprite.bounds.size.y;
            // The sprite's bounds are multiplied by 100, so a 0.32 by 0.48 sprite gets a 32 by 48
            // size.
            spriteImage.rectTransform.sizeDelta = new Vector2(w * 100, h * 100);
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
        // Called for clears as well as fills, so ForgeManager hears about every change.
        ForgeManager.Instance.ItemsChanged();
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        // An ingredient slot proceeds only when the main slot holds an item and any selected item
        // matches it in title and rarity. With nothing selected, the check passes, so an
        // ingredient can still be taken out.
        if (isIngredient)
        {
            Item forgeItem = ForgeManager.Instance.anvilItem.item;
            if (forgeItem == null)
            {
                return;
            }
            else if (selectedItem.item != null)
            {
                if (forgeItem.title != selectedItem.item.title)
                {
                    return;
                }
                else if (forgeItem.rarity != selectedItem.item.rarity)
                {
                    return;
                }
            }
        }
        else
        {
            // The main slot can change only while all ingredient slots are empty.
            if (!ForgeManager.Instance.AreIngredientsEmpty())
            {
                return;
            }
        }

        // A selected mythic item is never placed into any slot.
        if (selectedItem.item != null && selectedItem.item.rarity == "mythic")
        {
            return;
        }

        if (this.item != null)
        {
            SoundManager.Instance.PlaySound("equip", true);
            if (selectedItem.item != null)
            {
                // Reference match against playerItems returns the selected item if it is in that
                // list, otherwise null. In the null case this slot ends up empty after the swap.
                Item tempItem = Array.Find(MainManager.Instance.playerItems.ToArray(), item => item == selectedItem.item);
                selectedItem.UpdateItem(this.item);
                // Order matters: SelectedItem takes this slot's item first, then this slot takes
                // the previously selected item saved in tempItem.
                UpdateItem(tempItem);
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
                UpdateItem(selectedItem.item);
                selectedItem.UpdateItem(null);
            }
        }
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        if (item != null)
        {
            // Ingredients and artifacts pass false to the tooltip; every other item passes true.
            if (isIngredient || item.type == "Artifact")
            {
                tooltip.GenerateTooltip(item, false);
            }
            else
            {
                tooltip.GenerateTooltip(item, true);
            }
        }
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        tooltip.gameObject.SetActive(false);
    }

    public void RemoveItem()
    {
        // Takes the item out of the player's item list and empties the slot.
        MainManager.Instance.playerItems.Remove(item);
        UpdateItem(null);
    }

    public void UpgradeItem()
    {
        if (isIngredient)
        {
            Debug.Log("Cannot upgrade ingredient item");
            return;
        }
        // Artifacts are replaced with a new instance; other items are upgraded in place by
        // ItemHelpers.
        if (item.type == "Artifact")
        {
            UpgradeArtifact();
        }
        else
        {
            ItemHelpers.Instance.UpgradeItem(item, false);
        }
        // Refreshes the icon and border with the possibly replaced item before its new rarity is
        // reported.
        UpdateItem(item);
        CheckAchievement(item.rarity);
    }
    private void CheckAchievement(string rarity)
    {
        // For example, "epic" gives 3. A rarity outside the switch, such as "normal", keeps the
        // default of 1.
        int rarityLevel = 1;
        switch (rarity)
        {
            case "good":
                rarityLevel = 1;
                break;
            case "rare":
                rarityLevel = 2;
                break;
            case "epic":
                rarityLevel = 3;
                break;
            case "legendary":
                rarityLevel = 4;
                break;
            case "mythic":
                rarityLevel = 5;
                break;
        }
        SteamManagerDwarves.UpdateSteamStats("forgeRarity", rarityLevel);
    }

    private void UpgradeArtifact()
    {
        // Each rarity moves up one step, for example "rare" to "epic". "mythic" and any other
        // rarity leave newRarity as the empty string.
        string newRarity = "";
        switch (item.rarity)
        {
            case "normal":
                newRarity = "good";
                break;
            case "good":
                newRarity = "rare";
                break;
            case "rare":
                newRarity = "epic";
                break;
            case "epic":
                newRarity = "legendary";
                break;
            case "legendary":
                newRarity = "mythic";
                break;
        }

        Item newItem = ArtifactDatabase.Instance.CreateNewArtifact(item, newRarity);
        // The old artifact is swapped for the new one in playerItems, and the field is repointed
        // so UpgradeItem's UpdateItem shows the new one.
        MainManager.Instance.playerItems.Remove(item);
        MainManager.Instance.playerItems.Add(newItem);
        item = newItem;
    }
}
