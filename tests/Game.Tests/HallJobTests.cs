/*
 * Drives the hall screens of a newly started clan through the same UI handlers a player reaches
 * and checks the state they leave: equipping, selling, retiring and renaming dwarfs in the
 * inventory, moving between halls, buying and resetting skill points, the storage chest, the forge
 * and the formation choice. Each test begins with GameWorld.StartClan, so Main, Items and Gold
 * read that test's clan. Clicks go through HallScenes helpers. Button presses that load or unload
 * scenes go through Go, which advances the engine a step before the asserts look at which scenes
 * are loaded.
 */
using System.Collections.Generic;
using BayatGames.SaveGameFree;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class HallJobTests
{
    /// <summary>
    /// These are expression-bodied, so each read goes to the current MainManager.Instance rather
    /// than one captured earlier. Gold is an int copied at each read, so tests keep a local
    /// snapshot before acting and compare against it.
    /// </summary>
    private static MainManager Main => MainManager.Instance;
    private static List<Item> Items => MainManager.Instance.playerItems;
    private static int Gold => MainManager.Instance.gold;

    /// <summary>
    /// The item is only created here. Tests add it to Items themselves, and later counts of Items
    /// depend on that.
    /// </summary>
    private static Item NewItem(string title, string rarity = "normal")
    {
        return ItemHelpers.Instance.GetItem(title, rarity);
    }

    /// <summary>Picks an item up from its inventory slot (or places the held one there).</summary>
    private static void ClickItem(HallScenes.InventoryScene scene, Item item)
    {
        // List.Find returns the first slot showing the item, or null when no slot shows it.
        // Passing null matches the first slot whose item is null.
        HallScenes.ClickArea(scene.items.uIItems.Find(slot => slot.item == item));
    }

    /// <summary>The same in the inventory grid of storage and forge; a null item clicks the first empty slot.</summary>
    private static void ClickItem(UIInventoryStorage grid, Item item)
    {
        // Passing null here drops the held item into the first empty grid slot, which the forge
        // test uses to put a refused item back.
        HallScenes.ClickArea(grid.uIItems.Find(slot => slot.item == item));
    }

    private static void Go(System.Action button)
    {
        // The step after the press lets a scene change started by the button be in place before
        // the test checks it.
        button();
        EngineHost.Step();
    }

    [Fact]
    public void J19_EquipAClassWeaponChangesTheDwarfsClass()
    {
        GameWorld.StartClan();
        Item staff = NewItem("Wizard Staff");
        Items.Add(staff);
        HallScenes.InventoryScene scene = HallScenes.OpenInventory();
        UIDwarf slot = scene.dwarfs.uIDwarfs[0];
        Dwarf dwarf = slot.dwarf;
        // The offhand spear is captured before equipping, because the asserts expect equipping the
        // staff to push it out onto the cursor and back into Items.
        Item spear = dwarf.items["WeaponOffhand"];

        // The first click picks the staff up from the grid, and the click on the dwarf's panel
        // equips it.
        ClickItem(scene, staff);
        slot.OnPointerClick(HallScenes.Click());

        Assert.Same(staff, dwarf.items["WeaponMainhand"]);
        Assert.Equal("Mage", dwarf.GetProfession());
        Assert.Null(dwarf.items["WeaponOffhand"]);
        Assert.Same(spear, scene.selectedItem.item);
        Assert.Contains(spear, Items);
        Assert.DoesNotContain(staff, Items);
    }

    [Fact]
    public void J20_EquipAndUnequipAnArtifact()
    {
        GameWorld.StartClan();
        Item ring = ArtifactDatabase.Instance.GetArtifact("Ring of Blood", "normal");
        Items.Add(ring);
        HallScenes.InventoryScene scene = HallScenes.OpenInventory();
        UIDwarf slot = scene.dwarfs.uIDwarfs[0];

        ClickItem(scene, ring);
        slot.artifact1.OnPointerClick(HallScenes.Click());

        Assert.Same(ring, slot.dwarf.items["Artifact1"]);
        Assert.Same(ring, slot.artifact1.item);
        Assert.Null(scene.selectedItem.item);
        Assert.DoesNotContain(ring, Items);

        // Clicking the filled first artifact slot picks the ring up again, and the next click
        // places it in the second slot. Items never regains it in between.
        slot.artifact1.OnPointerClick(HallScenes.Click());
        slot.artifact2.OnPointerClick(HallScenes.Click());

        Assert.Null(slot.dwarf.items["Artifact1"]);
        Assert.Same(ring, slot.dwarf.items["Artifact2"]);
        Assert.DoesNotContain(ring, Items);
    }

    [Fact]
    public void J21_RearrangeItemsAndTheBattleOrder()
    {
        GameWorld.StartClan();
        HallScenes.InventoryScene scene = HallScenes.OpenInventory();
        Item shield = Items[0];
        List<UIDwarf> slots = scene.dwarfs.uIDwarfs;
        Dwarf first = slots[0].dwarf;
        Dwarf second = slots[1].dwarf;

        // The shield goes from its grid slot to slot 5. The three clicks on dwarf panels are
        // expected to leave the first two dwarfs with positions 1 and 0 swapped.
        ClickItem(scene, shield);
        HallScenes.ClickArea(scene.items.uIItems[5]);
        slots[0].OnPointerClick(HallScenes.Click());
        slots[1].OnPointerClick(HallScenes.Click());
        slots[0].OnPointerClick(HallScenes.Click());

        Assert.Equal(5, shield.inventoryPosition);
        Assert.Equal(1, first.position);
        Assert.Equal(0, second.position);

        // Closing and reopening the inventory rebuilds it, which checks that the slot and the
        // battle order were stored and not just drawn.
        Go(scene.buttons.UnloadScene);
        scene = HallScenes.OpenInventory();

        Assert.Same(shield, scene.items.uIItems[5].item);
        Assert.Same(second, scene.dwarfs.uIDwarfs[0].dwarf);
        Assert.Same(first, scene.dwarfs.uIDwarfs[1].dwarf);
    }

    [Fact]
    public void J22_SellAnItemInTheSellAreaOrByRightClickWithAutosell()
    {
        GameWorld.StartClan();
        Item spear = NewItem("Wooden Spear");
        Items.Add(spear);
        HallScenes.InventoryScene scene = HallScenes.OpenInventory();
        Item shield = Items[0];
        // Integer division, so a total cost of 25 would sell for 8.
        int price = ItemHelpers.Instance.GetItemTotalCost(shield) / 3;
        int gold = Gold;

        ClickItem(scene, shield);
        scene.sellArea.OnPointerClick(HallScenes.Click());

        Assert.Equal(gold + price, Gold);
        Assert.DoesNotContain(shield, Items);
        Assert.Null(scene.selectedItem.item);

        UIItem spearSlot = scene.items.uIItems.Find(slot => slot.item == spear);
        // Without autosell a right-click is expected to leave the spear in the inventory.
        HallScenes.ClickArea(spearSlot, PointerEventData.InputButton.Right);
        Assert.Contains(spear, Items);

        // The toggle is expected to turn autosell on, since the first right-click did not sell.
        SaveDataManager.Instance.AutosellOnOff();
        HallScenes.ClickArea(spearSlot, PointerEventData.InputButton.Right);

        // 30 / 3 is integer division giving 10, the spear's expected sale value added on top of
        // the shield's.
        Assert.Equal(gold + price + 30 / 3, Gold);
        Assert.Empty(Items);
        Assert.Null(spearSlot.item);
    }

    [Fact]
    public void J23_RetireADwarfSharesItsExpAndReturnsItsGear()
    {
        GameWorld.StartClan();
        Dwarf retiree = Main.playerDwarfs[0];
        Dwarf other = Main.playerDwarfs[1];
        // The retiree gets experience first so the test can check it is passed on: the other dwarf
        // must end above level 1.
        retiree.GainExp(20);
        // The gear is captured before retiring, because the dwarf and its item slots leave the
        // clan.
        List<Item> gear = new List<Item> { retiree.items["Helmet"], retiree.items["WeaponOffhand"] };
        HallScenes.InventoryScene scene = HallScenes.OpenInventory();

        // Selecting a dwarf and then clicking the sell area retires it instead of selling an item.
        scene.dwarfs.uIDwarfs.Find(slot => slot.dwarf == retiree).OnPointerClick(HallScenes.Click());
        scene.sellArea.OnPointerClick(HallScenes.Click());

        Assert.Equal(new[] { other }, Main.playerDwarfs);
        Assert.Null(scene.selectedDwarf.dwarf);
        Assert.Contains(gear[0], Items);
        Assert.Contains(gear[1], Items);
        Assert.Contains(scene.items.uIItems, slot => slot.item == gear[1]);
        Assert.True(other.level > 1);
    }

    [Fact]
    public void J24_ViewADwarfsDetailsAndRenameIt()
    {
        GameWorld.StartClan();
        HallScenes.InventoryScene scene = HallScenes.OpenInventory();
        Dwarf dwarf = scene.dwarfs.uIDwarfs[0].dwarf;
        DetailsScript details = scene.details;

        scene.dwarfs.uIDwarfs[0].ShowDetails();
        EngineHost.Step();
        // The first page's title is kept to show that InfoNext changes the stat page.
        string firstPage = details.statTitleTMP.text;
        details.InfoNext();

        Assert.True(details.gameObject.activeSelf);
        Assert.Equal(dwarf.name, details.dwarfNameTMP.text);
        Assert.NotEqual(firstPage, details.statTitleTMP.text);
        details.NextDwarf();
        Assert.Equal(scene.dwarfs.uIDwarfs[1].dwarf.name, details.dwarfNameTMP.text);
        // Next then Prev returns to the first dwarf, so the rename below applies to dwarf.
        details.PrevDwarf();

        details.OpenNewNameWindow();
        scene.rename.gameObject.SetActive(true);
        Assert.True(Main.userIsTyping);
        scene.rename.inputFieldRef.onEndEdit.Invoke("Thorin");
        details.NewNameOK();
        SaveDataManager.Instance.SaveProgress();

        Assert.Equal("Thorin", dwarf.name);
        Assert.Equal("Thorin", details.dwarfNameTMP.text);
        Assert.False(Main.userIsTyping);
        // Reading the save file back checks that the new name was written, not only held in
        // memory.
        SaveDataManager.GameData saved = SaveGame.Load("gameData1.save", new SaveDataManager.GameData());
        Assert.Contains(saved.playerDwarfs, d => d.name == "Thorin");

        // The next dwarf's rename box confirmed with a refused name: it keeps its own.
        details.NextDwarf();
        Dwarf next = scene.dwarfs.uIDwarfs[1].dwarf;
        string name = next.name;
        details.OpenNewNameWindow();
        // Two letters is below the three-letter minimum the rename test checks.
        scene.rename.inputFieldRef.onEndEdit.Invoke("Bo");
        details.NewNameOK();
        Assert.Equal(name, next.name);
    }

    [Fact]
    public void J26_MoveBetweenTheHallsAndBackToTheMap()
    {
        GameWorld.StartClan();
        // The storage and forge halls are unlocked by hand. LockedHallButtonsDoNothing shows that
        // the buttons do nothing without this.
        SaveDataManager.Instance.globalData.unlockedHalls.AddRange(new[] { "storage", "forge" });
        HallScenes.OpenInventory();

        Go(HallScenes.Inventory.map.ButtonStorage);
        Assert.True(HallScenes.IsLoaded(8));
        Assert.False(HallScenes.IsLoaded(2));
        // In the halls bar the current hall's label is green and the other labels are gray.
        Assert.Equal(Color.green, HallScenes.Storage.map.storageButtonText.color);
        Assert.Equal(Color.gray, HallScenes.Storage.map.formationButtonText.color);

        Go(HallScenes.Storage.buttons.BackButton);
        Assert.True(HallScenes.IsLoaded(2));
        Assert.False(HallScenes.IsLoaded(8));

        // Forge, back by the halls bar, the skill tree over the inventory: its Back closes only itself.
        Go(HallScenes.Inventory.buttons.LoadForgeScene);
        Go(HallScenes.Forge.map.ButtonInventory);
        Go(HallScenes.Inventory.buttons.LoadSkillScene);
        // Reached by the inventory's button, the skill tree's Back leaves the inventory loaded.
        Go(HallScenes.Skills.buttons.BackButton);
        Assert.True(HallScenes.IsLoaded(2));
        Assert.False(HallScenes.IsLoaded(5) || HallScenes.IsLoaded(10));

        // Reached through the halls bar, the skill tree instead replaces the inventory.
        Go(HallScenes.Inventory.map.ButtonSkills);
        Assert.True(HallScenes.IsLoaded(5));
        Assert.False(HallScenes.IsLoaded(2));

        Go(HallScenes.Skills.map.ButtonEntrance);
        Assert.False(HallScenes.IsLoaded(5));
        Assert.True(HallScenes.IsLoaded(3));

        // Unloading the inventory from here is expected to leave the entrance loaded underneath.
        HallScenes.OpenInventory();
        Go(HallScenes.Inventory.buttons.UnloadScene);
        Assert.False(HallScenes.IsLoaded(2));
        Assert.True(HallScenes.IsLoaded(3));
    }

    [Fact]
    public void J31_BuyInvestAndResetSkillPoints()
    {
        GameWorld.StartClan();
        // The asserts expect the five gems to end at 3 after one buy and one reset. The reset is
        // expected to free the invested point again.
        SaveDataManager.Instance.GrantGems(5);
        // As the skill button of a fresh slot allows it.
        SkillTreeManager.Instance.canReset = true;
        HallScenes.OpenInventory();
        Go(HallScenes.Inventory.buttons.LoadSkillScene);
        HallScenes.SkillScene skills = HallScenes.Skills;
        Assert.Equal("5", skills.tree.gemsText.text);
        Assert.True(skills.resetButton.activeSelf);

        skills.buttons.BuyButton();
        skills.tree.InvestPoint("ThiefsGreed");
        Assert.Equal(1, SkillTreeManager.Instance.skillData[SkillTree.SkillName.ThiefsGreed]);
        skills.buttons.ResetButton();
        Assert.True(skills.buttons.resetPopout.activeSelf);
        skills.buttons.ConfirmReset();

        Assert.False(skills.buttons.resetPopout.activeSelf);
        Assert.Equal(0, SkillTreeManager.Instance.skillData[SkillTree.SkillName.ThiefsGreed]);
        Assert.Equal("1", skills.tree.skillPointsText.text);
        Assert.Equal("3", skills.tree.gemsText.text);

        Go(skills.buttons.BackButton);
        Assert.True(HallScenes.IsLoaded(2));
        Assert.False(HallScenes.IsLoaded(5));
        // The saved files are read back after Back, expecting 3 gems, one bought point and a slot
        // file.
        SaveDataManager.GlobalData global = SaveGame.Load("globalData.save", new SaveDataManager.GlobalData());
        Assert.Equal(3, global.gems);
        Assert.Equal(1, global.skillPointsBought);
        Assert.True(SaveGame.Exists("slotData1.save"));
    }

    [Fact]
    public void J32_MoveItemsIntoTheStorageChestAndPageThroughIt()
    {
        GameWorld.StartClan();
        SaveDataManager.Instance.globalData.unlockedHalls.Add("storage");
        Item shield = Items[0];
        HallScenes.OpenInventory();
        Go(HallScenes.Inventory.buttons.LoadStorageScene);
        HallScenes.StorageScene scene = HallScenes.Storage;
        // The shield's inventoryPosition is expected to take this chest slot's index, 3.
        UIStorageSlot chestSlot = scene.storage.uIStorageSlots[3];

        ClickItem(scene.items, shield);
        HallScenes.ClickArea(chestSlot);

        Assert.Equal(new[] { shield }, Main.storageItems);
        Assert.Empty(Items);
        Assert.Equal(3, shield.inventoryPosition);

        // Page 2 of 5 shows other contents in the same slot, so it is empty.
        scene.storage.NextStoragePage();
        Assert.Equal("2/5", scene.storage.pageText.text);
        Assert.Null(chestSlot.item);
        scene.storage.PrevStoragePage();
        // A second Prev on the first page is expected to stay at "1/5".
        scene.storage.PrevStoragePage();
        Assert.Equal("1/5", scene.storage.pageText.text);
        Assert.Same(shield, chestSlot.item);

        HallScenes.ClickArea(chestSlot);
        // Taking the shield from the chest and dropping it in grid slot 7 moves it back to Items
        // with that position.
        HallScenes.ClickArea(scene.items.uIItems[7]);

        Assert.Empty(Main.storageItems);
        Assert.Equal(new[] { shield }, Items);
        Assert.Equal(7, shield.inventoryPosition);
    }

    [Fact]
    public void J33_ForgeAnItemToAHigherRarityAndReforgeItsBonus()
    {
        GameWorld.StartClan();
        SaveDataManager.Instance.globalData.unlockedHalls.Add("forge");
        // Four equal normal spears. With the starting shield, Items holds 5, and the forge is
        // expected to leave 2.
        Item[] spears = { NewItem("Wooden Spear"), NewItem("Wooden Spear"), NewItem("Wooden Spear"), NewItem("Wooden Spear") };
        Items.AddRange(spears);
        int gold = Gold;
        HallScenes.ForgeScene scene = HallScenes.OpenForge(spears);
        Assert.Equal(Color.green, scene.forge.hammerButtonText.color);
        scene.forge.HammerButton();
        // The forging runs over engine frames, so 60 steps are taken before checking the result.
        EngineHost.Step(60);

        // One hammer costs the 30 gold the asserts expect, and the reforge below costs another 30.
        Assert.Equal(gold - 30, Gold);
        Assert.Equal("good", spears[0].rarity);
        Assert.Equal(4, spears[0].stats["Stamina"]);
        Assert.Equal(2, Items.Count);
        Assert.DoesNotContain(spears[1], Items);
        Assert.True(scene.forge.upgradePanel.activeSelf);

        scene.reforge.ButtonClicked();
        EngineHost.Step(60);
        Assert.Equal(gold - 60, Gold);

        ModifierCard card = scene.cards[1];
        card.OnPointerClick(HallScenes.Click());
        // Choosing a card needs more frames, 150, before the bonus is applied and the forge panel
        // returns.
        EngineHost.Step(150);

        // Exactly one stat modifier is expected, and the chosen card's text starts with "+" and
        // its value.
        KeyValuePair<string, int> bonus = Assert.Single(spears[0].statModifiers);
        Assert.StartsWith("+" + bonus.Value, card.modifierText.text);
        Assert.True(scene.forge.forgePanel.activeSelf);
        Assert.False(scene.forge.upgradePanel.activeSelf);
    }

    [Fact]
    public void J34_ChooseTheActiveFormation()
    {
        GameWorld.StartClan();
        SaveDataManager.Instance.globalData.unlockedHalls.Add("formation");
        HallScenes.OpenInventory();
        Go(HallScenes.Inventory.map.ButtonFormation);
        HallScenes.FormationScene scene = HallScenes.Formation;
        ActiveFormationButton phalanx = scene.active.formationButtons.Find(b => b.activeFormation == MainManager.ActiveFormation.Phalanx);
        ActiveFormationButton freeForAll = scene.active.selectedButton;
        // FreeForAll is the formation a new clan starts with.
        Assert.Equal(MainManager.ActiveFormation.FreeForAll, freeForAll.activeFormation);

        phalanx.OnPointerClick(HallScenes.Click());

        Assert.Equal(MainManager.ActiveFormation.Phalanx, Main.activeFormation);
        Assert.Same(scene.active.buttonActive, phalanx.background.sprite);
        Assert.Same(scene.active.buttonIdle, freeForAll.background.sprite);
        // The formation view is expected to show one class indicator, counting two.
        ClassIndicatorScript knights = Assert.Single(scene.classes.GetComponentsInChildren<ClassIndicatorScript>());
        Assert.Equal("x2", knights.amountText.text);
    }

    [Fact]
    public void EquipRefusesAWrongClassHelmetUnmetRequirementsAndANonArtifactOnAnArtifactSlot()
    {
        GameWorld.StartClan();
        Item crown = NewItem("Holy Crown");
        Item sentry = NewItem("Sentry of Heaven");
        Items.AddRange(new[] { crown, sentry });
        Dwarf grown = Main.playerDwarfs[0];
        // Only the first dwarf gets the extra Stamina and Wisdom, so the two dwarfs differ in what
        // they may equip.
        grown.GrantStatGrowth(new Dictionary<string, int> { { "Stamina", 10 }, { "Wisdom", 10 } });
        HallScenes.InventoryScene scene = HallScenes.OpenInventory();
        UIDwarf grownSlot = scene.dwarfs.uIDwarfs[0];
        UIDwarf newSlot = scene.dwarfs.uIDwarfs[1];
        UIItem crownSlot = scene.items.uIItems.Find(slot => slot.item == crown);

        ClickItem(scene, crown);
        // Both clicks are refused: the helmet stays the recruit's, the artifact slot stays empty,
        // and the crown stays on the cursor until it is put back.
        grownSlot.OnPointerClick(HallScenes.Click());
        grownSlot.artifact1.OnPointerClick(HallScenes.Click());
        Assert.Equal("Recruit Helmet", grown.items["Helmet"].title);
        Assert.Null(grown.items["Artifact1"]);
        Assert.Same(crown, scene.selectedItem.item);
        HallScenes.ClickArea(crownSlot);

        ClickItem(scene, sentry);
        // Hovering with an item the dwarf cannot take turns the held item's outline red before any
        // click.
        newSlot.OnPointerEnter(HallScenes.Click());
        Assert.Equal(Color.red, scene.selectedItem.GetComponent<Image>().material.GetColor("_OutlineColor"));
        newSlot.OnPointerClick(HallScenes.Click());
        Assert.Null(newSlot.dwarf.items["Shield"]);
        Assert.Same(sentry, scene.selectedItem.item);

        // The sentry still held is offered to the grown dwarf first. Only after that is the crown
        // accepted, with the dwarf now counting as Paladin.
        grownSlot.OnPointerClick(HallScenes.Click());
        ClickItem(scene, crown);
        grownSlot.OnPointerClick(HallScenes.Click());
        Assert.Equal("Paladin", grown.GetProfession());
        Assert.Same(crown, grown.items["Helmet"]);
    }

    [Fact]
    public void TheLastDwarfCannotBeRetired()
    {
        GameWorld.StartClan();
        // After this call the clan is expected to have a single dwarf, as the first assert shows.
        Main.RemovePlayerDwarf(2);
        HallScenes.InventoryScene scene = HallScenes.OpenInventory();
        Dwarf last = Main.playerDwarfs[0];

        scene.dwarfs.uIDwarfs[0].OnPointerClick(HallScenes.Click());
        scene.sellArea.OnPointerClick(HallScenes.Click());

        Assert.Equal(new[] { last }, Main.playerDwarfs);
        Assert.Same(last, scene.selectedDwarf.dwarf);
        // Items keeps only its starting item, so the refused retirement returned no gear.
        Assert.Single(Items);
    }

    [Fact]
    public void RenameIgnoresNamesShorterThan3OrLongerThan18Letters()
    {
        GameWorld.StartClan();
        HallScenes.InventoryScene scene = HallScenes.OpenInventory();
        Dwarf dwarf = scene.dwarfs.uIDwarfs[0].dwarf;
        string name = dwarf.name;
        scene.dwarfs.uIDwarfs[0].ShowDetails();

        // "Al" has 2 characters and "Nineteen Letters Xx" has 19, counting spaces. Both are
        // expected to leave the name unchanged.
        foreach (string entry in new[] { "Al", "Nineteen Letters Xx" })
        {
            scene.rename.inputFieldRef.onEndEdit.Invoke(entry);
            scene.details.NewNameOK();
            Assert.Equal(name, dwarf.name);
        }
        // "Ori" has 3 characters and "Eighteen Letters X" has 18, the two limits that are
        // accepted.
        foreach (string entry in new[] { "Ori", "Eighteen Letters X" })
        {
            scene.rename.inputFieldRef.onEndEdit.Invoke(entry);
            scene.details.NewNameOK();
            Assert.Equal(entry, dwarf.name);
        }
    }

    [Fact]
    public void LockedHallButtonsDoNothing()
    {
        GameWorld.StartClan();
        HallScenes.InventoryScene scene = HallScenes.OpenInventory();

        // No hall has been unlocked, so each button is expected to leave only the inventory loaded
        // and its label green.
        scene.map.ButtonFormation();
        scene.map.ButtonStorage();
        scene.map.ButtonForge();
        scene.map.ButtonInventory();
        EngineHost.Step();

        Assert.True(HallScenes.IsLoaded(2));
        Assert.False(HallScenes.IsLoaded(8) || HallScenes.IsLoaded(10) || HallScenes.IsLoaded(11));
        Assert.Equal(Color.gray, scene.map.forgeButtonText.color);
        Assert.Equal(Color.green, scene.map.inventoryButtonText.color);
    }

    [Fact]
    public void ASkillPointWithoutEnoughGemsIsRefused()
    {
        GameWorld.StartClan();
        SaveDataManager.Instance.GrantGems(1);
        HallScenes.OpenInventory();
        Go(HallScenes.Inventory.map.ButtonSkills);
        ButtonsSkills buttons = HallScenes.Skills.buttons;

        // The single gem is expected to pay for the first point. The second buy and the reset are
        // refused, and the reset button is hidden.
        buttons.BuyButton();
        buttons.BuyButton();
        buttons.ResetButton();

        Assert.Equal(0, SkillTreeManager.Instance.gems);
        Assert.Equal(1, SkillTreeManager.Instance.availableSkillPoints);
        Assert.False(buttons.resetPopout.activeSelf);
        Assert.False(HallScenes.Skills.resetButton.activeSelf);
    }

    [Fact]
    public void TheForgeRefusesMismatchedIngredientsAndMythicItems()
    {
        GameWorld.StartClan();
        SaveDataManager.Instance.globalData.unlockedHalls.Add("forge");
        Item spear = NewItem("Wooden Spear");
        Item goodSpear = NewItem("Wooden Spear", "good");
        Item mythicSpear = NewItem("Wooden Spear", "mythic");
        Item shield = Items[0];
        Items.AddRange(new[] { spear, goodSpear, mythicSpear });
        HallScenes.ForgeScene scene = HallScenes.OpenForge();
        UIItemForge ingredient = scene.ingredients[0];
        int gold = Gold;

        ClickItem(scene.items, mythicSpear);
        // A mythic item is refused both on the anvil and as an ingredient.
        HallScenes.ClickArea(scene.anvil);
        Assert.Null(scene.anvil.item);
        HallScenes.ClickArea(ingredient);
        Assert.Null(ingredient.item);
        ClickItem(scene.items, null);

        ClickItem(scene.items, spear);
        HallScenes.ClickArea(scene.anvil);
        // With a normal spear on the anvil, a better spear, a different item and a mythic spear
        // are each refused as ingredients and stay on the cursor.
        foreach (Item other in new[] { goodSpear, shield, mythicSpear })
        {
            ClickItem(scene.items, other);
            HallScenes.ClickArea(ingredient);
            Assert.Null(ingredient.item);
            Assert.Same(other, scene.selectedItem.item);
            ClickItem(scene.items, null);
        }
        // With no accepted ingredient the hammer is expected to change nothing: rarity, gold and
        // the four items stay the same.
        scene.forge.HammerButton();

        Assert.Same(spear, scene.anvil.item);
        Assert.Equal("normal", spear.rarity);
        Assert.Equal(gold, Gold);
        Assert.Equal(4, Items.Count);
    }
}
