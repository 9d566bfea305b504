using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.EventSystems;

/// <summary>
/// Inventory grid with one slot per unit of maxInventorySpace; items return to their saved slots
/// before the rest fill free ones.
/// </summary>
public class UIInventoryStorage : MonoBehaviour
{
    public GameObject slotPrefab;
	public Transform slotPanel;
    public List<UIItemStorage> uIItems = new List<UIItemStorage>();
    
    void Awake()
    {   // based on how many space you have, instantiate number of inventory slots

        for (int i = 0; i < MainManager.Instance.maxInventorySpace; ++i)
        {
            GameObject slot = Instantiate(slotPrefab);
            slot.transform.SetParent(slotPanel);
            // SetParent keeps world space by default, which can change local scale, so it is reset
            // to the prefab's unit scale.
            slot.transform.localScale = new Vector3(1, 1, 1);

            uIItems.Add(slot.GetComponentInChildren<UIItemStorage>());
            // The slot id is its creation index, so id and list index match; saved
            // inventoryPosition values are matched against id.
            uIItems[uIItems.Count-1].id = i;
        }
    }
    
    private void Start() {
        List<Item> itemList = MainManager.Instance.playerItems;

        itemList.ForEach(item => {
            // If item has a saved position, it should be put in there, otherwise put it anywhere
            if (item.inventoryPosition >= 0) {
                int savedPosition = uIItems.FindIndex(i => i.id == item.inventoryPosition);

                if (uIItems[savedPosition].item == null) {
                    UpdateSlot(savedPosition, item);
                } 
                else {
                    AddNewItem(item);
                }
            }
        });
        
        //very important
        //first load up the positioned items
        //then add the unpositioned items
        //otherwise the positioned items 
        //might end up in other slots
        itemList.ForEach(item => {
            if (item.inventoryPosition < 0) {
                AddNewItem(item);
            }
        });
    }

    public void UpdateSlot(int slot, Item item)
    {
        uIItems[slot].UpdateItem(item);
    }
    
    public bool AddNewItem(Item item)
    {
        // This is the first slot with no item; it returns false and leaves the item unplaced once
        // every slot is filled.
        int firstFreeSlot = uIItems.FindIndex(i => i.item == null);
        if (firstFreeSlot != -1)
        {
            UpdateSlot(firstFreeSlot, item);
            return true;
        }
        Debug.Log("Inventory full!");
        return false;
    }

    public void RemoveItem(Item item)
    {
        UpdateSlot(uIItems.FindIndex(i => i.item == item), null);
    }
}
