/*
 * Handles clicks on a sell area. With a dwarf selected, it retires that dwarf: its equipment
 * returns to the inventory and its experience is shared among the remaining dwarfs. Otherwise,
 * with an item selected, it sells that item for gold. The selection holders and inventory panels
 * are found by name in Awake.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using TMPro;

public class SellArea : MonoBehaviour, IPointerClickHandler
{
	private UIItem selectedItem;
	private UIDwarf selectedDwarf;
	private UIInventory uIInventory;
	private UIInventoryDwarf uIInventoryDwarf;

	void Awake()
	{
		selectedItem = GameObject.Find("SelectedItem").GetComponent<UIItem>();
		selectedDwarf = GameObject.Find("SelectedDwarf").GetComponentInChildren<UIDwarf>();
		uIInventory = GameObject.Find("InventoryPanel").GetComponent<UIInventory>();
		uIInventoryDwarf = GameObject.Find("CharacterPanel").GetComponent<UIInventoryDwarf>();
	}

	public void OnPointerClick(PointerEventData eventData)
	{
		if (selectedDwarf.dwarf != null)
		{
			if (MainManager.Instance.showTutorial)
            {
				Debug.Log("Cannot retire during tutorial.");
				return;
            }

			// Keeping at least one dwarf also stops the experience split below from dividing by
			// zero once this dwarf is removed.
			if (MainManager.Instance.playerDwarfs.Count == 1)
			{
				Debug.Log("Cannot retire last dwarf!");
				return;
			}
            
			Dwarf dwarf = selectedDwarf.dwarf;
			int numEquipped = DwarfHelpers.Instance.GetNumItemsEquipped(dwarf);
			// Every equipped item must fit: with 18 items held, 3 equipped and a limit of 20, 21 >
			// 20 refuses the retirement.
			if (MainManager.Instance.playerItems.Count + numEquipped > MainManager.Instance.maxInventorySpace)
			{
				Debug.Log("Not enough inventory space!");
				return;
			}

			// The experience returned is the current exp plus floor(i^1.5 + 4) for each level i
			// below the current one. For level 4 with 10 exp, that is 9 + 6 + 5 + 10 = 30.
			int expToGain = dwarf.exp;
			for (int i = dwarf.level - 1; i > 0; i--)
				expToGain += Mathf.FloorToInt(Mathf.Pow(i, 1.5f) + 4);

			SoundManager.Instance.PlaySound("sell");
			AddItemToInventory(dwarf.items["WeaponMainhand"]);
			AddItemToInventory(dwarf.items["WeaponOffhand"]);
			AddItemToInventory(dwarf.items["Helmet"]);
			AddItemToInventory(dwarf.items["Shoulders"]);
			AddItemToInventory(dwarf.items["Shield"]);
			AddItemToInventory(dwarf.items["Artifact1"]);
			AddItemToInventory(dwarf.items["Artifact2"]);

			MainManager.Instance.playerDwarfs.Remove(selectedDwarf.dwarf);
			selectedDwarf.UpdateDwarf(null);

			// Integer division drops the remainder: 30 split among 4 dwarfs gives 7 each.
			int expPerDwarf = expToGain / MainManager.Instance.playerDwarfs.Count;
			foreach (Dwarf d in MainManager.Instance.playerDwarfs)
			{
				Dictionary<string, int> battleInfo = new Dictionary<string, int>
				{
					{ "levelUps", d.GainExpRetirement(expPerDwarf) }
				};
				// Level-ups from the retirement experience feed the same stat-growth calculation
				// used after a battle.
				d.GrantStatGrowth(DwarfHelpers.Instance.GetStatIncreaseFromLastBattle(d, battleInfo));
			}

			uIInventoryDwarf.UpdateAll();
		}
		else if (selectedItem.item != null)
		{
			SoundManager.Instance.PlaySound("sell");
			// An item sells for a third of its total cost, rounded down by integer division: 100
			// becomes 33.
			MainManager.Instance.gold += ItemHelpers.Instance.GetItemTotalCost(selectedItem.item) / 3;
			MainManager.Instance.playerItems.Remove(selectedItem.item);
			selectedItem.UpdateItem(null);

			if (MainManager.Instance.tutorialNumber == 5)
				MainManager.Instance.tutorialNumber++;
		}
	}

	private void AddItemToInventory(Item item)
	{
		if (item != null)
		{
			MainManager.Instance.playerItems.Add(item);
			uIInventory.AddNewItem(item);
		}
	}
}
