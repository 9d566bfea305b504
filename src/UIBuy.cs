/*
 * Displays an item in a slot: UpdateItem shows the icon, a border in the rarity colour and, if a
 * cost label is wired, the total cost in yellow. Passing null makes both images transparent.
 * Hovering shows the item tooltip and leaving hides it, while CheckHover rebuilds the tooltip when
 * the pointer is already over the slot.
 */
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine;
using TMPro;

public class UIBuy : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    public Item item;
    public Image borderImage;
    public Image spriteImage;
    public TooltipItem tooltip;
    public TMP_Text itemCost;

    void Awake()
    {
        // Every slot starts out empty and invisible.
        UpdateItem(null);
    }

    public void UpdateItem(Item item)
    {
        this.item = item;

        if (this.item != null)
        {
            spriteImage.color = Color.white;

            // The cost label is optional; slots without one skip the cost text.
            if (itemCost != null)
            {
                itemCost.text = "<color=yellow>" + ItemHelpers.Instance.GetItemTotalCost(item).ToString() + "</color>";
            }

            spriteImage.sprite = this.item.icon;

            borderImage.color = ItemHelpers.Instance.GetRarityColor(item.rarity);

            Vector3 scaleTemp = spriteImage.rectTransform.localScale;
            // Off-hand items are mirrored by setting the x scale to -1; y and z keep their current
            // values.
            if (item.type.Contains("(off-hand)"))
            {
                scaleTemp.x = -1f;
            }
            else
            {
                scaleTemp.x = 1f;
            }
            spriteImage.rectTransform.localScale = scaleTemp;
        }
        else if (this.item == null)
        {
            borderImage.color = Color.clear;
            spriteImage.color = Color.clear;
        }
    }

    public void ChangeItemCostText(string newText)
    {
        if (itemCost != null)
        {
            itemCost.text = newText;
        }
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        if (item != null)
        {
            tooltip.GenerateTooltip(item, false);
        }
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        tooltip.gameObject.SetActive(false);
    }

    public void CheckHover()
    {
        // Inactive slots never raise a tooltip.
        if (!gameObject.activeSelf)
        {
            return;
        }

        RectTransform rectTransform = gameObject.GetComponent<RectTransform>();
        // Converts the screen mouse position into the slot's local space so it can be tested
        // against the slot's rect.
        Vector2 localMousePosition = rectTransform.InverseTransformPoint(Input.mousePosition);
        if (rectTransform.rect.Contains(localMousePosition) && item != null)
        {
            tooltip.GenerateTooltip(item, false);
        }
    }
}
