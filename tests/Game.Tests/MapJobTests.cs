/*
 * Tests the map scene and its shop by driving them through MapScene, EngineHost and HallScenes,
 * then checking the gold, items, dwarfs, locks and save data in MainManager.Instance and the map's
 * texts. Every test starts a fresh clan with GameWorld.StartClan and sets any gold, level, skill,
 * item or dwarf it needs directly on the managers before or after opening the map. Clicks and
 * calls go through the scene's own components, and EngineHost.Step advances frames so that card
 * animations, panels and scene loads finish before the asserts. The tests cover buys, recruits,
 * artifacts, locks, rerolls, battle choice, shop tier, retreat charges and class items, and
 * refusals for lack of gold or space.
 */
using System;
using System.IO;
using System.Linq;
using BayatGames.SaveGameFree;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using Xunit;

public class MapJobTests
{
    /// <summary>
    /// Read fresh on each use, so asserts see the gold left after the clicks.
    /// </summary>
    private static int Gold => MainManager.Instance.gold;

    [Fact]
    public void J10_BuyAnItemFromAShopCard()
    {
        GameWorld.StartClan();
        MainManager.Instance.gold = 5000;
        MapScene map = MapScene.Open();
        Item offer = map.cards[0].uIBuy.item;
        int cost = ItemHelpers.Instance.GetItemTotalCost(offer);

        // The second click comes while the card still flies out: it deals nothing.
        MapScene.Click(map.events[0]);
        EngineHost.Step(5);
        MapScene.Click(map.events[0]);
        EngineHost.Step(60);

        // The gold drops by the cost once: an offer costing 300 would leave 4700. The clan's first
        // item plus the bought one make 2 items.
        Assert.Equal(5000 - cost, Gold);
        Assert.Equal(2, MainManager.Instance.playerItems.Count);
        Assert.Equal(2, MainManager.Instance.playerDwarfs.Count);
        Assert.False(MainManager.Instance.battleChosen);
        Assert.Equal(offer.title, MainManager.Instance.playerItems[1].title);
        // After the buy, card 0 holds a new deal: either another event or a different item.
        Assert.True(map.cards[0].eventNumber != 1 || map.cards[0].uIBuy.item != offer);
        // The inventory counter shows the item count out of 22 slots.
        Assert.Contains("2</color>/22", map.goldCounter.inventoryText.text);
        Assert.Contains((5000 - cost).ToString(), map.goldCounter.goldText.text);
    }

    [Fact]
    public void J11_RecruitADwarfFromARecruitCard()
    {
        GameWorld.StartClan();
        MapScene map = MapScene.Open();
        // Deal(2) gives the index of a card dealt as event 2, the recruit card used here.
        int card = map.Deal(2);
        Dwarf recruit = map.cards[card].uIRecruit.dwarf;
        int gold = Gold;

        MapScene.Click(map.events[card]);
        EngineHost.Step(60);

        // A recruit costs 100. The clan's two dwarfs plus the recruit make 3, and the recruit
        // takes id 3.
        Assert.Equal(gold - 100, Gold);
        Assert.Equal(3, MainManager.Instance.playerDwarfs.Count);
        Assert.Same(recruit, MainManager.Instance.playerDwarfs[2]);
        Assert.Equal(3, recruit.id);
        Assert.Contains("3</color>/10", map.goldCounter.dwarfText.text);
    }

    [Fact]
    public void J12_TakeTheFreeArtifactOnAnArtifactEvent()
    {
        GameWorld.StartClan();
        // Ten level-ups from the start leave level 11, where every card shows the artifact event
        // (3).
        for (int i = 1; i < 11; i++)
        {
            MainManager.Instance.IncreaseLevel();
        }
        MapScene map = MapScene.Open();
        Assert.All(map.cards, card => Assert.Equal(3, card.eventNumber));
        Item artifact = map.cards[1].uIBuy.item;

        MapScene.Click(map.events[1]);
        EngineHost.Step(60);

        // Taking the artifact is free, so the starting 500 gold stays.
        Assert.Equal(500, Gold);
        Item taken = MainManager.Instance.playerItems.Last();
        Assert.Equal("Artifact", taken.type);
        Assert.Equal(artifact.title, taken.title);
        // The pick is saved: the save records level 11 as lastArtifactPicked and holds two items.
        // null is the default returned when nothing loads.
        SaveDataManager.GameData saved = SaveGame.Load<SaveDataManager.GameData>("gameData1.save", null);
        Assert.Equal(11, saved.lastArtifactPicked);
        Assert.Equal(2, saved.playerItems.Count);
        Assert.All(map.cards, card => Assert.NotEqual(3, card.eventNumber));
    }

    [Fact]
    public void J13_ALockedCardKeepsItsOfferOverRerollsAndReentryUntilUnlocked()
    {
        GameWorld.StartClan();
        MapScene map = MapScene.Open();
        Item kept = map.cards[0].uIBuy.item;
        Item other = map.cards[1].uIBuy.item;

        // A right click locks card 0, which lands in lockedItems[1]. The reroll then changes only
        // the unlocked cards.
        MapScene.Click(map.events[0], PointerEventData.InputButton.Right);
        map.reroll.Reroll();
        EngineHost.Step(45);

        Assert.Same(kept, MainManager.Instance.lockedItems[1]);
        Assert.Same(kept, map.cards[0].uIBuy.item);
        Assert.True(map.cards[1].eventNumber != 1 || map.cards[1].uIBuy.item != other);

        // Back on the map (after a battle) the card is rebuilt from the lock.
        SceneManager.LoadScene(MapScene.BuildIndex);
        // Forty frames let the map scene reload. The old map reference belongs to the unloaded
        // scene, so the current one is fetched.
        EngineHost.Step(40);
        map = MapScene.Current;
        Assert.Same(kept, map.cards[0].uIBuy.item);

        // A left click buys the locked card, and the lock is cleared at once with no frame
        // stepped.
        MapScene.Click(map.events[0]);
        Assert.Null(MainManager.Instance.lockedItems[1]);
    }

    [Fact]
    public void J14_TheRerollKeyAsksBeforeLosingAnArtifactAndTheConfirmRerolls()
    {
        GameWorld.StartClan();
        for (int i = 1; i < 11; i++)
        {
            MainManager.Instance.IncreaseLevel();
        }
        MapScene map = MapScene.Open();
        Item[] before = map.cards.Select(card => card.uIBuy.item).ToArray();
        // At level 11 a reroll costs 250, shown in the cost text.
        Assert.Contains(">250<", map.reroll.costText.text);

        // The key comes from the player's keybindings. Holding it for one frame opens the confirm
        // popout and spends nothing yet.
        EngineHost.PressKey(SaveDataManager.Instance.playerSettings.keybindings["RerollKey"]);
        EngineHost.Step();
        EngineHost.ReleaseKey(SaveDataManager.Instance.playerSettings.keybindings["RerollKey"]);
        Assert.True(map.rerollPopout.activeSelf);
        Assert.Equal(500, Gold);

        // Confirming charges 500 - 250 = 250 and deals a new item on all three cards.
        map.rerollConfirm.Invoke();
        EngineHost.Step(45);

        Assert.False(map.rerollPopout.activeSelf);
        Assert.Equal(250, Gold);
        for (int i = 0; i < 3; i++)
        {
            Assert.NotSame(before[i], map.cards[i].uIBuy.item);
        }
    }

    [Fact]
    public void J15_ChoosingABattleCardStoresTheArmyAndOpensPreparation()
    {
        GameWorld.StartClan();
        MapScene map = MapScene.Open();
        // Deal(0) gives a battle card. Its army size is the sum of the amounts of its enemy
        // groups.
        int card = map.Deal(0);
        int army = map.cards[card].uIEnemys.Sum(enemy => enemy.enemyAmount);

        MapScene.Click(map.events[card]);
        // Two frames load scene 2, whose HallScenes builder provides the headline read below.
        EngineHost.Step(2);

        Assert.True(SceneManager.GetSceneByBuildIndex(2).isLoaded);
        Assert.Equal("prepare for battle", HallScenes.Inventory.headline.text);
        Assert.True(MainManager.Instance.battleChosen);
        Assert.Equal(MainManager.BattleType.Orc, MainManager.Instance.battleType);
        Assert.True(army > 0);
        // The orcs are numbered 0 to army - 1, one per enemy.
        Assert.Equal(Enumerable.Range(0, army), MainManager.Instance.enemyOrcs.Select(orc => orc.id));
    }

    [Fact]
    public void J16_UpgradeTheShopTier()
    {
        GameWorld.StartClan();
        MainManager.Instance.gold = 1000;
        MapScene map = MapScene.Open();

        // Opens the shop panel. Twenty frames let it appear before its texts are read.
        map.shopClick.Invoke();
        EngineHost.Step(20);
        Assert.Contains(">800<", map.shop.upgradeCostText.text);
        map.shop.ShopUpgrade();

        Assert.Equal(2, (int)MainManager.Instance.shopTier);
        // Going from tier 1 to tier 2 costs 800, so 1000 - 800 = 200. The next tier is then priced
        // at 1200.
        Assert.Equal(200, Gold);
        Assert.Contains(">2</color>", map.shop.titleText.text);
        Assert.Contains(">1200<", map.shop.upgradeCostText.text);
        Assert.Contains(">200<", map.goldCounter.goldText.text);
    }

    [Fact]
    public void J17_RefillTheRetreatCharges()
    {
        GameWorld.StartClan();
        MapScene map = MapScene.Open();
        // With no charges the shop button text is not white. A full refill turns it white.
        Assert.NotEqual(Color.white, map.shopButton.shopButtonText.color);

        map.shopClick.Invoke();
        EngineHost.Step(20);
        Assert.Contains(">75<", map.shop.retreatCostText.text);
        map.shop.BuyRetreat();

        Assert.Equal(5, MainManager.Instance.GetRetreatCharges());
        // A refill costs 75 of the starting 500. It leaves 5 charges and a full retreat bar (scale
        // x of 1 within 3 decimals).
        Assert.Equal(425, Gold);
        Assert.Equal(1f, map.shop.retreatBar.transform.localScale.x, 3);
        Assert.Equal(Color.white, map.shopButton.shopButtonText.color);
    }

    [Fact]
    public void J18_BuyTheClassUnlockItemOfAnUnlockedSkill()
    {
        GameWorld.StartClan();
        // With the Paladin skill unlocked, advancedItems[0] can be bought. advancedItems[1] stays
        // locked, and its buy is refused with the gold untouched.
        SkillTreeManager.Instance.skillData[SkillTree.SkillName.Paladin] = 1;
        MainManager.Instance.gold = 6000;
        MapScene map = MapScene.Open();

        map.shopClick.Invoke();
        EngineHost.Step(20);
        map.advancedItems[1].BuyItem();
        Assert.Equal(6000, Gold);
        map.advancedItems[0].BuyItem();

        // The unlocked class item costs 5000: 6000 - 5000 = 1000.
        Assert.Equal(1000, Gold);
        Assert.Equal("Sentry of Heaven", MainManager.Instance.playerItems.Last().title);
        Assert.Equal("buy", map.advancedItems[0].buttonText.text);
        Assert.Equal("locked", map.advancedItems[1].buttonText.text);
    }

    [Fact]
    public void NotEnoughGoldRefusesAndKeepsTheGold()
    {
        GameWorld.StartClan();
        SkillTreeManager.Instance.skillData[SkillTree.SkillName.Paladin] = 1;
        // 20 gold is below every price tried here: the card, the shop upgrade, the refill and the
        // class item.
        MainManager.Instance.gold = 20;
        MapScene map = MapScene.Open();
        Item offer = map.cards[0].uIBuy.item;

        MapScene.Click(map.events[0]);
        map.shopClick.Invoke();
        EngineHost.Step(60);
        map.shop.ShopUpgrade();
        map.shop.BuyRetreat();
        map.advancedItems[0].BuyItem();

        Assert.Equal(20, Gold);
        Assert.Single(MainManager.Instance.playerItems);
        Assert.Same(offer, map.cards[0].uIBuy.item);
        Assert.Equal(1, (int)MainManager.Instance.shopTier);
        // Each refusal leaves the clan as it started: one item, tier 1, no retreat charges, and
        // the same offer on card 0.
        Assert.Equal(0, MainManager.Instance.GetRetreatCharges());
    }

    [Fact]
    public void AFullInventoryRefusesABuy()
    {
        GameWorld.StartClan();
        SkillTreeManager.Instance.skillData[SkillTree.SkillName.Paladin] = 1;
        MainManager.Instance.gold = 10000;
        // Pads the inventory to 22 items, the capacity shown in the inventory counter.
        while (MainManager.Instance.playerItems.Count < 22)
        {
            MainManager.Instance.playerItems.Add(ItemHelpers.Instance.GetItem("Golden Shield", "normal"));
        }
        MapScene map = MapScene.Open();

        MapScene.Click(map.events[0]);
        map.shopClick.Invoke();
        EngineHost.Step(60);
        map.advancedItems[0].BuyItem();

        Assert.Equal(10000, Gold);
        Assert.Equal(22, MainManager.Instance.playerItems.Count);
        // A red count marks a full inventory.
        Assert.Contains("<color=red>22</color>/22", map.goldCounter.inventoryText.text);
    }

    [Fact]
    public void TenDwarfsRefuseARecruit()
    {
        GameWorld.StartClan();
        MapScene map = MapScene.Open();
        // The recruit card is dealt before the roster is padded to ten with copies of the first
        // dwarf.
        int card = map.Deal(2);
        while (MainManager.Instance.playerDwarfs.Count < 10)
        {
            MainManager.Instance.playerDwarfs.Add(new Dwarf(MainManager.Instance.playerDwarfs[0]));
        }
        MainManager.Instance.gold = 10000;

        MapScene.Click(map.events[card]);
        EngineHost.Step(60);

        Assert.Equal(10000, Gold);
        Assert.Equal(10, MainManager.Instance.playerDwarfs.Count);
    }

    [Fact]
    public void ARerollWithEveryCardLockedOrChosenDoesNothing()
    {
        GameWorld.StartClan();
        MapScene map = MapScene.Open();
        // One battle card makes the reroll cost gold; a second could not stay chosen beside it.
        while (map.cards.Count(card => card.eventNumber == 0) != 1)
        {
            map.reroll.ReduceGoldAndReroll();
            EngineHost.Step(45);
        }
        foreach (EventButton card in map.events)
        {
            // Right-clicking every card leaves none free for the reroll below.
            MapScene.Click(card, PointerEventData.InputButton.Right);
        }
        Item[] offers = map.cards.Select(card => card.uIBuy.item).ToArray();
        int gold = Gold;

        map.reroll.Reroll();
        EngineHost.Step(45);

        // With no card free, the reroll charges nothing and deals nothing.
        Assert.Equal(gold, Gold);
        Assert.Equal(offers, map.cards.Select(card => card.uIBuy.item).ToArray());
        Assert.Single(map.cards, card => card.eventNumber == 0);
    }

    [Fact]
    public void ARefillAtFullChargesDoesNothing()
    {
        GameWorld.StartClan();
        MainManager.Instance.IncreaseRetreatCharges(5);
        MapScene map = MapScene.Open();
        map.shopClick.Invoke();
        EngineHost.Step(20);
        // BuyRetreat's refusal message goes to Console. Standard output is swapped for a
        // StringWriter and restored in finally, even if the call throws.
        TextWriter console = Console.Out;
        StringWriter log = new StringWriter();
        Console.SetOut(log);
        try
        {
            map.shop.BuyRetreat();
        }
        finally
        {
            Console.SetOut(console);
        }

        Assert.Equal("Charges already full!", log.ToString().Trim());
        Assert.Equal(500, Gold);
        Assert.Equal(5, MainManager.Instance.GetRetreatCharges());
    }

    [Fact]
    public void TheRerollCostRisesWithTheLevel()
    {
        GameWorld.StartClan();
        // Index 0 is unused. costs[level] holds the cost read at that level, before the level-up.
        int[] costs = new int[26];
        for (int level = 1; level <= 25; level++)
        {
            costs[level] = MainManager.Instance.GetCurrentRerollCosts();
            MainManager.Instance.IncreaseLevel();
        }

        // These are the costs at levels 1, 5, 20 and 25.
        Assert.Equal(15, costs[1]);
        Assert.Equal(20, costs[5]);
        Assert.Equal(30, costs[20]);
        Assert.Equal(40, costs[25]);
    }
}
