// Test helper: what battle preparation (scene 2) and the halls (5 skills, 8 storage, 10 forge, 11 formation) hold.
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Builders of the hall scenes, each usable on its own (e.g. in a GameWorld.OnSceneLoaded handler):
/// a scene's objects are built under one inactive canvas, wired, then woken together as a load
/// wakes a scene, so every named object is there for the others' Awake. The last build of each
/// scene is kept in the static field of that scene.
/// </summary>
public static class HallScenes
{
    /// <summary>
    /// Build indices of the five scenes. RegisterBuilders ties each one to its builder, and
    /// IsLoaded takes them as well.
    /// </summary>
    public const int InventoryIndex = 2, SkillsIndex = 5, StorageIndex = 8, ForgeIndex = 10, FormationIndex = 11;
    /// <summary>
    /// Figure makes one image for each of these nine names. Body gets an image but no
    /// DwarfItemBodyAnimation field; the other eight are read back by key.
    /// </summary>
    private static readonly string[] s_parts = { "Body", "Face", "Helmet", "Mainhand", "WeaponMainhand", "Offhand", "WeaponOffhand", "Shoulders", "Shield" };

    /// <summary>
    /// Holds the components BuildInventory creates for scene 2, so a test can drive and inspect
    /// them once the scene has woken.
    /// </summary>
    public class InventoryScene
    {
        public UIInventory items;
        public UIInventoryDwarf dwarfs;
        public UIItem selectedItem;
        public UIDwarf selectedDwarf;
        public SellArea sellArea;
        public DetailsScript details;
        public RenamePopout rename;
        public TMP_Text headline;
        public ButtonsInventory buttons;
        public GameObject toWarButton;
        public MapFunctions map;
    }

    public class SkillScene
    {
        public SkillTree tree;
        public ButtonsSkills buttons;
        public GameObject resetButton;
        public GameObject hallsButton;
        public MapFunctions map;
    }

    public class StorageScene
    {
        public UIStorage storage;
        public UIInventoryStorage items;
        public UIItemStorage selectedItem;
        public SellAreaStorage sellArea;
        public ButtonsStorage buttons;
        public MapFunctions map;
    }

    public class ForgeScene
    {
        public ForgeManager forge;
        public UIInventoryStorage items;
        public UIItemStorage selectedItem;
        public UIItemForge anvil;
        /// <summary>
        /// Both arrays have length 3, matching the two loops in BuildForge that fill them.
        /// ingredients[0..2] are also wired to the forge's ingredientItem1..3.
        /// </summary>
        public UIItemForge[] ingredients = new UIItemForge[3];
        public ModifierCard[] cards = new ModifierCard[3];
        public ReforgeButton reforge;
        public SellAreaStorage sellArea;
        public ButtonsForge buttons;
        public MapFunctions map;
    }

    public class FormationScene
    {
        public ActiveFormationGroup active;
        public BonusFormationGroup bonus;
        public ClassIndicatorGroup classes;
        public TooltipInfoFormation tooltip;
        public MapFunctions map;
    }

    /// <summary>
    /// Each field is overwritten by every build of its scene and stays null until the first one.
    /// OpenInventory and OpenForge read them after the load that runs the builder.
    /// </summary>
    public static InventoryScene Inventory;
    public static SkillScene Skills;
    public static StorageScene Storage;
    public static ForgeScene Forge;
    public static FormationScene Formation;

    /// <summary>
    /// Hooks each builder to its scene's build index, so loading that scene builds its objects and
    /// refreshes the matching static field. OpenInventory and OpenForge rely on this having been
    /// called.
    /// </summary>
    public static void RegisterBuilders()
    {
        GameWorld.OnSceneLoaded(InventoryIndex, () => BuildInventory());
        GameWorld.OnSceneLoaded(SkillsIndex, () => BuildSkillTree());
        GameWorld.OnSceneLoaded(StorageIndex, () => BuildStorage());
        GameWorld.OnSceneLoaded(ForgeIndex, () => BuildForge());
        GameWorld.OnSceneLoaded(FormationIndex, () => BuildFormation());
    }

    /// <summary>
    /// Battle preparation over the map, by the map's "check dwarves" button.
    /// </summary>
    public static InventoryScene OpenInventory()
    {
        MapScene.Current.checkButton.CheckDwarves();
        // One engine step lets the load and its BuildInventory callback run before Inventory is
        // read.
        EngineHost.Step();
        return Inventory;
    }

    /// <summary>
    /// The forge opened by the map's check-dwarves button and the Forge button, then the given items
    /// clicked from the grid: the first onto the anvil, the next ones onto the ingredient slots.
    /// </summary>
    public static ForgeScene OpenForge(params Item[] placed)
    {
        // Goes through battle preparation first, since the forge is reached from that scene's nav
        // bar. The step after ButtonForge lets scene 10 load and BuildForge refill Forge.
        OpenInventory().map.ButtonForge();
        EngineHost.Step();
        // This order sets where each placed item lands: placed[0] on the anvil, placed[1..3] on
        // Ingredient1..3. A fifth item would index past this array and throw.
        UIItemForge[] slots = { Forge.anvil, Forge.ingredients[0], Forge.ingredients[1], Forge.ingredients[2] };
        for (int i = 0; i < placed.Length; i++)
        {
            // Each item takes two clicks: first the grid slot holding that same reference, then
            // the target slot. Find returns null when no slot holds the item, and ClickArea then
            // throws.
            ClickArea(Forge.items.uIItems.Find(slot => slot.item == placed[i]));
            ClickArea(slots[i]);
        }
        return Forge;
    }

    public static bool IsLoaded(int buildIndex) => SceneManager.GetSceneByBuildIndex(buildIndex).isLoaded;

    public static PointerEventData Click(PointerEventData.InputButton button = PointerEventData.InputButton.Left)
    {
        // Builds a fresh event on the current EventSystem for each click, carrying the chosen
        // button. Left is the default.
        return new PointerEventData(EventSystem.current) { button = button, fullyExited = true };
    }

    /// <summary>
    /// Clicks an inventory, storage or forge slot through the larger click area around it.
    /// </summary>
    public static void ClickArea(Component slot, PointerEventData.InputButton button = PointerEventData.InputButton.Left)
    {
        // The slot's parent is the prefab root or forge area that carries the TargetArea
        // component. The first IPointerClickHandler on it gets the click; a parent without one
        // gives null and a NullReferenceException.
        slot.transform.parent.GetComponent<IPointerClickHandler>().OnPointerClick(Click(button));
    }

    // ---- scene 2: battle preparation ----

    public static InventoryScene BuildInventory()
    {
        var scene = new InventoryScene();
        // Everything below goes under this inactive canvas and wakes only at Wake(root), so the
        // tooltips built first already exist when DetailsScript and the rest run Awake.
        Transform root = Canvas("Canvas");
        Tooltip<TooltipItem>(root, "Tooltip");
        Tooltip<TooltipDwarf>(root, "TooltipDwarf");
        // Only TooltipInfo is kept, because BuildDetails hands it to DetailsScript.
        TooltipInfo tooltipInfo = Tooltip<TooltipInfo>(root, "TooltipInfo");
        Tooltip<TooltipBaseStats>(root, "TooltipBaseStats");

        scene.selectedItem = Add<UIItem>(Image(root, "SelectedItem").gameObject);
        // The selected dwarf sits one level down, under SelectedDwarf, with its own Figure beneath
        // it.
        GameObject selectedDwarf = Node(root, "SelectedDwarf");
        scene.selectedDwarf = Add<UIDwarf>(Node(selectedDwarf.transform, "Dwarf"));
        Figure(scene.selectedDwarf.transform);

        // The rename popout is built inside the details popout and comes back through out,
        // straight into the scene field.
        scene.details = BuildDetails(root, tooltipInfo, out scene.rename);

        // In the slot prefab, the root carries the click area and the Item child carries the
        // UIItem. The Border image is made first and given to the UIItem, so ClickArea from an
        // item reaches this root.
        GameObject itemSlot = Prefab("InventorySlot");
        Add<TargetAreaUIItem>(itemSlot);
        Image itemBorder = Image(itemSlot.transform, "Border");
        Add<UIItem>(Image(itemSlot.transform, "Item").gameObject).borderImage = itemBorder;
        scene.items = Add<UIInventory>(Node(root, "InventoryPanel"));
        // Registered passes the inactive prefab to EngineHost.RegisterPrefab, and its return value
        // is what the inventory gets as slotPrefab.
        scene.items.slotPrefab = Registered(itemSlot);
        scene.items.slotPanel = Node(scene.items.transform, "Slots").transform;

        scene.dwarfs = Add<UIInventoryDwarf>(Node(root, "CharacterPanel"));
        scene.dwarfs.slotPrefab = Registered(DwarfSlot());
        scene.dwarfs.slotPanel = Node(scene.dwarfs.transform, "Slots").transform;

        scene.sellArea = Add<SellArea>(Image(root, "SellArea").gameObject);
        // Tests read the headline text, for example "prepare for battle" after a battle card is
        // chosen.
        scene.headline = FirstScene.Text(root, "Headline (TMP)");
        scene.buttons = Add<ButtonsInventory>(Node(root, "ButtonsInventory"));
        scene.buttons.extraPanel = Node(scene.buttons.transform, "ExtraPanel");
        scene.toWarButton = Node(root, "ButtonToWar");
        Add<ButtonToWarInventory>(scene.toWarButton);
        scene.map = Map(root);

        // Turning the root on last runs Awake for every component built above in one go, as a
        // scene load would. The scene is then stored and returned.
        Wake(root);
        return Inventory = scene;
    }

    private static DetailsScript BuildDetails(Transform root, TooltipInfo tooltipInfo, out RenamePopout rename)
    {
        // Four texts, a dwarf figure and six item panels hang under DetailsPopout. The shared
        // TooltipInfo comes from the caller.
        DetailsScript details = Add<DetailsScript>(Node(root, "DetailsPopout"));
        Transform parent = details.transform;
        details.dwarfNameTMP = FirstScene.Text(parent, "DwarfName");
        details.statTitleTMP = FirstScene.Text(parent, "StatTitle");
        details.statTextTMP = FirstScene.Text(parent, "StatText");
        details.ultimateTextTMP = FirstScene.Text(parent, "UltimateText");
        details.tooltipInfo = tooltipInfo;
        details.detailsDwarfBase = Add<DetailsDwarfBase>(Node(parent, "DetailsDwarf"));
        Figure(details.detailsDwarfBase.transform);
        details.detailsMainHand = DetailsItem(parent, "DetailsMainHand");
        details.detailsHelmet = DetailsItem(parent, "DetailsHelmet");
        details.detailsShoulders = DetailsItem(parent, "DetailsShoulders");
        details.detailsOffHand = DetailsItem(parent, "DetailsOffHand");
        details.detailsArtifact1 = DetailsItem(parent, "DetailsArtifact1");
        details.detailsArtifact2 = DetailsItem(parent, "DetailsArtifact2");

        // Built with the active flag false. Its input field's end-edit event is routed to
        // DetailsScript.ReadStringNameInput, which receives the entered string.
        rename = Add<RenamePopout>(Node(parent, "RenamePopout", false));
        rename.inputFieldRef = Add<TMP_InputField>(Node(rename.transform, "InputField"));
        rename.inputFieldRef.onEndEdit.AddListener(details.ReadStringNameInput);
        return details;
    }

    private static DetailsSingleItem DetailsItem(Transform parent, string name)
    {
        // The border is a sibling made just before the item image, both directly under the parent,
        // and the item keeps a reference to it.
        Image border = Image(parent, name + "Border");
        DetailsSingleItem item = Add<DetailsSingleItem>(Image(parent, name).gameObject);
        item.borderImage = border;
        return item;
    }

    /// <summary>
    /// A party slot: portrait parts, exp bars, level text and two artifact slots.
    /// </summary>
    private static GameObject DwarfSlot()
    {
        // The slot root is itself the UIDwarf and its background Image. The bars, texts and
        // artifact frames are direct children, except the two bar sprites, which sit under their
        // bar nodes.
        GameObject slot = Prefab("DwarfSlot");
        UIDwarf dwarf = Add<UIDwarf>(slot);
        dwarf.dwarfSlotImage = Add<Image>(slot);
        Figure(slot.transform);
        dwarf.BarBackground = Image(slot.transform, "BarBackground").gameObject;
        dwarf.BarExp = Node(slot.transform, "BarExp");
        dwarf.BarExpSprite = Image(dwarf.BarExp.transform, "BarExpSprite").gameObject;
        dwarf.BarBattleExp = Node(slot.transform, "BarBattleExp");
        dwarf.BarBattleExpSprite = Image(dwarf.BarBattleExp.transform, "BarBattleExpSprite").gameObject;
        dwarf.BarExpBorder = Image(slot.transform, "BarExpBorder").gameObject;
        dwarf.dwarfExpText = FirstScene.Text(slot.transform, "ExpText");
        dwarf.artifactImage1 = Image(slot.transform, "ArtifactFrame1");
        dwarf.artifactImage2 = Image(slot.transform, "ArtifactFrame2");
        // Slot IDs 1 and 2 pair each artifact with its own frame image as its border.
        dwarf.artifact1 = Artifact(dwarf, dwarf.artifactImage1, 1);
        dwarf.artifact2 = Artifact(dwarf, dwarf.artifactImage2, 2);
        return slot;
    }

    private static UIArtifact Artifact(UIDwarf dwarf, Image frame, int slotID)
    {
        // The artifact image goes under the slot root and keeps a back-reference to the UIDwarf.
        UIArtifact artifact = Add<UIArtifact>(Image(dwarf.transform, "Artifact" + slotID).gameObject);
        artifact.dwarfSlot = dwarf;
        artifact.slotID = slotID;
        artifact.borderImage = frame;
        return artifact;
    }

    /// <summary>
    /// The breathing dwarf figure: one image per body part, found by name.
    /// </summary>
    private static void Figure(Transform parent)
    {
        // The selected dwarf, the details dwarf and every party slot call this, so all three get
        // the same nine-part figure.
        GameObject figure = Node(parent, "Figure");
        Add<Animator>(figure);
        DwarfItemBodyAnimation animation = Add<DwarfItemBodyAnimation>(figure);
        var parts = new Dictionary<string, GameObject>();
        foreach (string part in s_parts)
        {
            // Each part is an Image child of Figure, keyed by its name. The eight fields below
            // read them back by key.
            parts[part] = Image(figure.transform, part).gameObject;
        }
        animation.Offhand = parts["Offhand"];
        animation.WeaponOffhand = parts["WeaponOffhand"];
        animation.Face = parts["Face"];
        animation.Helmet = parts["Helmet"];
        animation.WeaponMainhand = parts["WeaponMainhand"];
        animation.Mainhand = parts["Mainhand"];
        animation.Shoulders = parts["Shoulders"];
        animation.Shield = parts["Shield"];
    }

    // ---- scene 5: skill tree ----

    public static SkillScene BuildSkillTree()
    {
        var scene = new SkillScene();
        Transform root = Canvas("Canvas");
        // The buttons and their reset popout are built before the tree, because the tree takes
        // buttonsSkills and resetCostText from them.
        scene.buttons = Add<ButtonsSkills>(Node(root, "ButtonsSkills"));
        scene.buttons.resetPopout = Node(scene.buttons.transform, "ResetPopout", false);
        scene.tree = Add<SkillTree>(Node(root, "SkillTree"));
        scene.tree.buttonsSkills = scene.buttons;
        scene.tree.gemsText = FirstScene.Text(scene.tree.transform, "GemsText");
        scene.tree.skillPointsText = FirstScene.Text(scene.tree.transform, "SkillPointsText");
        scene.tree.skillPointCostText = FirstScene.Text(scene.tree.transform, "SkillPointCostText");
        // resetCostText lives inside the reset popout, not under the tree.
        scene.tree.resetCostText = FirstScene.Text(scene.buttons.resetPopout.transform, "ResetCostText");
        scene.resetButton = Node(root, "ResetButton");
        Add<ResetButtonSkills>(scene.resetButton);
        scene.hallsButton = Node(root, "HallsButton");
        Add<HallsButtonSkills>(scene.hallsButton);
        // In this hall the nav bar is built under HallsButton, not under the canvas root as in the
        // other halls.
        scene.map = Map(scene.hallsButton.transform);
        Wake(root);
        return Skills = scene;
    }

    // ---- scene 8: storage ----

    public static StorageScene BuildStorage()
    {
        var scene = new StorageScene();
        Transform root = Canvas("Canvas");
        Tooltip<TooltipItem>(root, "Tooltip");
        // Storage and forge share StorageInventory for the inventory grid. Only the chest grid
        // below is storage-only.
        scene.selectedItem = Add<UIItemStorage>(Image(root, "SelectedItem").gameObject);
        scene.items = StorageInventory(root);

        // The chest slot prefab repeats the inventory slot layout: click area on the root, Border,
        // then Item with UIStorageSlot.
        GameObject chestSlot = Prefab("StorageSlot");
        Add<TargetAreaUIStorageSlot>(chestSlot);
        Image chestBorder = Image(chestSlot.transform, "Border");
        Add<UIStorageSlot>(Image(chestSlot.transform, "Item").gameObject).borderImage = chestBorder;
        scene.storage = Add<UIStorage>(Node(root, "Storage"));
        scene.storage.slotPrefab = Registered(chestSlot);
        scene.storage.slotPanel = Node(scene.storage.transform, "Slots").transform;
        // The page text sits under the Storage node, next to the slot panel.
        scene.storage.pageText = FirstScene.Text(scene.storage.transform, "PageText");

        scene.sellArea = Add<SellAreaStorage>(Image(root, "SellArea").gameObject);
        scene.buttons = Add<ButtonsStorage>(Node(root, "ButtonsStorage"));
        scene.map = Map(root);
        Wake(root);
        return Storage = scene;
    }

    /// <summary>
    /// The inventory grid of storage and forge: 22 UIItemStorage slots behind their click areas.
    /// </summary>
    private static UIInventoryStorage StorageInventory(Transform root)
    {
        // Same layout as the scene 2 slot, but with TargetAreaUIItemStorage and UIItemStorage.
        // OpenForge finds these slots in Forge.items.uIItems and clicks through their parent.
        GameObject slot = Prefab("InventoryStorageSlot");
        Add<TargetAreaUIItemStorage>(slot);
        Image border = Image(slot.transform, "Border");
        Add<UIItemStorage>(Image(slot.transform, "Item").gameObject).borderImage = border;
        UIInventoryStorage items = Add<UIInventoryStorage>(Node(root, "InventoryPanel"));
        items.slotPrefab = Registered(slot);
        items.slotPanel = Node(items.transform, "Slots").transform;
        return items;
    }

    // ---- scene 10: forge ----

    public static ForgeScene BuildForge()
    {
        var scene = new ForgeScene();
        Transform root = Canvas("Canvas");
        // One TooltipItem is kept here and later shared by all three modifier cards' previews.
        TooltipItem tooltip = Tooltip<TooltipItem>(root, "Tooltip");
        scene.selectedItem = Add<UIItemStorage>(Image(root, "SelectedItem").gameObject);
        scene.items = StorageInventory(root);

        scene.forge = Add<ForgeManager>(Node(root, "ForgeManager"));
        ForgeManager forge = scene.forge;
        forge.goldText = FirstScene.Text(forge.transform, "GoldText");
        forge.forgePanel = Node(forge.transform, "ForgePanel");
        forge.hammerButtonText = FirstScene.Text(forge.forgePanel.transform, "HammerButtonText");
        forge.hammerCostText = FirstScene.Text(forge.forgePanel.transform, "HammerCostText");
        // The forge's anvilItem and scene.anvil are the same object. It is the only forge slot
        // with isIngredient false.
        forge.anvilItem = scene.anvil = ForgeSlot(forge.forgePanel.transform, "Anvil", false);
        for (int i = 0; i < 3; i++)
        {
            // For i from 0 to 2 the names run Ingredient1 to Ingredient3.
            scene.ingredients[i] = ForgeSlot(forge.forgePanel.transform, "Ingredient" + (i + 1), true);
        }
        forge.ingredientItem1 = scene.ingredients[0];
        forge.ingredientItem2 = scene.ingredients[1];
        forge.ingredientItem3 = scene.ingredients[2];
        // The animation and upgrade panels are built with the active flag false. The three cards,
        // the upgrade button and the reforge button all go inside the upgrade panel.
        forge.animationPanel = Node(forge.transform, "AnimationPanel", false);

        forge.upgradePanel = Node(forge.transform, "UpgradePanel", false);
        Transform upgrade = forge.upgradePanel.transform;
        for (int i = 0; i < 3; i++)
        {
            scene.cards[i] = ModifierCard(upgrade, "ModifierCard" + (i + 1), tooltip);
        }
        GameObject upgradeButton = Node(upgrade, "ModifierUpgradeButton");
        // The upgrade button's Text child exists before ModifierUpgradeButton is added.
        FirstScene.Text(upgradeButton.transform, "Text");
        Add<ModifierUpgradeButton>(upgradeButton);
        scene.reforge = Add<ReforgeButton>(Node(upgrade, "ReforgeButton"));
        // The reforge button holds the same three card objects as scene.cards, in the same order.
        scene.reforge.modCard1 = scene.cards[0];
        scene.reforge.modCard2 = scene.cards[1];
        scene.reforge.modCard3 = scene.cards[2];

        scene.sellArea = Add<SellAreaStorage>(Image(root, "SellArea").gameObject);
        scene.buttons = Add<ButtonsForge>(Node(root, "ButtonsForge"));
        scene.map = Map(root);
        Wake(root);
        return Forge = scene;
    }

    /// <summary>
    /// Each forge slot is an area node with TargetAreaUIItemForge, its Border and an Item child
    /// with UIItemForge. ClickArea on the returned slot reaches the area.
    /// </summary>
    private static UIItemForge ForgeSlot(Transform parent, string name, bool isIngredient)
    {
        GameObject area = Node(parent, name);
        Add<TargetAreaUIItemForge>(area);
        Image border = Image(area.transform, "Border");
        UIItemForge slot = Add<UIItemForge>(Image(area.transform, "Item").gameObject);
        slot.borderImage = border;
        slot.isIngredient = isIngredient;
        return slot;
    }

    private static ModifierCard ModifierCard(Transform parent, string name, TooltipItem tooltip)
    {
        // The card object carries an Image, a CanvasGroup and the ModifierCard. Its three face
        // sprites come from Resources, which returns null for a missing name.
        GameObject cardObject = Image(parent, name).gameObject;
        Add<CanvasGroup>(cardObject);
        ModifierCard card = Add<ModifierCard>(cardObject);
        card.cardSpriteBack = Sprite("card_back");
        card.cardSpriteItem = Sprite("card_item");
        card.cardSpriteItemLocked = Sprite("card_item_locked");
        card.cardObjects = Node(cardObject.transform, "CardObjects");
        card.modifierText = FirstScene.Text(card.cardObjects.transform, "ModifierText");
        // Each card's ItemPreview is a UIBuy with a border, an item image, a cost text and the
        // shared tooltip.
        UIBuy preview = Add<UIBuy>(Node(card.cardObjects.transform, "ItemPreview"));
        preview.borderImage = Image(preview.transform, "Border");
        preview.spriteImage = Image(preview.transform, "Item");
        preview.itemCost = FirstScene.Text(preview.transform, "Cost");
        preview.tooltip = tooltip;
        return card;
    }

    // ---- scene 11: formation ----

    public static FormationScene BuildFormation()
    {
        var scene = new FormationScene();
        Transform root = Canvas("Canvas");
        scene.tooltip = Tooltip<TooltipInfoFormation>(root, "TooltipInfoFormation");

        scene.active = Add<ActiveFormationGroup>(Node(root, "ActiveFormationGroup"));
        scene.active.buttonIdle = Sprite("button_idle");
        scene.active.buttonHover = Sprite("button_hover");
        scene.active.buttonActive = Sprite("button_active");
        // One ActiveFormationButton is made per value of MainManager.ActiveFormation, named by the
        // value's ToString and carrying a Symbol image. A new enum value gets a button here with
        // no change.
        foreach (MainManager.ActiveFormation formation in System.Enum.GetValues(typeof(MainManager.ActiveFormation)))
        {
            ActiveFormationButton button = Add<ActiveFormationButton>(Node(scene.active.transform, formation.ToString()));
            button.activeFormation = formation;
            button.symbol = Image(button.transform, "Symbol");
        }

        // The bonus and class-indicator prefabs are built inactive and registered. The groups
        // receive them as prefabs, not as ready-made children.
        GameObject bonus = Prefab("BonusFormation");
        BonusFormationScript bonusScript = Add<BonusFormationScript>(bonus);
        bonusScript.background = Add<Image>(bonus);
        bonusScript.symbol = Image(bonus.transform, "Symbol");
        scene.bonus = Add<BonusFormationGroup>(Node(root, "BonusFormationGroup"));
        scene.bonus.bonusFormationPrefab = Registered(bonus);
        scene.bonus.spriteIdle = Sprite("bonus_idle");
        scene.bonus.spriteActive = Sprite("bonus_active");

        GameObject indicator = Prefab("ClassIndicator");
        ClassIndicatorScript indicatorScript = Add<ClassIndicatorScript>(indicator);
        indicatorScript.background = Add<Image>(indicator);
        indicatorScript.symbol = Image(indicator.transform, "Symbol");
        indicatorScript.amountText = FirstScene.Text(indicator.transform, "Amount");
        scene.classes = Add<ClassIndicatorGroup>(Node(root, "ClassIndicatorGroup"));
        scene.classes.classIndicatorPrefab = Registered(indicator);

        scene.map = Map(root);
        Wake(root);
        return Formation = scene;
    }

    // ---- parts every hall shares ----

    /// <summary>
    /// The nav bar: one label per hall; it fades in through its CanvasGroup.
    /// </summary>
    private static MapFunctions Map(Transform parent)
    {
        // There are seven texts under the MapFunctions node, from entrance to menu, all direct
        // children of the bar.
        MapFunctions map = Add<MapFunctions>(Node(parent, "MapFunctions"));
        Transform bar = map.transform;
        map.entranceButtonText = FirstScene.Text(bar, "EntranceText");
        map.inventoryButtonText = FirstScene.Text(bar, "InventoryText");
        map.skillsButtonText = FirstScene.Text(bar, "SkillsText");
        map.storageButtonText = FirstScene.Text(bar, "StorageText");
        map.forgeButtonText = FirstScene.Text(bar, "ForgeText");
        map.formationButtonText = FirstScene.Text(bar, "FormationText");
        map.menuButtonText = FirstScene.Text(bar, "MenuText");
        return map;
    }

    /// <summary>
    /// The Text child is made before T is added. The canvas is still inactive, so T's Awake waits
    /// for Wake either way.
    /// </summary>
    private static T Tooltip<T>(Transform parent, string name) where T : Component
    {
        GameObject tooltip = Node(parent, name);
        FirstScene.Text(tooltip.transform, "Text");
        return Add<T>(tooltip);
    }

    /// <summary>
    /// The scene's root, inactive until Wake: nothing in it wakes before everything is built.
    /// </summary>
    private static Transform Canvas(string name)
    {
        // SetActive(false) comes before AddComponent<Canvas>, so no component on the canvas or
        // under it wakes during the build.
        GameObject canvas = new GameObject(name, typeof(RectTransform));
        canvas.SetActive(false);
        canvas.AddComponent<Canvas>();
        return canvas.transform;
    }

    /// <summary>
    /// The only call that turns a scene root on. It must come after all building and wiring.
    /// </summary>
    private static void Wake(Transform root) => root.gameObject.SetActive(true);

    /// <summary>
    /// A prefab's root, built inactive so that adding its components runs nothing.
    /// </summary>
    private static GameObject Prefab(string name)
    {
        // The root is inactive, so components added to the prefab do not run Awake.
        GameObject root = new GameObject(name, typeof(RectTransform));
        root.SetActive(false);
        return root;
    }

    /// <summary>
    /// The builders store RegisterPrefab's return value, not the local prefab.
    /// </summary>
    private static GameObject Registered(GameObject prefab) => EngineHost.RegisterPrefab(prefab);

    private static GameObject Node(Transform parent, string name, bool active = true) => FirstScene.Node(parent, name, active);

    /// <summary>
    /// An image node is a plain node with an Image component added.
    /// </summary>
    private static Image Image(Transform parent, string name) => Add<Image>(Node(parent, name));

    private static T Add<T>(GameObject gameObject) where T : Component => gameObject.AddComponent<T>();

    /// <summary>
    /// The path is "Sprites/UI/" plus the name, under a Resources folder. The result is null when
    /// no sprite has that path.
    /// </summary>
    private static Sprite Sprite(string name) => Resources.Load<Sprite>("Sprites/UI/" + name);
}
