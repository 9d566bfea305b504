/*
 * Shows one artifact slot of a dwarf and, on click, swaps artifacts between that slot and the
 * globally held item. It finds the held item, selected dwarf and item tooltip by scene object name
 * in Awake, so those objects must exist then. Every change writes the dwarf's items entry for
 * "Artifact" plus slotID, keeps MainManager's playerItems in step, and refreshes the owning dwarf
 * slot.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class UIArtifact : MonoBehaviour, IPointerClickHandler, IEventSystemHandler, IPointerEnterHandler, IPointerExitHandler
{
	public UIDwarf dwarfSlot;
	public int slotID;
	public Item item;
	public Image borderImage;
	private Image spriteImage;
	private UIItem selectedItem;
	private UIDwarf selectedDwarf;
	private TooltipItem tooltip;

	private void Awake()
	{
		spriteImage = GetComponent<Image>();
		selectedItem = GameObject.Find("SelectedItem").GetComponent<UIItem>();
		selectedDwarf = GameObject.Find("SelectedDwarf").GetComponentInChildren<UIDwarf>();
		tooltip = GameObject.Find("Tooltip").GetComponent<TooltipItem>();
		// Starts empty; the item is set later through UpdateItem.
		UpdateItem(null);
	}

	public void UpdateItem(Item item)
	{
		this.item = item;
		// Without a dwarf in the slot the image is hidden; with a dwarf but no item, only the
		// border turns white.
		if (dwarfSlot.dwarf != null)
		{
			if (this.item != null)
			{
				spriteImage.color = Color.white;
				spriteImage.sprite = this.item.icon;
				float x = spriteImage.sprite.bounds.size.x;
				float y = spriteImage.sprite.bounds.size.y;
				// Sprite bounds are in world units, and multiplying by 100 gives the rect size, so
				// bounds of 0.32 by 0.32 become 32 by 32.
				spriteImage.rectTransform.sizeDelta = new Vector2(x * 100f, y * 100f);
				borderImage.color = ItemHelpers.Instance.GetRarityColor(this.item.rarity);
				return;
			}
			borderImage.color = Color.white;
		}
		spriteImage.color = Color.clear;
	}

	public void OnPointerClick(PointerEventData eventData)
	{
		// Clicks do nothing while a dwarf is selected, when the slot has no dwarf, or when the
		// held item is not an artifact.
		if (selectedDwarf.dwarf != null)
		{
			return;
		}
		if (dwarfSlot.dwarf == null)
		{
			return;
		}
		if (selectedItem.item != null && selectedItem.item.type != "Artifact")
		{
			return;
		}
		SoundManager.Instance.PlaySound("equip", true);
		if (this.item != null)
		{
			if (selectedItem.item != null)
			{
				// Swap: the held item leaves playerItems and goes into the slot, and the slot's
				// artifact becomes held and returns to playerItems.
				Item swappedItem = MainManager.Instance.playerItems.Find((Item item) => item == selectedItem.item);
				MainManager.Instance.playerItems.Remove(selectedItem.item);
				selectedItem.UpdateItem(this.item);
				MainManager.Instance.playerItems.Add(this.item);
				dwarfSlot.dwarf.items["Artifact" + slotID] = swappedItem;
			}
			else
			{
				// Empty hand: the slot's artifact is picked up and the slot is cleared.
				selectedItem.UpdateItem(this.item);
				MainManager.Instance.playerItems.Add(this.item);
				dwarfSlot.dwarf.items["Artifact" + slotID] = null;
			}
		}
		else if (selectedItem.item != null)
		{
			// Empty slot with an artifact held: the artifact is equipped and the held item is
			// cleared.
			dwarfSlot.dwarf.items["Artifact" + slotID] = selectedItem.item;
			MainManager.Instance.playerItems.Remove(selectedItem.item);
			selectedItem.UpdateItem(null);
		}
		dwarfSlot.UpdateDwarf(dwarfSlot.dwarf);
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
}
