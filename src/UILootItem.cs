/*
 * A loot slot that shows an item's icon with a border tinted by rarity, and shows the shared
 * tooltip while the pointer is over a filled slot. Awake finds the tooltip and empties the slot;
 * UpdateItem can later fill or clear it any number of times.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class UILootItem : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    public Item item;
    public Image spriteImage;
    private Image borderImage;
    private TooltipItem tooltip;

    private void Awake()
    {
        borderImage = GetComponent<Image>();
        // GameObject.Find only returns active objects, so an active object named "Tooltip" must
        // exist when this Awake runs.
        tooltip = GameObject.Find("Tooltip").GetComponent<TooltipItem>();
        UpdateItem(null);
    }

    public void UpdateItem(Item item)
    {
        this.item = item;
        if (this.item != null)
        {
            var scaleTemp = spriteImage.rectTransform.localScale;
            // Off-hand items are mirrored by setting the x scale to -1. Every other item sets it
            // back to 1, because a reused slot may still be flipped.
            if (item.type.Contains("(off-hand)"))
                scaleTemp.x = -1;
            else
                scaleTemp.x = 1;
            spriteImage.rectTransform.localScale = scaleTemp;
            spriteImage.color = Color.white;
            spriteImage.sprite = this.item.icon;
            borderImage.color = ItemHelpers.Instance.GetRarityColor(this.item.rarity);
        }
        else
        {
            // An empty slot hides its icon and border by making them transparent, keeping the
            // object active.
            spriteImage.color = Color.clear;
            borderImage.color = Color.clear;
        }
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        if (item != null)
            tooltip.GenerateTooltip(item, false);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        tooltip.gameObject.SetActive(false);
    }
}
