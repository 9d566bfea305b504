using System.Collections.Generic;
using BayatGames.SaveGameFree;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class BattleJobTests
{
    private static MainManager Main => MainManager.Instance;

    private static bool Loaded(int buildIndex) => SceneManager.GetSceneByBuildIndex(buildIndex).isLoaded;

    private static T Find<T>() where T : Object => Object.FindObjectOfType<T>();

    private static Item NewItem(string title) => ItemHelpers.Instance.GetItem(title, "normal", false);

    [Fact]
    public void J25_GoToWarFromBattlePreparation()
    {
        BattleScenes.StartClan();
        HallScenes.InventoryScene preparation = HallScenes.OpenInventory();
        Assert.False(preparation.toWarButton.activeSelf);
        preparation.buttons.ButtonToWar();
        EngineHost.Step();
        Assert.False(Loaded(BattleScenes.BattlefieldIndex));

        BattleScenes.ChooseOrcBattle(1);
        preparation.buttons.ButtonToWar();
        Assert.False(Main.battleChosen);
        Assert.Equal(1, SaveGame.Load("checksumData1.save", new SaveDataManager.ChecksumData()).deserterCounter);
        EngineHost.Step(3);

        Assert.True(Loaded(BattleScenes.BattlefieldIndex));
        Assert.False(Loaded(HallScenes.InventoryIndex));
        Assert.False(Loaded((int)MainManager.Scenes.MAP));
        Assert.Equal(2, BattleScenes.Team(true).teamMembersCombat.Count);
        Assert.Single(BattleScenes.Team(false).teamMembersCombat);
    }

    [Fact]
    public void J27_FightABattleToItsEndWithPauseAndSpeed()
    {
        BattleScenes.StartClan();
        Random.InitState(1);
        Main.playerDwarfs[1].GiveItem(NewItem("Bow of Wrath"));
        BattleScenes.ChooseOrcBattle(1);
        int gold = Main.gold;
        BattleManager battle = BattleScenes.GoToWar();
        TeamManager dwarfs = BattleScenes.Team(true), orcs = BattleScenes.Team(false);

        battle.PauseButton();
        Vector3 position = dwarfs.teamMembersCombat[0].transform.position;
        EngineHost.Step(30);
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal(position, dwarfs.teamMembersCombat[0].transform.position);
        battle.PauseButton();
        for (int i = 0; i < 3; i++)
        {
            battle.SpeedButtonRight();
        }
        EngineHost.Step();
        // The first minute is capped at step 3, twice the normal speed.
        Assert.Equal(2f, Time.timeScale);
        Assert.Equal("2", battle.speedText.text);

        BattleScenes.StepUntilLoaded(BattleScenes.ResultsIndex, 3000);
        EngineHost.Step();

        Assert.True(Loaded(BattleScenes.ResultsIndex));
        Assert.True(orcs.teamMembersCombat.TrueForAll(c => c.dwarfStats.isDead) || dwarfs.teamMembersCombat.TrueForAll(c => c.dwarfStats.isDead));
        Assert.Equal(gold + orcs.totalBounty, (int)Main.gold);
        Assert.Equal(1, Main.totalBattleStats["exp"]);
        // The spear struck in melee, the bow's arrows flew and hit.
        Assert.True(Main.battleStats[Main.playerDwarfs[0].id]["damageDealt"] > 0);
        Assert.True(Main.battleStats[Main.playerDwarfs[1].id]["damageDealt"] > 0);
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void J28_RetreatWithTheWhiteFlag()
    {
        BattleScenes.StartClan();
        BattleScenes.ChooseOrcBattle(1);
        Main.IncreaseRetreatCharges(5);
        BattleManager battle = BattleScenes.GoToWar();
        Assert.True(battle.retreatButton.activeSelf);

        battle.RetreatButton();
        Assert.False(battle.retreatButton.activeSelf);
        EngineHost.Step(3 * 60);
        Assert.False(Loaded(BattleScenes.ResultsIndex));
        BattleScenes.StepUntilLoaded(BattleScenes.ResultsIndex, 120);
        EngineHost.Step();

        Assert.Equal(0, Main.totalBattleStats["exp"]);
        Assert.Equal("battle retreat", Find<LootLayoutCreator>().lootText.text);
        Assert.Equal(1, (int)Main.level);
        Find<ButtonsResultScene>().OkButton();
        Assert.True(Loaded((int)MainManager.Scenes.MAP));
        Assert.Equal(0, Main.GetRetreatCharges());
    }

    [Fact]
    public void RetreatWithFewerThanFiveChargesIsRefused()
    {
        BattleScenes.StartClan();
        BattleScenes.ChooseOrcBattle(1);
        Main.IncreaseRetreatCharges(4);
        BattleManager battle = BattleScenes.GoToWar();
        Assert.False(battle.retreatButton.activeSelf);

        battle.RetreatButton();
        EngineHost.Step(5 * 60);

        Assert.False(Loaded(BattleScenes.ResultsIndex));
        Assert.Equal(4, Main.GetRetreatCharges());
    }

    [Fact]
    public void J29_ViewTheResultsAndCollectTheLoot()
    {
        BattleScenes.StartClan();
        Dwarf survivor = Main.playerDwarfs[0], fallen = Main.playerDwarfs[1];
        int stamina = survivor.stats["Stamina"];
        Main.SetPlayerDwarfHasFallen(fallen.id);
        int items = Main.playerItems.Count;

        BattleScenes.EndBattle(6, new List<Item> { NewItem("Battle Axe") });
        EngineHost.Step();

        // 6 exp: 5 for level 2, 1 left; the knight grows in stamina; the fallen dwarf gains nothing.
        Assert.Equal(2, (int)survivor.level);
        Assert.Equal(1, (int)survivor.exp);
        Assert.Equal(stamina + 1, survivor.stats["Stamina"]);
        Assert.True(survivor.CompareChecksum());
        Assert.Equal(1, (int)fallen.level);
        Assert.Equal(2, (int)Main.level);
        Assert.Equal(2, SaveGame.Load("gameData1.save", new SaveDataManager.GameData()).level);
        Find<DwarfItem>().OnPointerEnter(HallScenes.Click());
        Assert.NotNull(GameObject.Find("TooltipStats"));

        Find<ButtonsResultScene>().OkButton();
        Assert.True(Loaded((int)MainManager.Scenes.MAP));
        Assert.Equal(items + 1, Main.playerItems.Count);
        Assert.Equal("Battle Axe", Main.playerItems[items].title);
        Assert.False(fallen.hasFallen);
        Assert.Equal(1, Main.GetRetreatCharges());
    }

    [Fact]
    public void AWipedClanIsGameOver()
    {
        BattleScenes.StartClan();
        foreach (Dwarf dwarf in Main.playerDwarfs)
        {
            Main.SetPlayerDwarfHasFallen(dwarf.id);
        }
        BattleScenes.EndBattle(1, new List<Item>());
        EngineHost.Step();

        Assert.True(Main.isGameOver());
        Assert.Equal(1, (int)Main.level);
        Assert.False(Find<UIManager>().lootLayout.activeSelf);
        Assert.Equal(0, SaveGame.Load("gameData1.save", new SaveDataManager.GameData()).level);

        Find<ButtonsResultScene>().OkButton();
        Assert.True(Loaded(0));
        Assert.False(Loaded(BattleScenes.ResultsIndex));
        Assert.False(Main.isGameOver());
        Assert.All(Main.playerDwarfs, dwarf => Assert.Equal(0, (int)dwarf.exp));
    }

    [Fact]
    public void J30_SellAllTheLootOnTheResults()
    {
        BattleScenes.StartClan();
        List<Item> loot = new List<Item> { NewItem("Battle Axe"), NewItem("Warhammer") };
        // A third of each item's price, rounded down item by item: 110 / 3 + 100 / 3.
        int value = 36 + 33;
        int gold = Main.gold, items = Main.playerItems.Count;
        BattleScenes.EndBattle(1, loot);
        EngineHost.Step();
        LootLayoutCreator lootLayout = Find<LootLayoutCreator>();
        Assert.EndsWith(": " + value + "</color>", lootLayout.lootValueText.text);

        lootLayout.SellButton();
        Assert.Equal(gold + value, (int)Main.gold);
        Assert.Empty(Main.loot);
        Assert.EndsWith(": 0</color>", lootLayout.lootValueText.text);
        Assert.All(lootLayout.GetComponentsInChildren<UILootItem>(), slot => Assert.Null(slot.item));
        lootLayout.SellButton();
        Assert.Equal(gold + value, (int)Main.gold);

        Find<ButtonsResultScene>().OkButton();
        Assert.Equal(items, Main.playerItems.Count);
    }

    [Fact]
    public void J35_StartARaidFromTheRaidScreenAndFightTheBoss()
    {
        BattleScenes.StartClan();
        Random.InitState(1);
        for (int i = 0; i < 50; i++)
        {
            Main.IncreaseLevel();
        }
        SaveDataManager.Instance.globalData.unlockedHalls.Add("raid");
        HallScenes.OpenInventory().map.ButtonRaid();
        EngineHost.Step();
        Assert.True(Loaded(BattleScenes.RaidIndex));
        Assert.False(Loaded(HallScenes.InventoryIndex));
        BossPanel raids = Find<BossPanel>();
        Assert.True(raids.bosses[0].activeSelf);
        Assert.False(raids.bosses[1].activeSelf);
        BossInfo caveTroll = raids.bosses[0].GetComponent<BossInfo>();
        Assert.Equal("Cave Troll", caveTroll.titleText.text);
        caveTroll.OnPointerEnter(HallScenes.Click());
        Find<RaidPassive>().OnPointerEnter(HallScenes.Click());
        Assert.NotNull(GameObject.Find("TooltipEnemy"));
        Assert.NotNull(GameObject.Find("TooltipInfo"));

        caveTroll.BattleTroll();
        EngineHost.Step(2);
        Assert.Equal("Cave Troll", Assert.Single(Main.enemyTrolls).name);
        Assert.Equal("prepare for battle", HallScenes.Inventory.headline.text);
        HallScenes.Inventory.buttons.ButtonToWar();
        Assert.Equal(5, Main.GetRetreatCharges());
        EngineHost.Step(3);
        TeamManager boss = BattleScenes.Team(false);
        Assert.IsType<TrollCombat>(Assert.Single(boss.teamMembersCombat));

        BattleManager.Instance.SpeedButtonRight();
        BattleManager.Instance.SpeedButtonRight();
        BattleScenes.StepUntilLoaded(BattleScenes.ResultsIndex, 3000);
        EngineHost.Step();
        Assert.True(Loaded(BattleScenes.ResultsIndex));
        // Two recruits fall to the troll.
        Assert.True(Main.isGameOver());
    }

    [Fact]
    public void DamageHandlerAppliesCritsBlocksAndReductions()
    {
        BattleScenes.StartClan();
        BattleScenes.ChooseOrcBattle(1);
        BattleScenes.GoToWar().PauseButton();
        DwarfCombat dwarf = BattleScenes.Team(true).teamMembersCombat[0], orc = BattleScenes.Team(false).teamMembersCombat[0];
        DwarfStats stats = dwarf.dwarfStats;
        stats.secondaryStats["blockChance"] = 0;
        stats.secondaryStats["dodgeChance"] = 0;
        stats.secondaryStats["damageReduction"] = 0;
        stats.resistances[DamageAndEffectContainer.DamageType.Normal] = 0;
        orc.dwarfStats.secondaryStats["critDamage"] = 150;
        DamageHandler handler = new DamageHandler(dwarf);
        DamageAndEffectContainer Hit(float dmg, bool crit = false) => new DamageAndEffectContainer(crit, dmg, new Vector2(-100f, 100f)) { attacker = orc };
        float health = stats.getCurrentHealth();

        Assert.Equal((false, 40f), handler.ReceiveDamage(Hit(40f)));
        Assert.Equal((false, 30f), handler.ReceiveDamage(Hit(20f, true)));
        Assert.Equal(health - 70f, stats.getCurrentHealth());
        Assert.Equal(70f, orc.combatStats.battleStats.damageAutoAttack);

        stats.secondaryStats["blockChance"] = 100;
        Assert.Equal((false, 0f), handler.ReceiveDamage(Hit(20f)));
        Assert.Equal(20f, dwarf.combatStats.battleStats.defenseBlocked);
        stats.secondaryStats["blockChance"] = 0;

        // Resistance and damage reduction multiply: 40 × 0.8 × 0.75; reduction stops at 95 %.
        stats.resistances[DamageAndEffectContainer.DamageType.Normal] = 20;
        stats.secondaryStats["damageReduction"] = 25;
        Assert.Equal(24f, handler.ReceiveDamage(Hit(40f)).Item2, 3);
        stats.resistances[DamageAndEffectContainer.DamageType.Normal] = 0;
        stats.secondaryStats["damageReduction"] = 200;
        Assert.Equal(2f, handler.ReceiveDamage(Hit(40f)).Item2, 3);

        stats.secondaryStats["damageReduction"] = 0;
        // The attacker's chance to poison goes onto a copy of the hit; the hit's own chance stays.
        orc.dwarfStats.secondaryStats["chanceToPoison"] = 10;
        DamageAndEffectContainer poisoning = Hit(1f);
        poisoning.debuffs.Add(StatusHandler.Debuff.Poisoned, new List<float> { 0f, 10f });
        handler.ReceiveDamage(poisoning);
        Assert.Equal(0f, poisoning.debuffs[StatusHandler.Debuff.Poisoned][0]);

        float left = stats.getCurrentHealth();
        (bool dead, float taken) = handler.ReceiveDamage(Hit(1000f));
        Assert.True(dead && stats.isDead);
        Assert.Equal(left, taken, 3);
    }

    [Fact]
    public void StatusHandlerStacksDebuffsAndRunsOutTheirDuration()
    {
        BattleScenes.StartClan();
        BattleScenes.ChooseOrcBattle(1);
        BattleScenes.GoToWar().PauseButton();
        DwarfCombat dwarf = BattleScenes.Team(true).teamMembersCombat[0], orc = BattleScenes.Team(false).teamMembersCombat[0];
        StatusHandler status = dwarf.statusHandler;

        // Poison stacks up to five, each adding the source's poison damage; the longer duration wins.
        for (int i = 0; i < 6; i++)
        {
            status.ApplyDebuff(StatusHandler.Debuff.Poisoned, 10f, orc);
        }
        Assert.Equal(5, status.CheckDebuffStacks(StatusHandler.Debuff.Poisoned));
        Assert.Equal(5 * orc.combatStats.GetPoisonDamage(), status.debuffs[StatusHandler.Debuff.Poisoned].tickAmount, 3);
        status.ApplyDebuff(StatusHandler.Debuff.Poisoned, 4f, orc);
        Assert.Equal(10f, status.debuffs[StatusHandler.Debuff.Poisoned].activeTimer);

        // A debuff lasts its duration in fixed steps, then is removed with its stacks.
        status.ApplyDebuff(StatusHandler.Debuff.Frozen, 0.5f, orc);
        for (int i = 0; i < 29; i++)
        {
            status.UpdateTimers();
        }
        Assert.True(status.HasDebuff(StatusHandler.Debuff.Frozen));
        for (int i = 0; i < 2; i++)
        {
            status.UpdateTimers();
        }
        Assert.False(status.HasDebuff(StatusHandler.Debuff.Frozen));
        for (int i = 0; i < 600; i++)
        {
            status.UpdateTimers();
        }
        Assert.False(status.HasDebuff(StatusHandler.Debuff.Poisoned));
        Assert.Equal(0, status.CheckDebuffStacks(StatusHandler.Debuff.Poisoned));
    }

    [Fact]
    public void DwarfGainsLevelsFromExpAndAFallenDwarfGainsNone()
    {
        Dwarf dwarf = new Dwarf(1, 1, "Thrain", new Dictionary<string, int> { { "Stamina", 20 } });
        Assert.Equal(5, dwarf.GetExpForNextLevel());

        // 12 exp: 5 to level 2, 6 to level 3, 1 left.
        Assert.Equal(2, dwarf.GainExp(12));
        Assert.Equal(3, (int)dwarf.level);
        Assert.Equal(1, (int)dwarf.exp);
        Assert.Equal(0, dwarf.GainExp(7));
        Assert.Equal(8, (int)dwarf.exp);

        dwarf.hasFallen = true;
        Assert.Equal(0, dwarf.GainExpBattle(100));
        Assert.Equal(3, (int)dwarf.level);
    }

    [Fact]
    public void EliteBattlesAndRaidsGrantGems()
    {
        BattleScenes.StartClan();
        int gems = SaveDataManager.Instance.globalData.gems;
        for (int i = 1; i < 10; i++)
        {
            Main.IncreaseLevel();
        }
        // Clearing battle 10 gives one gem.
        BattleScenes.EndBattle(1, new List<Item>());
        EngineHost.Step();
        Assert.Equal(11, (int)Main.level);
        Assert.Equal(gems + 1, SaveDataManager.Instance.globalData.gems);

        // Battle 11 gives none; in Death mode battle 20 gives 2 × 3.
        BattleScenes.EndBattle(1, new List<Item>());
        EngineHost.Step();
        Assert.Equal(gems + 1, SaveDataManager.Instance.globalData.gems);
        SaveDataManager.Instance.SetModeForClan("Death");
        for (int i = 12; i < 20; i++)
        {
            Main.IncreaseLevel();
        }
        BattleScenes.EndBattle(1, new List<Item>());
        EngineHost.Step();
        Assert.Equal(gems + 7, SaveDataManager.Instance.globalData.gems);

        // A won raid gives the boss's gems and the next raid instead of a level.
        Main.enemyTrolls.Add(EnemyDatabase.Instance.GetCaveTroll(50));
        Main.battleType = MainManager.BattleType.RaidTroll;
        BattleScenes.EndBattle(EnemyDatabase.TrollInfo.exp, new List<Item>());
        EngineHost.Step();
        Assert.Equal(21, (int)Main.level);
        Assert.Equal(1, (int)Main.raidLevel);
        Assert.Equal(gems + 7 + 3 * EnemyDatabase.TrollInfo.gems, SaveDataManager.Instance.globalData.gems);
    }
}
