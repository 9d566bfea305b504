/*
 * Shows one party slot: a dwarf's layered body sprites, level label, experience bars and two
 * artifact views, and moves dwarfs and items between this slot and the shared holders named
 * SelectedItem and SelectedDwarf. Awake resolves those holders and other scene objects by name,
 * clears the slot, and subscribes to the character panel's details events. Clicks either equip the
 * held item onto the dwarf or pick up, drop or swap dwarfs, and each path that changes something
 * ends by refreshing through UpdateDwarf. Hovering marks the held item's outline red when this
 * dwarf cannot take it, and the experience bar's border colour tracks the details popout and info
 * tooltip.
 */
using Steamworks;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class UIDwarf : MonoBehaviour, IPointerClickHandler, IPointerEnterHandler, IPointerExitHandler
{
    /// <summary>
    /// Written into dwarf.position whenever a dwarf is placed here, so it works as the slot index;
    /// -1 until set.
    /// </summary>
    public int id = -1;
    public GameObject BarExp;
    public GameObject BarExpSprite;
    public GameObject BarBackground;

    public GameObject BarBattleExp;
    public GameObject BarBattleExpSprite;

    public GameObject BarExpBorder;
    public Image dwarfSlotImage;
    public Image artifactImage1;
    public Image artifactImage2;

    public Dwarf dwarf;
    public UIArtifact artifact1;
    public UIArtifact artifact2;
    public TMP_Text dwarfExpText;

    /// <summary>
    /// Filled once in Awake with the active Images on this object and its children, then recoloured
    /// on every UpdateDwarf.
    /// </summary>
    Image[] spriteImages;

    UIItem selectedItem;
    UIDwarf selectedDwarf;
    UIInventory uIInventory;
    TooltipDwarf tooltip;
    TooltipInfo tooltipInfo;

    /// <summary>
    /// Still false during the UpdateDwarf(null) call inside Awake, so that first clear leaves the
    /// artifact views untouched.
    /// </summary>
    private bool initDone;

    GameObject detailsPopout;
    DetailsScript detailsScript;
    UIInventoryDwarf _uIInventoryDwarf;
    DwarfItemBodyAnimation _dwarfBodyAnimation;

    void Awake()
    {
        // Must run before UpdateDwarf(null) below, whose loop walks spriteImages.
        spriteImages = GetComponentsInChildren<Image>();
        // GameObject.Find matches exact active object names; if any is missing, the chained
        // GetComponent call throws a NullReferenceException.
        selectedItem = GameObject.Find("SelectedItem").GetComponent<UIItem>();
        selectedDwarf = GameObject.Find("SelectedDwarf").GetComponentInChildren<UIDwarf>();
        uIInventory = GameObject.Find("InventoryPanel").GetComponent<UIInventory>();
        tooltip = GameObject.Find("TooltipDwarf").GetComponent<TooltipDwarf>();
        tooltipInfo = GameObject.Find("TooltipInfo").GetComponent<TooltipInfo>();

        detailsPopout = GameObject.Find("DetailsPopout");
        detailsScript = GameObject.Find("DetailsPopout").GetComponent<DetailsScript>();
        _dwarfBodyAnimation = GetComponentInChildren<DwarfItemBodyAnimation>();

        // Starts the slot empty; runs before initDone is set.
        UpdateDwarf(null);

        _uIInventoryDwarf = GameObject.Find("CharacterPanel").GetComponent<UIInventoryDwarf>();
        _uIInventoryDwarf.OnDetailsClicked += DetailsClicked;
        _uIInventoryDwarf.OnDetailsClosed += DetailsClosed;

        initDone = true;
    }

    /// <summary>
    /// Sets or clears the slot's dwarf and redraws everything from it; the click handlers here and
    /// on other slots call it after each move.
    /// </summary>
    public void UpdateDwarf(Dwarf dwarf)
    {
        this.dwarf = dwarf;
        if (this.dwarf != null)
        {
            this.dwarf.position = id;

            _dwarfBodyAnimation.UpdateDwarfBody(dwarf);

            // Bars, tooltip and artifact views are only drawn when both artifact references are
            // wired; otherwise just the body and sprites update.
            if (artifact1 != null && artifact2 != null)
            {
                UpdateVisuals();
                tooltip.UpdateTooltip(dwarf, false);
                artifact1.UpdateItem(this.dwarf.items["Artifact1"]);
                artifact2.UpdateItem(this.dwarf.items["Artifact2"]);

            }
        }
        else
        {
            if (initDone)
            {
                if (artifact1 != null && artifact2 != null)
                {
                    artifact1.UpdateItem(null);
                    artifact2.UpdateItem(null);
                }
            }
            // A wired level label is what marks the slot as able to show the grey empty look.
            if (dwarfExpText != null)
            {
                SetSlotEmpty();
            }
        }

        // With no dwarf every collected image is hidden. With a dwarf each image is tested against
        // all nine part names in turn, so a later name wins: an image named WeaponMainhand also
        // contains Mainhand, gets that sprite first, then is overwritten by WeaponMainhand. Images
        // matching no name keep their previous look.
        foreach (Image spriteImage in spriteImages)
        {
                if (this.dwarf == null)
                {
                    spriteImage.color = Color.clear;
                }
                else
                {
                    CheckSprite(spriteImage, "Offhand");
                    CheckSprite(spriteImage, "WeaponOffhand");
                    CheckSprite(spriteImage, "Body");
                    CheckSprite(spriteImage, "Face");
                    CheckSprite(spriteImage, "Helmet");
                    CheckSprite(spriteImage, "Mainhand");
                    CheckSprite(spriteImage, "WeaponMainhand");
                    CheckSprite(spriteImage, "Shoulders");
                    CheckSprite(spriteImage, "Shield");
                }
        }
    }

    /// <summary>
    /// Greys the slot and artifact frames, shows the localized empty label, and collapses both bars
    /// to zero width.
    /// </summary>
    private void SetSlotEmpty()
    {
        dwarfSlotImage.color = Color.grey;
        artifactImage1.color = Color.grey;
        artifactImage2.color = Color.grey;
        BarBackground.GetComponent<Image>().color = Color.black;
        dwarfExpText.text = LocalizationManager.Instance.GetLocalizedString("Battle Preparation", "empty");
        // localScale is a struct copy, so it is edited and then assigned back.
        Vector3 localScale = BarExp.transform.localScale;
        localScale.x = 0;
        BarExp.transform.localScale = localScale;
        localScale = BarBattleExp.transform.localScale;
        localScale.x = 0;
        BarBattleExp.transform.localScale = localScale;
    }

    /// <summary>
    /// Draws the level label and the two experience bars; the battle bar previews experience after
    /// the chosen battle.
    /// </summary>
    private void UpdateVisuals()
    {
        dwarfSlotImage.color = Color.white;
        artifactImage1.color = Color.white;
        artifactImage2.color = Color.white;
        Vector3 expScale = BarExp.transform.localScale;
        Vector3 battleExpScale = BarBattleExp.transform.localScale;
        Image expSprite = BarExpSprite.GetComponent<Image>();
        Image battleSprite = BarBattleExpSprite.GetComponent<Image>();

        // Experience is truncated to an int before the ratios below.
        int dwarfExp = (int)dwarf.exp;
        int expNextLevel = dwarf.GetExpForNextLevel();
        // Floored after the multiplier, e.g. 45 base battle exp at 1.5 gives 67.
        int expBattle = Mathf.FloorToInt(MainManager.Instance.GetNextBattleExp() * dwarf.GetExpMultiplier());
        int expNext = expNextLevel - dwarfExp; // How much dwarf needs to reach next level

        string lvlReached = LocalizationManager.Instance.GetLocalizedString("Battle Preparation","lvl");
        lvlReached += " " + dwarf.level.ToString();

        // Example: exp 80, next level 100, battle 30. expNext is 20, 30 >= 20, so the bar turns
        // yellow and the label orange, and the battle bar is min(1, 110/100) = 1 while the main
        // bar is 0.8.
        if (MainManager.Instance.battleChosen)
        {
                if (expBattle >= expNext)
                {
                    expSprite.color = Color.yellow;
                    lvlReached = "<color=orange>" + lvlReached + "</color>";
                    battleSprite.color = new Color(1, 1, 170 / 255f);
                }
                else
                {
                    expSprite.color = new Color(0, 160 / 255f, 1);
                    battleSprite.color = new Color(1 * 170 / 255f, 1 * 225 / 255f, 1);
                }
                // Clamped to 1 so a level-up preview never draws past the bar's full width.
                battleExpScale.x = Mathf.Min(1, 1f * (dwarfExp + expBattle) / expNextLevel);
                BarBattleExp.transform.localScale = battleExpScale;
        }
        else
        {
                expSprite.color = new Color(0, 160 / 255f, 1);
                // Without a chosen battle the preview bar is collapsed to zero width.
                battleExpScale.x = 0;
                BarBattleExp.transform.localScale = battleExpScale;
        }
        dwarfExpText.text = lvlReached;
        BarBackground.GetComponent<Image>().color = new Color(47 / 255f, 47 / 255f, 47 / 255f);
        expScale.x = Mathf.Min(1, 1f * dwarfExp / expNextLevel);
        BarExp.transform.localScale = expScale;
    }

    /// <summary>
    /// Matches by substring of the Image's ToString, which for a Unity component is the object name
    /// followed by the type, so the child object's name must contain the part name.
    /// </summary>
    private void CheckSprite(Image spriteImage, string name)
    {
            if (spriteImage.ToString().Contains(name))
        {
            if (dwarf.GetSpriteFromName(name) != null)
            {
                spriteImage.color = Color.white;
                spriteImage.sprite = dwarf.GetSpriteFromName(name);
            }
            else
            {
                spriteImage.color = Color.clear;
            }
        }
    }

    /// <summary>
    /// Three cases: holding an item equips it onto the dwarf here; otherwise a dwarf here is picked
    /// up or swapped with the held one; an empty slot takes the held dwarf. The sound plays
    /// whenever no early return fires, even if nothing moved.
    /// </summary>
    public void OnPointerClick(PointerEventData eventData)
    {        
        if (dwarf != null)
        {
            if (selectedItem.item != null)
            {
                // Artifacts are refused on the body slot and the click ends without sound.
                if (selectedItem.item.type == "Artifact")
                    return;
                
                if (!CheckIfItemBelongsToProfession())
                {
                    return;
                }

                if (!CheckProfessionRequirements())
                {
                    return;
                }

                // GiveItem returns the items it displaced; the given item leaves playerItems
                // because the dwarf now holds it.
                List<Item> removedItems = dwarf.GiveItem(selectedItem.item);
                MainManager.Instance.playerItems.Remove(selectedItem.item);
                // Advances the tutorial from step 3 when an item is equipped.
                if (MainManager.Instance.tutorialNumber == 3)
                {
                    MainManager.Instance.tutorialNumber += 1;
                }

                // With autosell on and the tutorial finished, displaced items whose title contains
                // Recruit are dropped from the list and so are not returned to the hand or
                // inventory.
                if (SaveDataManager.Instance.playerSettings.autosell == "on"
                    && MainManager.Instance.tutorialNumber == 0
                    )
                {
                    removedItems.RemoveAll(item => item.title.Contains("Recruit"));
                }
                if (removedItems.Count == 0)
                {
                    selectedItem.UpdateItem(null);
                }
                else
                {
                    // The first displaced item goes to the hand and back into playerItems; any
                    // others, from index 1, go into the inventory.
                    selectedItem.UpdateItem(removedItems[0]);

                    MainManager.Instance.playerItems.Add(removedItems[0]);
                    if (removedItems.Count > 1)
                    {
                        for (int i = 1; i < removedItems.Count; i++)
                        {
                            uIInventory.AddNewItem(removedItems[i]);
                            MainManager.Instance.playerItems.Add(removedItems[i]);
                        }
                    }
                }
                UpdateDwarf(dwarf);
            }

            else if (selectedDwarf.dwarf == null)
            {
                // Hand empty of dwarfs: this dwarf is picked up and the slot cleared.
                selectedDwarf.UpdateDwarf(dwarf);
                UpdateDwarf(null);
            }

            else
            {
                // Looked up by the held dwarf's id before the holder is overwritten on the next
                // line; if no player dwarf matches, Find returns null and this slot ends empty.
                Dwarf tempDwarf = MainManager.Instance.playerDwarfs.Find((Dwarf dwarf) => dwarf.id == selectedDwarf.dwarf.id);
                selectedDwarf.UpdateDwarf(dwarf);

                UpdateDwarf(tempDwarf);
            }
        }

        else if (selectedDwarf.dwarf != null)
        {
            // Empty slot with a held dwarf: the dwarf is dropped here and the holder cleared.
            UpdateDwarf(selectedDwarf.dwarf);

            selectedDwarf.UpdateDwarf(null);
        }

        SoundManager.Instance.PlaySound("equip", true);
    }

    /// <summary>
    /// Only Shoulders and Helmet items carry a profession lock; profession All, a missing dwarf or
    /// an empty hand all pass.
    /// </summary>
    bool CheckIfItemBelongsToProfession()
    {
        if (dwarf == null)
        {
            return true;
        }

        if (selectedItem.item == null)
        {
            return true;
        }

        if (selectedItem.item.profession != "All"
            && (selectedItem.item.type == "Shoulders" || selectedItem.item.type == "Helmet")
            )
        {
            if (dwarf.GetProfession() != selectedItem.item.profession)
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Passes when every required stat's growth value is at least the required amount; a
    /// requirement of 5 against growth 4 fails at once. No requirements, no dwarf or no held item
    /// all pass.
    /// </summary>
    bool CheckProfessionRequirements()
    {
        if (dwarf == null)
        {
            return true;
        }

        if (selectedItem.item == null)
        {
            return true;
        }

        Dictionary<string,int> professionRequirements = ItemHelpers.Instance.GetProfessionRequirements(selectedItem.item);
        if (professionRequirements.Count == 0)
        {
            return true;
        }

        foreach (KeyValuePair<string, int> requirement in professionRequirements)
        {
            if (dwarf.statsGrowth[requirement.Key] < requirement.Value)
            {
                return false;
            }
        }

       
        return true;
        
    }
        

    public void OnPointerEnter(PointerEventData eventData)
    {
        // Either check failing marks the held item with a red outline while the pointer is over
        // this slot.
        if (!CheckProfessionRequirements()
            || !CheckIfItemBelongsToProfession())
        {
            if (selectedItem.item != null)
            {
                selectedItem.gameObject.GetComponent<Image>().material.SetColor("_OutlineColor", Color.red);
            }
        }

        if (dwarf != null)
        {
            tooltip.GenerateTooltip(dwarf, false);
        }
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        if (!CheckProfessionRequirements()
            || !CheckIfItemBelongsToProfession())
        {
            if (selectedItem.item != null)
            {
                // Restores the outline to the held item's rarity colour on leaving.
                selectedItem.gameObject.GetComponent<Image>().material.SetColor("_OutlineColor", ItemHelpers.Instance.GetRarityColor(selectedItem.item.rarity));
            }
        }
        tooltip.gameObject.SetActive(false);
    }

    /// <summary>
    /// Opens the details popout for this dwarf; step 7 of the tutorial advances here.
    /// </summary>
    public void ShowDetails()
    {
        if (dwarf == null)
        {
            return;
        }

        if (MainManager.Instance.tutorialNumber == 7)
        {
            MainManager.Instance.tutorialNumber += 1;
        }
        detailsPopout.SetActive(true);
        detailsScript.UpdateDetails(dwarf);
    }

    /// <summary>
    /// Every subscribed slot receives this event; the slot whose dwarf the popout shows gets a
    /// black border and the rest white. Slots without a level label ignore it.
    /// </summary>
    public void DetailsClicked(object sender, System.EventArgs e)
    {
        if (dwarfExpText == null)
        {
            return;
        }
        if (detailsScript.IsActiveDwarf(dwarf))
        {
            BarExpBorder.GetComponent<Image>().color = Color.black;
        }
        else
        {
            BarExpBorder.GetComponent<Image>().color = Color.white;
        }
    }

    public void DetailsClosed(object sender, System.EventArgs e)
    {
        if (BarExpBorder != null)
        {
            BarExpBorder.GetComponent<Image>().color = Color.white;
        }
    }

    /// <summary>
    /// Suppressed while the details popout is open so the black active-dwarf border is not
    /// overwritten by the grey hover colour.
    /// </summary>
    public void ShowTooltipInfo()
    {
        if (dwarf == null)
        {
            return;
        }
        if (detailsPopout.activeSelf)
        {
            return;
        }

        tooltipInfo.GenerateExpTooltip(dwarf);
        BarExpBorder.GetComponent<Image>().color = Color.grey;
        SoundManager.Instance.PlayHoverSound();

    }

    /// <summary>
    /// Restores white only when the popout is closed, keeping the black marker set by
    /// DetailsClicked.
    /// </summary>
    public void CloseTooltipInfo()
    {
        tooltipInfo.gameObject.SetActive(false);
        if (!detailsPopout.activeSelf)
        {
            BarExpBorder.GetComponent<Image>().color = Color.white;
        }
    }
}
