/*
 * Builds one UI slot for each inventory space in MainManager and fills them with the player's
 * items. An item with a saved inventoryPosition goes into the slot with that id, or into the first
 * empty slot if that one is already taken. Items without a position then fill empty slots. Slots
 * are created in order, so each slot's id equals its list index.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIInventory : MonoBehaviour
{
    public List<UIItem> uIItems = new List<UIItem>();
    public GameObject slotPrefab;
    public Transform slotPanel;

    private void Awake()
    {
        int numberOfSlots = MainManager.Instance.maxInventorySpace;

        for (int i = 0; i < numberOfSlots; i++)
        {
            GameObject instance = Instantiate(slotPrefab);
            instance.transform.SetParent(slotPanel);
            instance.transform.localScale = new Vector3(1f, 1f, 1f);
            uIItems.Add(instance.GetComponentInChildren<UIItem>());
            // Since the id equals the list index at creation, lookups by id and lookups by index
            // agree.
            uIItems[uIItems.Count - 1].id = i;
        }
    }

    private void Start()
    {
        foreach (Item item in MainManager.Instance.playerItems)
        {
            if (item.inventoryPosition >= 0)
            {
                // A position at or above the slot count makes FindIndex return -1, and the indexer
                // then throws.
                int uiItemsIndex = uIItems.FindIndex(i => i.id == item.inventoryPosition);
                if (uIItems[uiItemsIndex].item == null)
                {
                    UpdateSlot(uiItemsIndex, item);
                }
                else{
                    AddNewItem(item);
                }
            }
        }

        // Positioned items are placed first, so unplaced items cannot take their saved slots.
        foreach (Item item in MainManager.Instance.playerItems)
        {
            if (item.inventoryPosition < 0)
            {
                AddNewItem(item);
            }
        }
    }

    public void UpdateSlot(int slot, Item item)
    {
        uIItems[slot].UpdateItem(item);
    }

    public bool AddNewItem(Item item)
    {
        // A slot counts as free when its item is null. If no slot is free, the method logs and
        // returns false.
        int uiItemsIndex = uIItems.FindIndex(i => i.item == null);
        if (uiItemsIndex != -1)
        {
            UpdateSlot(uiItemsIndex, item);
            return true;
        }
        Debug.Log("Inventory full!");
        return false;
    }

    public void RemoveItem(Item item)
    {
        // If the item is not shown in any slot, FindIndex gives -1 and UpdateSlot throws
        // ArgumentOutOfRangeException.
        int uiItemsIndex = uIItems.FindIndex(i => i.item == item);
        UpdateSlot(uiItemsIndex, null);
    }
}
