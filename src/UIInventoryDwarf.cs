/*
 * Applies the same slot scheme to dwarfs, using a fixed numberOfSlots. Each dwarf with a saved
 * position goes into the slot with that id, and the other dwarfs fill the first free slots.
 * UpdateAll passes every slot its current dwarf again. Two events relay the details-opened and
 * details-closed signals to subscribers.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIInventoryDwarf : MonoBehaviour
{
    public List<UIDwarf> uIDwarfs = new List<UIDwarf>();
    public GameObject slotPrefab;
    public Transform slotPanel;
    /// <summary>
    /// Read only in Awake, so changing it later does not add or remove slots.
    /// </summary>
    public int numberOfSlots = 20;

    public event EventHandler OnDetailsClicked;
    public event EventHandler OnDetailsClosed;

    private void Awake()
    {
        for (int i = 0; i < numberOfSlots; i++)
        {
            GameObject instance = Instantiate(slotPrefab);
            instance.transform.SetParent(slotPanel);
            instance.transform.localScale = new Vector3(1f, 1f, 1f);
            UIDwarf uIDwarf = instance.GetComponentInChildren<UIDwarf>();
            uIDwarf.id = i;
            uIDwarfs.Add(uIDwarf);
        }
    }

    private void Start()
    {
        foreach (Dwarf dwarf in MainManager.Instance.playerDwarfs)
        {
            if (dwarf.position >= 0)
            {
                // Unlike UIInventory, there is no check here for an occupied slot. A position at
                // or above numberOfSlots makes FindIndex return -1, and UpdateSlot then throws.
                UpdateSlot(uIDwarfs.FindIndex(i => i.id == dwarf.position),dwarf);
            }
        }

        foreach (Dwarf dwarf in MainManager.Instance.playerDwarfs)
        {
            if (dwarf.position < 0)
            {
                AddNewDwarf(dwarf);
            }
        }
    }

    public void UpdateSlot(int slot, Dwarf dwarf)
    {
        uIDwarfs[slot].UpdateDwarf(dwarf);
    }

    public bool AddNewDwarf(Dwarf dwarf)
    {
        // Returns false and logs when every slot already holds a dwarf.
        int uiDwarfsIndex = uIDwarfs.FindIndex(i => i.dwarf == null);
        if (uiDwarfsIndex != -1)
        {
            UpdateSlot(uiDwarfsIndex, dwarf);
            return true;
        }
        Debug.Log("Inventory full!");
        return false;
    }

    public void RemoveDwarf(Dwarf dwarf)
    {
        int uiDwarfsIndex = uIDwarfs.FindIndex(i => i.dwarf == dwarf);
        UpdateSlot(uiDwarfsIndex, null);
    }

    public void UpdateAll()
    {
        foreach (UIDwarf uIDwarf in uIDwarfs)
        {
            // Calls UpdateDwarf on each slot with the dwarf it already holds, null included.
            uIDwarf.UpdateDwarf(uIDwarf.dwarf);
        }

    }

    public void SignalDetailsClicked()
    {
        // Raising an event that has no subscribers throws NullReferenceException, so a handler
        // must be attached before either signal method is called.
        OnDetailsClicked(this, EventArgs.Empty);
    }
    public void SignalDetailsClosed()
    {
        OnDetailsClosed(this, EventArgs.Empty);
    }
}
