// Test helper: what the map scene (build index 3) holds, a clan started the game's way, card clicks.
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.Rendering.Universal;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Builds in code the objects the map scene's components expect, wires their references to each
/// other, and keeps them for tests to drive. Open registers Build as the map scene's load handler
/// before loading, steps forty frames and returns what Build stored in Current. Build makes the
/// canvas inactive and adds the tooltips, top bar, reroll button and popout, three cards sharing
/// one enemy-preview prefab, the shop button, popout and advanced items, and the tutorial manager.
/// It then activates the canvas so every component wakes with its fields already set. Deal and
/// Click act on the dealt cards afterwards.
/// </summary>
public class MapScene
{
    /// <summary>
    /// Taken from the game's scene enum rather than written as a number, so Open loads the scene
    /// the game itself calls the map and registers its handler for that scene.
    /// </summary>
    public const int BuildIndex = (int)MainManager.Scenes.MAP;
    /// <summary>
    /// One shop entry per name: Build adds a UIAdvancedItem under "Advanced" plus the name and
    /// gives it the name as its skill; the array's length also sizes advancedItems.
    /// </summary>
    public static readonly string[] AdvancedSkills = { "Paladin", "Warpriest", "Reaper", "Warlock", "Cannoneer" };
    /// <summary>
    /// Names of the portrait part images that Parts creates, used for each card's recruit panel and
    /// for the enemy preview prefab.
    /// </summary>
    private static readonly string[] s_parts = { "Body", "Face", "Helmet", "Mainhand", "Offhand", "Shoulders", "Shield" };

    /// <summary>The map built by the last load of scene 3.</summary>
    public static MapScene Current;

    /// <summary>
    /// Index i holds the card named Card(i+1) with buttonNumber i+1; Deal returns an index into
    /// this array.
    /// </summary>
    public ButtonCreator[] cards = new ButtonCreator[3];
    public EventButton[] events = new EventButton[3];
    public RerollButton reroll;
    public GameObject rerollPopout;
    /// <summary>The popout's confirm button: rerolls and closes the popout.</summary>
    public UnityEvent rerollConfirm = new UnityEvent();
    public GoldCounter goldCounter;
    public ShopButton shopButton;
    /// <summary>The shop button's click: opens or closes the shop popout and checks the advanced items.</summary>
    public UnityEvent shopClick = new UnityEvent();
    public GameObject shopPopout;
    public NormalShop shop;
    public UIAdvancedItem[] advancedItems = new UIAdvancedItem[AdvancedSkills.Length];
    public CheckButton checkButton;

    /// <summary>
    /// Registers the map's builder, loads scene 3 and steps until the three cards are dealt.
    /// </summary>
    public static MapScene Open()
    {
        // Registered before the load starts, so Build runs once the scene has loaded and stores
        // its map in Current for the return below.
        GameWorld.OnSceneLoaded(BuildIndex, () => Current = Build());
        SceneManager.LoadScene(BuildIndex);
        // Forty frames for the scene to start and deal its three cards, the same wait Deal uses
        // after each reroll.
        EngineHost.Step(40);
        return Current;
    }

    public static void Click(EventButton card, PointerEventData.InputButton button = PointerEventData.InputButton.Left)
    {
        // A pointer event with no event system is handed straight to the card's handler, so no
        // raycast or input module is needed; passing InputButton.Right sends a right click.
        card.OnPointerClick(new PointerEventData(null) { button = button });
    }

    /// <summary>Rerolls, as the reroll popout's confirm does, until a card of that kind is dealt; returns its index.</summary>
    public int Deal(int eventNumber)
    {
        // At most sixty rounds, and each checks the current three cards before rerolling, so a
        // matching card that is already dealt costs no reroll. Example: if the second card already
        // has the kind, 1 is returned at once.
        for (int tries = 0; tries < 60; tries++)
        {
            for (int i = 0; i < 3; i++)
            {
                if (cards[i].eventNumber == eventNumber)
                {
                    return i;
                }
            }
            // The same call the popout's confirm makes, so gold is reduced as in play, but the
            // popout is never opened.
            reroll.ReduceGoldAndReroll();
            EngineHost.Step(40);
        }
        throw new System.Exception("no card of kind " + eventNumber + " dealt");
    }

    public static MapScene Build()
    {
        MapScene map = new MapScene();
        GameObject canvas = new GameObject("Canvas", typeof(RectTransform));
        // Components added to an inactive object do not wake, so every Awake and OnEnable waits
        // until the canvas is activated at the end, after all references are set.
        canvas.SetActive(false);
        canvas.AddComponent<Canvas>();
        Transform root = canvas.transform;

        // This one tooltip is shared by every card's buy panel and every advanced item.
        TooltipItem tooltipItem = Tooltip<TooltipItem>(root, "Tooltip");
        Tooltip<TooltipDwarf>(root, "TooltipDwarf");
        TooltipEnemy tooltipEnemy = Tooltip<TooltipEnemy>(root, "TooltipEnemy");
        tooltipEnemy.artifactAnchor = FirstScene.Node(tooltipEnemy.transform, "ArtifactAnchor");
        tooltipEnemy.artifact1 = Image(tooltipEnemy.artifactAnchor.transform, "Artifact1").gameObject;
        tooltipEnemy.artifact2 = Image(tooltipEnemy.artifactAnchor.transform, "Artifact2").gameObject;
        Tooltip<TooltipShopInfo>(root, "TooltipShopInfo");

        GameObject top = FirstScene.Node(root, "TopBar");
        map.goldCounter = top.AddComponent<GoldCounter>();
        map.goldCounter.goldText = FirstScene.Text(top.transform, "GoldText");
        map.goldCounter.inventoryText = FirstScene.Text(top.transform, "InventoryText");
        map.goldCounter.dwarfText = FirstScene.Text(top.transform, "DwarfText");
        map.goldCounter.battlesText = FirstScene.Text(top.transform, "BattlesText");

        GameObject rerollObject = FirstScene.Node(root, "RerollButton");
        map.reroll = rerollObject.AddComponent<RerollButton>();
        map.reroll.costText = FirstScene.Text(rerollObject.transform, "CostText");
        // Created with false, as the shop popout and the tutorial's info panels are; the second
        // confirm listener below closes it again.
        map.rerollPopout = FirstScene.Node(root, "RerollPopout", false);
        map.reroll.rerollPopout = map.rerollPopout;
        // Listeners run in the order added: the reroll is paid and done first, then the popout is
        // hidden.
        map.rerollConfirm.AddListener(map.reroll.ReduceGoldAndReroll);
        map.rerollConfirm.AddListener(() => map.rerollPopout.SetActive(false));

        // One preview prefab is shared by all three cards as their characterPrefab.
        GameObject enemy = EnemyPreview();
        for (int i = 0; i < 3; i++)
        {
            // Card numbers run from 1 while the array runs from 0: cards[0] is Card1 with
            // buttonNumber 1.
            map.cards[i] = Card(root, i + 1, map, enemy, tooltipItem);
            map.events[i] = map.cards[i].GetComponent<EventButton>();
        }
        map.reroll.optionButton1 = map.cards[0].gameObject;
        map.reroll.optionButton2 = map.cards[1].gameObject;
        map.reroll.optionButton3 = map.cards[2].gameObject;

        map.checkButton = FirstScene.Node(root, "CheckButton").AddComponent<CheckButton>();
        GameObject baseButton = FirstScene.Node(root, "BaseButton");

        GameObject shopObject = FirstScene.Node(root, "ShopButton");
        map.shopButton = shopObject.AddComponent<ShopButton>();
        map.shopButton.shopButtonText = FirstScene.Text(shopObject.transform, "ShopButtonText");
        map.shopButton.baseButton = baseButton;
        map.shopButton.checkButton = map.checkButton.gameObject;
        map.shopButton.rerollButton = rerollObject;
        map.shopPopout = FirstScene.Node(root, "ShopPopout", false);
        map.shopPopout.AddComponent<ObjectFadeInOutAnimations>();
        map.shopButton.shopInfoPopout = map.shopPopout;

        Transform popout = map.shopPopout.transform;
        map.shop = FirstScene.Node(popout, "NormalShop").AddComponent<NormalShop>();
        Transform shop = map.shop.transform;
        map.shop.titleText = FirstScene.Text(shop, "TitleText");
        map.shop.percentagesText1 = FirstScene.Text(shop, "PercentagesText1");
        map.shop.percentagesText2 = FirstScene.Text(shop, "PercentagesText2");
        map.shop.upgradeCostText = FirstScene.Text(shop, "UpgradeCostText");
        map.shop.retreatCostText = FirstScene.Text(shop, "RetreatCostText");
        map.shop.retreatBar = FirstScene.Node(shop, "RetreatBar");
        // The shop writes to the shop button's own label and uses the same gold counter as the top
        // bar.
        map.shop.shopButtonText = map.shopButton.shopButtonText;
        map.shop.goldCounter = map.goldCounter;

        // ShopInfo is added first, so a shop click toggles the popout before the advanced items
        // run their checks in AdvancedSkills order.
        map.shopClick.AddListener(map.shopButton.ShopInfo);
        for (int i = 0; i < AdvancedSkills.Length; i++)
        {
            UIAdvancedItem item = FirstScene.Node(popout, "Advanced" + AdvancedSkills[i]).AddComponent<UIAdvancedItem>();
            item.skillNameString = AdvancedSkills[i];
            item.goldCounter = map.goldCounter;
            item.tooltip = tooltipItem;
            item.itemImage = Image(item.transform, "ItemImage");
            item.buttonText = FirstScene.Text(item.transform, "ButtonText");
            map.advancedItems[i] = item;
            // UIAdvancedItem.CheckUnlocked is called by nothing in code: the shop button's click runs it.
            map.shopClick.AddListener(item.CheckUnlocked);
        }

        // The tutorial is handed the same button objects built above, and its five info panels are
        // made with false like the popouts.
        TutorialManagerEventScene tutorial = FirstScene.Node(root, "TutorialManager").AddComponent<TutorialManagerEventScene>();
        tutorial.shopInfoButton = shopObject;
        tutorial.rerollButton = rerollObject;
        tutorial.baseButton = baseButton;
        tutorial.dwarfButton = map.checkButton.gameObject;
        tutorial.infoPanelDwarves = FirstScene.Node(root, "InfoPanelDwarves", false);
        tutorial.infoPanelEventPhase = FirstScene.Node(root, "InfoPanelEventPhase", false);
        tutorial.infoPanelRecruit = FirstScene.Node(root, "InfoPanelRecruit", false);
        tutorial.infoPanelReroll = FirstScene.Node(root, "InfoPanelReroll", false);
        tutorial.infoPanelBattle = FirstScene.Node(root, "InfoPanelBattle", false);

        // Activating the canvas wakes every component at once, each already holding its
        // references.
        canvas.SetActive(true);
        return map;
    }

    /// <summary>
    /// Builds one card. The card's object gets an image, a canvas group, a ButtonCreator and an
    /// EventButton, plus an EnemyPanel child and a CardObjects child that holds the card's texts
    /// and its buy and recruit panels.
    /// </summary>
    private static ButtonCreator Card(Transform root, int number, MapScene map, GameObject enemy, TooltipItem tooltipItem)
    {
        GameObject cardObject = FirstScene.Node(root, "Card" + number);
        cardObject.AddComponent<Image>();
        cardObject.AddComponent<CanvasGroup>();
        ButtonCreator card = cardObject.AddComponent<ButtonCreator>();
        card.buttonNumber = number;
        card.characterPrefab = enemy;
        card.goldCounter = map.goldCounter;
        EventButton eventButton = cardObject.AddComponent<EventButton>();
        // Sprites come from Resources under Sprites/; Resources.Load gives null for a name it
        // cannot find.
        eventButton.cardSpriteBack = Sprite("CardBack");
        eventButton.cardSpriteItem = Sprite("CardItem");
        eventButton.cardSpriteBattle = Sprite("CardBattle");
        eventButton.cardSpriteRecruit = Sprite("CardRecruit");
        eventButton.cardSpriteItemLocked = Sprite("CardItemLocked");
        eventButton.cardSpriteBattleSelected = Sprite("CardBattleSelected");

        // The enemy previews are built while the card's face is hidden, so their panel sits beside it.
        card.characterPanel = FirstScene.Node(cardObject.transform, "EnemyPanel").transform;
        // CardObjects is the parent of the card's face content, and the EventButton is given it as
        // a whole.
        eventButton.cardObjects = FirstScene.Node(cardObject.transform, "CardObjects");
        Transform objects = eventButton.cardObjects.transform;
        card.cardNameText = FirstScene.Text(objects, "CardNameText");
        card.buttonText = FirstScene.Text(objects, "ButtonText");

        card.uIBuy = FirstScene.Node(objects, "UIBuy").AddComponent<UIBuy>();
        card.uIBuy.borderImage = Image(card.uIBuy.transform, "Border");
        card.uIBuy.spriteImage = Image(card.uIBuy.transform, "Sprite");
        card.uIBuy.itemCost = FirstScene.Text(card.uIBuy.transform, "ItemCost");
        card.uIBuy.tooltip = tooltipItem;

        card.uIRecruit = FirstScene.Node(objects, "UIRecruit").AddComponent<UIRecruit>();
        // The recruit panel gets the seven part images plus a cost image and text that are not
        // stored in any field here.
        Parts(card.uIRecruit.transform);
        Image(card.uIRecruit.transform, "RecruitCost");
        FirstScene.Text(card.uIRecruit.transform, "RecruitCostText");
        return card;
    }

    /// <summary>The enemy preview prefab: portrait parts, a light and the squad counter.</summary>
    private static GameObject EnemyPreview()
    {
        // Built inactive so UIEnemy does not wake on the template, then registered with
        // EngineHost, whose result is what the cards get as their prefab.
        GameObject enemy = new GameObject("EnemyPreview", typeof(RectTransform));
        enemy.SetActive(false);
        Parts(enemy.transform);
        FirstScene.Node(enemy.transform, "Light").AddComponent<Light2D>();
        FirstScene.Text(enemy.transform, "Counter");
        enemy.AddComponent<UIEnemy>();
        return EngineHost.RegisterPrefab(enemy);
    }

    private static void Parts(Transform parent)
    {
        foreach (string part in s_parts)
        {
            Image(parent, part);
        }
    }

    /// <summary>
    /// Creates the named node, gives it a TooltipText child and only then adds the tooltip
    /// component T.
    /// </summary>
    private static T Tooltip<T>(Transform root, string name) where T : Component
    {
        GameObject tooltip = FirstScene.Node(root, name);
        FirstScene.Text(tooltip.transform, "TooltipText");
        return tooltip.AddComponent<T>();
    }

    private static Image Image(Transform parent, string name)
    {
        return FirstScene.Node(parent, name).AddComponent<Image>();
    }

    private static Sprite Sprite(string name)
    {
        return Resources.Load<Sprite>("Sprites/" + name);
    }
}
