/*
 * Sells the item held in the "SelectedItem" slot when this area is clicked. It adds a third of the
 * item's total cost to the player's gold, takes the item out of the player and storage lists,
 * empties the slot, and advances the tutorial from step 5.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class SellAreaStorage : MonoBehaviour, IPointerClickHandler
{
    private UIItemStorage selectedItem;
    UIInventory uIInventory;

    void Awake()
    {
        // Both objects are looked up by name, so each scene using this area needs objects named
        // "SelectedItem" and "InventoryPanel" with these components.
        selectedItem = GameObject.Find("SelectedItem").GetComponent<UIItemStorage>();
        uIInventory = GameObject.Find("InventoryPanel").GetComponent<UIInventory>();
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (selectedItem.item != null) 
        {
            SoundManager.Instance.PlaySound("sell");
            // Integer division rounds down: a total cost of 10 gives 3 gold, and a cost of 2 gives
            // none.
            MainManager.Instance.gold += ItemHelpers.Instance.GetItemTotalCost(selectedItem.item)/3;
            if (MainManager.Instance.playerItems.Contains(selectedItem.item)) 
            {
                MainManager.Instance.playerItems.Remove(selectedItem.item);
            }
            // Both lists are checked, so an item is removed from whichever list holds it, or from
            // both.
            if (MainManager.Instance.storageItems.Contains(selectedItem.item)) 
            {
                MainManager.Instance.storageItems.Remove(selectedItem.item);
            }
            // Clearing the slot makes a second click do nothing until another item is selected.
            selectedItem.UpdateItem(null);
            if (MainManager.Instance.tutorialNumber == 5) { MainManager.Instance.tutorialNumber++;}
        }
    }
}
