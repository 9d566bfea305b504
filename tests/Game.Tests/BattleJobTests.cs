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
        GameWorld.StartClan();
        HallScenes.InventoryScene preparation = HallScenes.OpenInventory();
        // With no battle chosen the To War button is hidden, and pressing it anyway loads no
        // battlefield.
        Assert.False(preparation.toWarButton.activeSelf);
        preparation.buttons.ButtonToWar();
        EngineHost.Step();
        Assert.False(Loaded(BattleScenes.BattlefieldIndex));

        int army = BattleScenes.ChooseOrcBattle();
        // Leaving for war clears the choice and counts one departure in the first checksum file.
        HallScenes.Inventory.buttons.ButtonToWar();
        Assert.False(Main.battleChosen);
        Assert.Equal(1, SaveGame.Load("checksumData1.save", new SaveDataManager.ChecksumData()).deserterCounter);
        EngineHost.Step(3);

        Assert.True(Loaded(BattleScenes.BattlefieldIndex));
        Assert.False(Loaded(HallScenes.InventoryIndex));
        Assert.False(Loaded((int)MainManager.Scenes.MAP));
        // StartClan gives two dwarfs; the orc side has as many members as ChooseOrcBattle
        // returned.
        Assert.Equal(2, BattleScenes.Team(true).teamMembersCombat.Count);
        Assert.Equal(army, BattleScenes.Team(false).teamMembersCombat.Count);
    }

    [Fact]
    public void J27_FightABattleToItsEndWithPauseAndSpeed()
    {
        GameWorld.StartClan();
        // A fixed seed makes the rolls and the battle's outcome repeat from run to run.
        Random.InitState(1);
        Main.playerDwarfs[1].GiveItem(NewItem("Bow of Wrath"));
        int army = BattleScenes.ChooseOrcBattle();
        int gold = Main.gold;
        BattleManager battle = BattleScenes.GoToWar();
        TeamManager dwarfs = BattleScenes.Team(true), orcs = BattleScenes.Team(false);

        battle.PauseButton();
        Vector3 position = dwarfs.teamMembersCombat[0].transform.position;
        // While paused the time scale is 0, so thirty steps leave the first dwarf where it stood.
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

        // The battle must end within 3000 steps.
        BattleScenes.StepUntilLoaded(BattleScenes.ResultsIndex, 3000);
        EngineHost.Step();

        Assert.True(Loaded(BattleScenes.ResultsIndex));
        Assert.True(orcs.teamMembersCombat.TrueForAll(c => c.dwarfStats.isDead) || dwarfs.teamMembersCombat.TrueForAll(c => c.dwarfStats.isDead));
        // The gold grows by exactly the orcs' bounty, and the exp by one for each orc.
        Assert.Equal(gold + orcs.totalBounty, (int)Main.gold);
        Assert.Equal(army, Main.totalBattleStats["exp"]);
        // The spear struck in melee, the bow's arrows flew and hit.
        Assert.True(Main.battleStats[Main.playerDwarfs[0].id]["damageDealt"] > 0);
        Assert.True(Main.battleStats[Main.playerDwarfs[1].id]["damageDealt"] > 0);
        // The speed goes back to 1 once the battle is over.
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void J28_RetreatWithTheWhiteFlag()
    {
        GameWorld.StartClan();
        BattleScenes.ChooseOrcBattle();
        // Five charges are what a retreat needs; the next test shows four being refused.
        Main.IncreaseRetreatCharges(5);
        BattleManager battle = BattleScenes.GoToWar();
        Assert.True(battle.retreatButton.activeSelf);

        battle.RetreatButton();
        // The flag is spent at once, so it cannot be raised twice.
        Assert.False(battle.retreatButton.activeSelf);
        // The retreat is still under way after 3 * 60 steps and must end within 120 more.
        EngineHost.Step(3 * 60);
        Assert.False(Loaded(BattleScenes.ResultsIndex));
        BattleScenes.StepUntilLoaded(BattleScenes.ResultsIndex, 120);
        EngineHost.Step();

        // A retreat gives no exp, leaves the clan at level 1 and uses up all five charges.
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
        GameWorld.StartClan();
        BattleScenes.ChooseOrcBattle();
        Main.IncreaseRetreatCharges(4);
        BattleManager battle = BattleScenes.GoToWar();
        // With four charges the button stays hidden, and calling RetreatButton anyway neither
        // retreats nor spends a charge.
        Assert.False(battle.retreatButton.activeSelf);

        battle.RetreatButton();
        EngineHost.Step(5 * 60);

        Assert.False(Loaded(BattleScenes.ResultsIndex));
        Assert.Equal(4, Main.GetRetreatCharges());
    }

    [Fact]
    public void J29_ViewTheResultsAndCollectTheLoot()
    {
        GameWorld.StartClan();
        Dwarf survivor = Main.playerDwarfs[0], fallen = Main.playerDwarfs[1];
        // One exp short of level 2.
        survivor.GainExp(4);
        int stamina = survivor.stats["Stamina"];
        int items = Main.playerItems.Count;
        int army = BattleScenes.ChooseOrcBattle();
        BattleScenes.GoToWar();
        // The fall is set before the end of the battle, so this dwarf takes no share.
        Main.SetPlayerDwarfHasFallen(fallen.id);

        BattleScenes.EndBattle(NewItem("Battle Axe"));
        EngineHost.Step();

        // One exp an orc: the first reaches level 2, the rest is kept; the knight grows in stamina; the
        // fallen dwarf gains nothing.
        Assert.Equal(2, (int)survivor.level);
        // Level 2 takes five exp: 4 + army − 5 leaves army − 1.
        Assert.Equal(army - 1, (int)survivor.exp);
        Assert.Equal(stamina + 1, survivor.stats["Stamina"]);
        // The checksum still matches after the level and stamina change.
        Assert.True(survivor.CompareChecksum());
        Assert.Equal(1, (int)fallen.level);
        Assert.Equal(2, (int)Main.level);
        // The clan's new level is written to the first game save at once.
        Assert.Equal(2, SaveGame.Load("gameData1.save", new SaveDataManager.GameData()).level);
        Find<DwarfItem>().OnPointerEnter(HallScenes.Click());
        Assert.NotNull(GameObject.Find("TooltipStats"));

        Find<ButtonsResultScene>().OkButton();
        Assert.True(Loaded((int)MainManager.Scenes.MAP));
        // The loot joins the player's items only when OK is pressed, and then at the end of the
        // list.
        Assert.Equal(items + 1, Main.playerItems.Count);
        Assert.Equal("Battle Axe", Main.playerItems[items].title);
        // OK also lifts the fall, and the win leaves one retreat charge, starting from none.
        Assert.False(fallen.hasFallen);
        Assert.Equal(1, Main.GetRetreatCharges());
    }

    [Fact]
    public void AWipedClanIsGameOver()
    {
        GameWorld.StartClan();
        BattleScenes.ChooseOrcBattle();
        BattleScenes.GoToWar();
        foreach (Dwarf dwarf in Main.playerDwarfs)
        {
            Main.SetPlayerDwarfHasFallen(dwarf.id);
        }
        BattleScenes.EndBattle();
        EngineHost.Step();

        // A wiped clan gains no level, shows no loot and saves level 0.
        Assert.True(Main.isGameOver());
        Assert.Equal(1, (int)Main.level);
        Assert.False(Find<UIManager>().lootLayout.activeSelf);
        Assert.Equal(0, SaveGame.Load("gameData1.save", new SaveDataManager.GameData()).level);

        Find<ButtonsResultScene>().OkButton();
        // OK then returns to scene 0, clears the game over and resets every dwarf's exp.
        Assert.True(Loaded(0));
        Assert.False(Loaded(BattleScenes.ResultsIndex));
        Assert.False(Main.isGameOver());
        Assert.All(Main.playerDwarfs, dwarf => Assert.Equal(0, (int)dwarf.exp));
    }

    [Fact]
    public void J30_SellAllTheLootOnTheResults()
    {
        GameWorld.StartClan();
        // A third of each item's price, rounded down item by item: 110 / 3 + 100 / 3.
        int value = 36 + 33;
        int items = Main.playerItems.Count;
        BattleScenes.ChooseOrcBattle();
        BattleScenes.GoToWar();
        BattleScenes.EndBattle(NewItem("Battle Axe"), NewItem("Warhammer"));
        EngineHost.Step();
        int gold = Main.gold;
        LootLayoutCreator lootLayout = Find<LootLayoutCreator>();
        // The total is shown at the end of the text, as ": 69</color>".
        Assert.EndsWith(": " + value + "</color>", lootLayout.lootValueText.text);

        lootLayout.SellButton();
        Assert.Equal(gold + value, (int)Main.gold);
        Assert.Empty(Main.loot);
        Assert.EndsWith(": 0</color>", lootLayout.lootValueText.text);
        Assert.All(lootLayout.GetComponentsInChildren<UILootItem>(), slot => Assert.Null(slot.item));
        // A second sale finds no loot and adds no gold.
        lootLayout.SellButton();
        Assert.Equal(gold + value, (int)Main.gold);

        Find<ButtonsResultScene>().OkButton();
        // Sold loot never reaches the player's items.
        Assert.Equal(items, Main.playerItems.Count);
    }

    [Fact]
    public void J35_StartARaidFromTheRaidScreenAndFightTheBoss()
    {
        GameWorld.StartClan();
        Random.InitState(1);
        // Fifty raises from level 1 give level 51, as in the gem test below.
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
        // Only the first boss is open.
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

        // The troll's sword wave travels left, toward the dwarfs.
        Resources.Load<GameObject>("Prefabs/SpecialEffect").GetComponent<Animator>().runtimeAnimatorController.animationClips = new[] { new AnimationClip { name = "troll_sword_effect", length = 1f } };
        SpecialEffectBehavior wave = null;
        // Up to 3000 steps for the troll's first wave.
        for (int i = 0; i < 3000 && wave == null; i++)
        {
            EngineHost.Step();
            wave = Find<SpecialEffectBehavior>();
        }
        Assert.Equal("troll_sword_effect", wave.specialEffectName);
        float waveX = wave.transform.position.x;
        EngineHost.Step(10);
        Assert.True(wave.transform.position.x < waveX);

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
        GameWorld.StartClan();
        BattleScenes.ChooseOrcBattle();
        BattleScenes.GoToWar().PauseButton();
        DwarfCombat dwarf = BattleScenes.Team(true).teamMembersCombat[0], orc = BattleScenes.Team(false).teamMembersCombat[0];
        DwarfStats stats = dwarf.dwarfStats;
        // No block, dodge, reduction or resistance, so each hit lands in full unless the test sets
        // one.
        stats.secondaryStats["blockChance"] = 0;
        stats.secondaryStats["dodgeChance"] = 0;
        stats.secondaryStats["damageReduction"] = 0;
        stats.resistances[DamageAndEffectContainer.DamageType.Normal] = 0;
        // A crit of 150 %: the 20 below becomes 30.
        orc.dwarfStats.secondaryStats["critDamage"] = 150;
        DamageHandler handler = new DamageHandler(dwarf);
        DamageAndEffectContainer Hit(float dmg, bool crit = false) => new DamageAndEffectContainer(crit, dmg, new Vector2(-100f, 100f)) { attacker = orc };
        float health = stats.getCurrentHealth();

        Assert.Equal((false, 40f), handler.ReceiveDamage(Hit(40f)));
        Assert.Equal((false, 30f), handler.ReceiveDamage(Hit(20f, true)));
        // 40 + 30 = 70 comes off the health, and the same 70 counts as the orc's auto-attack
        // damage.
        Assert.Equal(health - 70f, stats.getCurrentHealth());
        Assert.Equal(70f, orc.combatStats.battleStats.damageAutoAttack);

        stats.secondaryStats["blockChance"] = 100;
        // A full block takes nothing but counts the 20 as blocked.
        Assert.Equal((false, 0f), handler.ReceiveDamage(Hit(20f)));
        Assert.Equal(20f, dwarf.combatStats.battleStats.defenseBlocked);
        stats.secondaryStats["blockChance"] = 0;

        // Resistance and damage reduction multiply: 40 × 0.8 × 0.75; reduction stops at 95 %.
        stats.resistances[DamageAndEffectContainer.DamageType.Normal] = 20;
        stats.secondaryStats["damageReduction"] = 25;
        Assert.Equal(24f, handler.ReceiveDamage(Hit(40f)).Item2, 3);
        stats.resistances[DamageAndEffectContainer.DamageType.Normal] = 0;
        stats.secondaryStats["damageReduction"] = 200;
        // 200 % is cut to 95 %: 40 × 0.05 = 2.
        Assert.Equal(2f, handler.ReceiveDamage(Hit(40f)).Item2, 3);

        stats.secondaryStats["damageReduction"] = 0;
        // The attacker's chance to poison goes onto a copy of the hit; the hit's own chance stays.
        orc.dwarfStats.secondaryStats["chanceToPoison"] = 10;
        DamageAndEffectContainer poisoning = Hit(1f);
        poisoning.debuffs.Add(StatusHandler.Debuff.Poisoned, new List<float> { 0f, 10f });
        handler.ReceiveDamage(poisoning);
        Assert.Equal(0f, poisoning.debuffs[StatusHandler.Debuff.Poisoned][0]);

        // A killing blow counts only the health that was left, not the full 1000.
        float left = stats.getCurrentHealth();
        (bool dead, float taken) = handler.ReceiveDamage(Hit(1000f));
        Assert.True(dead && stats.isDead);
        Assert.Equal(left, taken, 3);
    }

    [Fact]
    public void StatusHandlerStacksDebuffsAndRunsOutTheirDuration()
    {
        GameWorld.StartClan();
        BattleScenes.ChooseOrcBattle();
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
        // A shorter duration of 4 does not cut the 10 already running.
        Assert.Equal(10f, status.debuffs[StatusHandler.Debuff.Poisoned].activeTimer);

        // A debuff lasts its duration in fixed steps, then is removed with its stacks.
        status.ApplyDebuff(StatusHandler.Debuff.Frozen, 0.5f, orc);
        // Half a second is 30 updates: still frozen after 29, gone after 31.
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
        // 600 updates run out the ten seconds of poison, and its stacks go with it.
        for (int i = 0; i < 600; i++)
        {
            status.UpdateTimers();
        }
        Assert.False(status.HasDebuff(StatusHandler.Debuff.Poisoned));
        Assert.Equal(0, status.CheckDebuffStacks(StatusHandler.Debuff.Poisoned));
    }

    [Fact]
    public void AStatusAppliedAgainKeepsItsTicksAndShowsOneVisual()
    {
        GameWorld.StartClan();
        BattleScenes.ChooseOrcBattle();
        BattleScenes.GoToWar();
        DwarfCombat dwarf = BattleScenes.Team(true).teamMembersCombat[0], orc = BattleScenes.Team(false).teamMembersCombat[0];
        dwarf.statusHandler.ApplyDebuff(StatusHandler.Debuff.Burning, 10f, orc);
        EngineHost.Step();
        float firstTick = orc.combatStats.battleStats.damageDoT;
        Assert.True(firstTick > 0f);

        // Burning again keeps the half-second ticks: two more in the next 75 frames.
        dwarf.statusHandler.ApplyDebuff(StatusHandler.Debuff.Burning, 5f, orc);
        EngineHost.Step(75);
        // Ticks at 30 and 60 frames fall within 75, so three in all.
        Assert.Equal(3 * firstTick, orc.combatStats.battleStats.damageDoT, 3);

        // Encouragement again replaces its visual instead of leaving the first one showing.
        dwarf.statusHandler.ApplyBuff(StatusHandler.Buff.Encouragement, 10f, dwarf);
        SpecialEffectBehavior first = dwarf.statusHandler.buffs[StatusHandler.Buff.Encouragement].effectAnimation;
        dwarf.statusHandler.ApplyBuff(StatusHandler.Buff.Encouragement, 10f, dwarf);
        EngineHost.Step();
        Assert.True(first == null);
        Assert.True(dwarf.statusHandler.buffs[StatusHandler.Buff.Encouragement].effectAnimation != null);
    }

    [Fact]
    public void EliteBattlesAndRaidsGrantGems()
    {
        GameWorld.StartClan();
        int gems = SaveDataManager.Instance.globalData.gems;
        void WinBattleAtLevel(int level)
        {
            while (Main.level < level)
            {
                Main.IncreaseLevel();
            }
            BattleScenes.ChooseOrcBattle();
            BattleScenes.GoToWar();
            BattleScenes.EndBattle();
            EngineHost.Step();
            Find<ButtonsResultScene>().OkButton();
        }

        // Clearing battle 10 gives one gem.
        WinBattleAtLevel(10);
        Assert.Equal(11, (int)Main.level);
        Assert.Equal(gems + 1, SaveDataManager.Instance.globalData.gems);

        // Battle 12 gives none; in Death mode battle 20 gives 2 × 3.
        WinBattleAtLevel(12);
        Assert.Equal(gems + 1, SaveDataManager.Instance.globalData.gems);
        SaveDataManager.Instance.SetModeForClan("Death");
        WinBattleAtLevel(20);
        // 1 + 2 × 3 = 7 gems since the start.
        Assert.Equal(gems + 7, SaveDataManager.Instance.globalData.gems);

        // A won raid gives the boss's gems and the next raid instead of a level.
        while (Main.level < 51)
        {
            Main.IncreaseLevel();
        }
        SaveDataManager.Instance.globalData.unlockedHalls.Add("raid");
        HallScenes.OpenInventory().map.ButtonRaid();
        EngineHost.Step();
        Find<BossPanel>().bosses[0].GetComponent<BossInfo>().BattleTroll();
        EngineHost.Step(2);
        BattleScenes.GoToWar();
        BattleScenes.EndBattle();
        EngineHost.Step();
        // A raid leaves the level at 51; Death mode still applies, tripling the troll's gems.
        Assert.Equal(51, (int)Main.level);
        Assert.Equal(1, (int)Main.raidLevel);
        Assert.Equal(gems + 7 + 3 * EnemyDatabase.TrollInfo.gems, SaveDataManager.Instance.globalData.gems);
    }
}
