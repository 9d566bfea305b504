/*
 * Displays a paged storage grid by creating twenty slot objects once and reusing them for every
 * page with shifted ids. Each page load clears every slot and places stored items whose saved
 * position falls on that page. It then fills the remaining free slots with items that have no
 * saved position, except the item held by the selected-item display. Page navigation clamps the
 * page index and reloads.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class UIStorage : MonoBehaviour
{
    public TMP_Text pageText;
    public GameObject slotPrefab;
	public Transform slotPanel;
    public List<UIStorageSlot> uIStorageSlots = new List<UIStorageSlot>();
    /// <summary>
    /// Highest zero-based page index, so there are five pages and the label reads page/5.
    /// </summary>
    private int _maxPages=4;
    private int _currentStoragePage;
    private UIItemStorage _selectedItem;

    void Awake()
    {   // 20 inventory slots on every page

        for (int i = 0; i < 20; ++i)
        {
            GameObject slot = Instantiate(slotPrefab);
            slot.transform.SetParent(slotPanel);
            slot.transform.localScale = new Vector3(1, 1, 1);

            uIStorageSlots.Add(slot.GetComponentInChildren<UIStorageSlot>());
            uIStorageSlots[uIStorageSlots.Count-1].id = i;
        }
        // Found by object name; its held item is kept out of the second placement pass.
        _selectedItem = GameObject.Find("SelectedItem").GetComponent<UIItemStorage>();
    }


    private void Start() {
        _currentStoragePage = 0;
        pageText.text = "1/" + (_maxPages+1);
        LoadStorageSlots(_currentStoragePage);
    }

    public void NextStoragePage() {
        _currentStoragePage ++;
        if(_currentStoragePage > _maxPages) {
            _currentStoragePage = _maxPages;
        }
        LoadStorageSlots(_currentStoragePage);
    }

    public void PrevStoragePage() {
        _currentStoragePage --;
        if(_currentStoragePage < 0) {
            _currentStoragePage = 0;
        }
        LoadStorageSlots(_currentStoragePage);
    }

    public void LoadStorageSlots(int storagePage) {
        // Page 2 gives offset 40, so the slots take ids 40 to 59.
        int idOffset = storagePage*20;

        pageText.text = (storagePage+1) + "/" + (_maxPages+1);
        uIStorageSlots.ForEach(it => {
            it.UpdateItem(null);
            // The modulo recovers the slot's on-page index before the new offset is added.
            it.id = (it.id%20) + idOffset;
        });
        List<Item> itemList = MainManager.Instance.storageItems;

        itemList.ForEach(item => {
            if(item.inventoryPosition >= 0) {
                int savedPosition = uIStorageSlots.FindIndex(i => i.id == item.inventoryPosition);

                // Items saved to another page match no id and are skipped; an occupied saved slot
                // sends the item to the first free slot.
                if(savedPosition >= 0) {
                    if(uIStorageSlots[savedPosition].item == null) {
                        UpdateSlot(savedPosition, item);
                    }
                    else {
                        AddNewItem(item);
                    }
                }
                
            }
        });

        // Runs after the first pass so unpositioned items cannot take a saved slot.
        itemList.ForEach(item => {
            if(_selectedItem.item == null || _selectedItem.item != item) {
                if(item.inventoryPosition < 0) {
                    AddNewItem(item);
                }
            }
        });
    }
    
    public void UpdateSlot(int slot, Item item)
    {
        uIStorageSlots[slot].UpdateItem(item);
    }
    
    public bool AddNewItem(Item item)
    {
        int firstFreeSlot = uIStorageSlots.FindIndex(i => i.item == null);
        if (firstFreeSlot != -1)
        {
            UpdateSlot(firstFreeSlot, item);
            return true;
        }
        Debug.Log("Storage full!");
        return false;
    }

    public void RemoveItem(Item item)
    {
        UpdateSlot(uIStorageSlots.FindIndex(i => i.item == item), null);
    }
}
