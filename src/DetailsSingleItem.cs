/*
 * Shows one equipment slot. UpdateItem sets the icon, its size and a rarity-coloured border for an
 * item, or blanks the slot for null. Pointer enter and exit show and hide the shared item tooltip,
 * which is found by name in Awake.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class DetailsSingleItem : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
	public Item item;
	private Image spriteImage;

	private string itemString;

	private TooltipItem tooltip;

	public Image borderImage;

	void Awake()
	{
		spriteImage = GetComponent<Image>();

		tooltip = GameObject.Find("Tooltip").GetComponent<TooltipItem>();
		// Starting empty keeps the slot transparent, with a grey border, until an item is
		// assigned.
		UpdateItem(null);
	}

	public void UpdateItem(Item item)
	{
		this.item = item;

		if (this.item != null)
		{
			spriteImage.color = Color.white;
			spriteImage.sprite = this.item.icon;

			float objWidth = spriteImage.sprite.bounds.size.x;
			float objHeight = spriteImage.sprite.bounds.size.y;

			// Sprite bounds are in world units, so a sprite 0.32 units wide gets a width of 32.
			spriteImage.rectTransform.sizeDelta = new Vector2(objWidth * 100, objHeight * 100);

			if (borderImage != null)
				borderImage.color = ItemHelpers.Instance.GetRarityColor(this.item.rarity);
		}
		else
		{
			spriteImage.color = Color.clear;
			if (borderImage != null)
				borderImage.color = Color.grey;
		}
	}

	public void OnPointerEnter(PointerEventData eventData)
    {
		if (item != null)
			tooltip.GenerateTooltip(item);
	}

	public void OnPointerExit(PointerEventData eventData)
	{
		tooltip.gameObject.SetActive(false);
	}
}
