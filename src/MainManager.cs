/*
 * Holds the game's run state in a singleton that survives scene loads: the player's dwarfs and
 * items, enemy lists, locked shop and recruit slots, progress counters and the last battle's
 * results. Other code reaches it through Instance, and it calls SaveDataManager, ItemHelpers,
 * LocalizationManager and SkillTreeManager for settings, saving, items, names and bonuses. Biome,
 * rewards, costs and elite level are not stored but worked out on each call from level, raidLevel,
 * battleType and the dwarf count. Battle results come in through SetLastBattleExp, SetBattleStats
 * and SetLoot, in that order, and AddLootToInventory then moves the loot into playerItems.
 */
#pragma warning disable CS1591, CS0419

using System;
using System.Collections.Generic;
using UnityEngine;
using OPS.AntiCheat.Field;

public class MainManager : MonoBehaviour
{
    /// <summary>
    /// Set by the first MainManager to run Awake; any later copy destroys itself.
    /// </summary>
    public static MainManager Instance;

    public List<Dwarf> playerDwarfs = new List<Dwarf>();
    public List<Dwarf> enemyOrcs = new List<Dwarf>();
    public List<Dwarf> enemyTrolls = new List<Dwarf>();
    public List<Dwarf> enemyDragons = new List<Dwarf>();

    public List<Item> playerItems = new List<Item>();
    public List<Item> storageItems = new List<Item>();
    /// <summary>
    /// InitLockedSlots fills keys 1 to 3 with null values, so code that reads these maps can expect
    /// exactly those three keys after a reset.
    /// </summary>
    public Dictionary<int, Item> lockedItems = new Dictionary<int, Item>();
    public Dictionary<int, Dwarf> lockedRecruits = new Dictionary<int, Dwarf>();

    public ProtectedInt32 level = 1;
    public ProtectedInt32 raidLevel = 0;
    public ProtectedInt32 gold;
    public ProtectedInt32 shopTier = 1;
    public int maxInventorySpace = 22;

    /// <summary>
    /// The outer key identifies a player dwarf and the inner map goes from stat name to value;
    /// SetBattleStats replaces it as a whole.
    /// </summary>
    public Dictionary<int, Dictionary<string, int>> battleStats;
    public Dictionary<string, int> totalBattleStats = new Dictionary<string, int>();
    public List<Item> loot = new List<Item>();

    public bool battleChosen;
    public BattleType battleType;
    public float lastBattleTime;

    public enum BattleType { Orc, RaidTroll, RaidDragon }
    public enum Scenes { MAP = 3, SKILLTREE = 5, SAVE_SLOT = 9 }
    /// <summary>
    /// Suffixes for repeated dwarf names start at "II" because the first holder of a name keeps the
    /// bare name.
    /// </summary>
    private List<string> _romanNumbers = new List<string>()
    {
        "II", "III", "IV", "V", "VI", "VII", "VIII", "IX", "X", "XI"
    };
    /// <summary>
    /// Holds the last id handed out: CreateDwarf uses it as is, while GetDwarfID increments it
    /// first.
    /// </summary>
    private int dwarfID;
    private int lastBattleExp;

    public bool userIsTyping;
    public int tutorialNumber;
    public bool showTutorial;
    /// <summary>
    /// IncreaseRetreatCharges keeps this at 5 or below.
    /// </summary>
    private int _retreatCharges;
    public int saveSlotID;
    public ActiveFormation activeFormation;

    private void Awake()
    {
        if (Instance != null)
        {
            // Destroying the duplicate keeps exactly one manager and one cheat-detection
            // subscription across scene loads.
            Destroy(gameObject);
            return;
        }

        Instance = this;
        DontDestroyOnLoad(gameObject);
        userIsTyping = false;
        OPS.AntiCheat.Detector.FieldCheatDetector.OnFieldCheatDetected += Custom_OnFieldCheatDetected;
    }

    // Start is called before the first frame update
    void Start()
    {
        Application.targetFrameRate = 60;
        CheckVSync();
        // Also run by Reset, so the slot maps hold their three keys both on launch and after a new
        // game.
        InitLockedSlots();
    }

    public void CheckVSync()
    {
        // Any setting other than exactly "on" turns vsync off.
        if (SaveDataManager.Instance.playerSettings.vsync == "on")
        {
            QualitySettings.vSyncCount = 1;
            Debug.Log("VSync is on.");
        }
        else
        {
            QualitySettings.vSyncCount = 0;
            Debug.Log("VSync is off.");
        }
    }

    public void IncreaseLevel()
    {
        level++;
    }

    public void IncreaseRaidLevel()
    {
        raidLevel++;
    }

    public bool IsRaid()
    {
        if (battleType == BattleType.RaidTroll) return true;
        if (battleType == BattleType.RaidDragon) return true;
        return false;
    }

    public int GetAvailableRaid()
    {
        // The level needed for the next raid grows by 50 per raid done: raidLevel 0 needs level
        // above 50 and returns 1, raidLevel 1 needs above 100 and returns 2; once raidLevel
        // reaches 6 it returns 0.
        if (level > ((ProtectedInt32)50 * (raidLevel + 1)))
        {
            if (raidLevel + 1 > 6) return 0;
            return raidLevel + 1;
        }
        return 0;
    }

    public void IncreaseRetreatCharges(int amount)
    {
        _retreatCharges += amount;

        if (_retreatCharges > 5)
            _retreatCharges = 5;
    }

    public int GetRetreatCharges()
    {
        return _retreatCharges;
    }

    public void UseRetreatCharges()
    {
        _retreatCharges = -1;
    }

    public enum Biome { Forest, MountainPass, Cave, Glacier, Marketplace }

    public Biome GetBiome()
    {
        // The level picks a biome in blocks of ten and cycles through the first three values:
        // levels 1–9 give Forest, 10–19 MountainPass, 20–29 Cave, and 30 starts again at Forest.
        Biome biome = (Biome)(Mathf.FloorToInt((int)level / 10f) % 3);

        if (battleType == BattleType.RaidTroll)
        {
            // Troll raids at any other raidLevel keep the level-based biome.
            if (raidLevel == 0) biome = Biome.Cave;
            if (raidLevel == 2) biome = Biome.MountainPass;
            if (raidLevel == 4) biome = Biome.Forest;
        }
        if (battleType == BattleType.RaidDragon)
        {
            biome = Biome.MountainPass;
            if (raidLevel == 3) biome = Biome.Glacier;
        }

        return biome;
    }

    public Biome GetBiomeForHalls()
    {
        // Subtracting one shifts the blocks by a level, so level 10 maps to Forest here while
        // GetBiome returns MountainPass.
        return (Biome)(Mathf.FloorToInt((level - 1) / 10f) % 3);
    }

    public int GetNextBattleExp()
    {
        if (battleType == BattleType.RaidTroll) return EnemyDatabase.TrollInfo.exp;
        if (battleType == BattleType.RaidDragon) return EnemyDatabase.DragonInfo.exp;
        // In orc battles the experience equals the number of orcs.
        return enemyOrcs.Count;
    }

    public void SetBattleStats(Dictionary<int, Dictionary<string, int>> value)
    {
        battleStats = value;
        totalBattleStats.Clear();
        totalBattleStats.Add("kills", 0);
        totalBattleStats.Add("damageDealt", 0);
        totalBattleStats.Add("damageReceived", 0);
        totalBattleStats.Add("healDone", 0);
        // Seeded from lastBattleExp, so SetLastBattleExp has to be called before this method or
        // the previous battle's value is used.
        totalBattleStats.Add("exp", lastBattleExp);

        foreach (KeyValuePair<int, Dictionary<string, int>> player in battleStats)
        {
            foreach (KeyValuePair<string, int> stat in player.Value)
            {
                // Only the five keys added above are summed; any other stat name in the per-dwarf
                // maps is skipped.
                if (totalBattleStats.ContainsKey(stat.Key))
                    totalBattleStats[stat.Key] += stat.Value;
            }
        }
    }

    public void SetLoot(List<Item> lootedItems)
    {
        loot.Clear();

        foreach (Item item in lootedItems)
            loot.Add(new Item(item));
    }

    public void SetLastBattleExp(int value)
    {
        lastBattleExp = value;
    }

    public int GetLootValue()
    {
        int sum = 0;

        foreach (Item item in loot)
            sum += ItemHelpers.Instance.GetItemTotalCost(item) / 3;

        return sum;
    }

    public void AddLootToInventory()
    {
        foreach (Item item in loot)
            playerItems.Add(new Item(item));

        loot.Clear();
        // The loot is cleared before saving, so the saved state never holds the same items in both
        // loot and inventory.
        SaveDataManager.Instance.SaveProgress();
    }

    private void InitItems()
    {
        playerItems.Clear();
        storageItems.Clear();

        ItemHelpers.Instance.ResetFirstRoundItems();
        // A new run starts with one item from ItemHelpers in the inventory and an empty storage.
        playerItems.Add(ItemHelpers.Instance.GetItem("Golden Shield", "random", false));
    }

    public void Reset()
    {
        tutorialNumber = 0;
        shopTier = 1;
        level = 1;
        raidLevel = 0;
        // Starting gold is 500 plus the skill tree bonus.
        gold = 500 + SkillTreeManager.Instance.GetExtraGold();
        activeFormation = ActiveFormation.FreeForAll;

        InitDwarfs();
        InitItems();
        InitLockedSlots();
    }

    private void InitLockedSlots()
    {
        lockedItems.Clear();
        lockedItems.Add(1, null);
        lockedItems.Add(2, null);
        lockedItems.Add(3, null);

        lockedRecruits.Clear();
        lockedRecruits.Add(1, null);
        lockedRecruits.Add(2, null);
        lockedRecruits.Add(3, null);
    }

    private void InitDwarfs()
    {
        // The two starting dwarfs get ids 1 and 2, so the next GetDwarfID call returns 3.
        // Random.Range with ints leaves out its upper bound, so the number passed is 1 to 25.
        dwarfID = 1;

        playerDwarfs.Clear();
        CreateDwarf(UnityEngine.Random.Range(1, 26));
        dwarfID++;
        CreateDwarf(UnityEngine.Random.Range(1, 26));
    }

    public int GetDwarfID()
    {
        dwarfID++;
        return dwarfID;
    }

    public void SetDwarfID(int value)
    {
        dwarfID = value;
    }

    public enum ActiveFormation { FreeForAll, StrengthInNumbers, Phalanx }

    public bool RemovePlayerDwarf(int id)
    {
        if (playerDwarfs.Find(dwarf => dwarf.id == id) != null)
        {
            // Only the first dwarf with a matching id is removed.
            playerDwarfs.Remove(playerDwarfs.Find(dwarf => dwarf.id == id));
            return true;
        }

        return false;
    }

    public void SetPlayerDwarfHasFallen(int id)
    {
        if (playerDwarfs.Find(dwarf => dwarf.id == id) != null)
            playerDwarfs.Find(dwarf => dwarf.id == id).hasFallen = true;
    }

    /// <summary>
    /// Called after a won battle: every dwarf's wasRevived and hasFallen flags are cleared, even
    /// when the method then returns false. It returns false when all dwarfs fell, which is also the
    /// case for an empty list, since 0 equals 0.
    /// </summary>
    public bool BattleClear()
    {
        List<int> dwarfsHaveFallen = new List<int>();

        foreach (Dwarf playerDwarf in playerDwarfs)
        {
            playerDwarf.wasRevived = false;

            if (playerDwarf.hasFallen)
            {
                dwarfsHaveFallen.Add(playerDwarf.id);
                playerDwarf.hasFallen = false;
            }
        }

        if (dwarfsHaveFallen.Count == playerDwarfs.Count)
            return false;

        if (SaveDataManager.Instance.GetModeForClan() == "Death")
        {
            // In Death mode the fallen dwarfs are removed for good; in other modes they stay with
            // the flag cleared.
            foreach (int id in dwarfsHaveFallen)
                RemovePlayerDwarf(id);
        }

        return true;
    }

    public bool isGameOver()
    {
        List<int> dwarfsHaveFallen = new List<int>();

        foreach (Dwarf playerDwarf in playerDwarfs)
        {
            if (playerDwarf.hasFallen)
                dwarfsHaveFallen.Add(playerDwarf.id);
        }

        // An empty dwarf list counts as game over.
        if (dwarfsHaveFallen.Count == playerDwarfs.Count)
            return true;

        return false;
    }

    private void CreateDwarf(int number)
    {
        Dictionary<string, int> stats = new Dictionary<string, int>()
        {
            { "Stamina", 20 },
            { "Wisdom", 5 },
            { "Intelligence", 5 },
            { "Strength", 5 },
            { "Dexterity", 5 },
            { "Speed", 10 },
            { "Weight", 100 },
        };

        // Uses dwarfID without incrementing it, so callers have to move dwarfID forward between
        // calls.
        Dwarf dwarf = new Dwarf(dwarfID, number, GetDwarfName(), stats);
        dwarf.GiveItem(ItemHelpers.Instance.GetItem("Recruit Helmet", "normal", false));
        dwarf.GiveItem(ItemHelpers.Instance.GetItem("Recruit Spear", "normal", false));
        playerDwarfs.Add(dwarf);
    }

    public bool ReduceGold(int amount)
    {
        // A zero amount succeeds at once and does not save.
        if (amount == 0)
            return true;

        if (gold - amount >= 0)
        {
            gold -= amount;

            // In Death mode every purchase is saved right away.
            if (SaveDataManager.Instance.GetModeForClan() == "Death")
                SaveDataManager.Instance.SaveProgress();

            return true;
        }

        return false;
    }

    public string GetDwarfName()
    {
        int randomIndex;
        string name;

        // With Simplified Chinese the name comes from the keys "dwarf 1" to "dwarf 50", and no
        // check is made against names already in use.
        if (LocalizationManager.Instance.currentLanguageSetting == "zh-Hans")
        {
            randomIndex = UnityEngine.Random.Range(1, 51);
            name = LocalizationManager.Instance.GetLocalizedString("Dwarf Names", "dwarf " + randomIndex);
            return name;
        }

        randomIndex = UnityEngine.Random.Range(0, DwarfDatabase.DwarfNames.Count);
        name = LocalizationManager.Instance.GetLocalizedString("Dwarves", DwarfDatabase.DwarfNames[randomIndex]);
        string cleanName = name;

        // Tries the bare name, then "II" to "X", returning the first one no dwarf has. If all of
        // those are taken, the last pass sets "XI" and it is returned unchecked.
        for (int i = 0; i < 10; i++)
        {
            if (CheckDwarfName(cleanName))
                return cleanName;
            else
                cleanName = name + " " + _romanNumbers[i];
        }

        return cleanName;
    }

    public string GetDwarfVeteranName()
    {
        if (LocalizationManager.Instance.currentLanguageSetting == "zh-Hans")
        {
            // Keys "dwarf 0" to "dwarf 14".
            int randomIndex = UnityEngine.Random.Range(0, 15);
            return LocalizationManager.Instance.GetLocalizedString("Dwarf Veterans", "dwarf " + randomIndex);
        }

        int firstIndex = UnityEngine.Random.Range(0, DwarfDatabase.DwarfVeteranFirstNames.Count);
        string firstName = DwarfDatabase.DwarfVeteranFirstNames[firstIndex];
        int lastIndex = UnityEngine.Random.Range(0, DwarfDatabase.DwarfVeteranLastNames.Count);
        string lastName = DwarfDatabase.DwarfVeteranLastNames[lastIndex];

        return firstName + " " + lastName;
    }

    private bool CheckDwarfName(string dwarfName)
    {
        if (playerDwarfs.FindIndex(d => d.name == dwarfName) == -1)
            return true;

        return false;
    }

    /// <summary>
    /// Cost depends on the current number of dwarfs: 0 or 1 dwarfs cost 50, 2 cost 100, 3 cost 200,
    /// 5 cost 400.
    /// </summary>
    public int GetNewDwarfCost()
    {
        int cost = 50;

        if (playerDwarfs.Count >= 2)
            cost += 50;

        if (playerDwarfs.Count >= 3)
            cost *= playerDwarfs.Count - 1;

        return cost;
    }

    public float GetRecruitChance()
    {
        // A roster of 0 dwarfs or of more than 10 has no chance of a recruit.
        switch (playerDwarfs.Count)
        {
            case 1: return 0.30f;
            case 2: return 0.25f;
            case 3: return 0.20f;
            case 4: return 0.15f;
            case 5: return 0.10f;
            case 6: return 0.08f;
            case 7: return 0.06f;
            case 8: return 0.04f;
            case 9: return 0.03f;
            case 10: return 0.02f;
            default: return 0;
        }
    }

    /// <summary>
    /// Up to level 80, elites come every ten levels: level 20 gives 1 and 80 gives 7, while level
    /// 10 gives 0, the same as a normal level. Past 80 they come every five levels: 85 gives 8 and
    /// 90 gives 9.
    /// </summary>
    public int GetEliteLevel()
    {
        int eliteLevel = 0;

        if (level > 80)
        {
            if (level % 5 == 0)
            {
                int levelOffset = Mathf.FloorToInt((level - 80) / (ProtectedInt32)5);
                eliteLevel = 7 + levelOffset;
            }
        }
        else
        {
            if (level % 10 == 0)
                eliteLevel = Mathf.FloorToInt(level / (ProtectedInt32)10) - 1;
        }

        return eliteLevel;
    }

    /// <summary>
    /// Events fall on the level after each elite level, such as 11, 21 or 81 and 86, but not when
    /// the last artifact was picked on the current level, so one is offered only once per level.
    /// </summary>
    public bool IsArtifactEvent()
    {
        if ((ProtectedInt32)SaveDataManager.Instance.GetLastArtifactPicked() == level)
            return false;

        if (level > 80)
        {
            if (level % 5 == 1)
                return true;
        }
        else
        {
            if (level % 10 == 1)
                return true;
        }

        return false;
    }

    /// <summary>
    /// Adds up the rewards for each ten-level block passed, with each block worth at most 10: level
    /// 31 gives 1+2+3 = 6, and Death mode triples that to 18.
    /// </summary>
    public int GetAcquiredGems()
    {
        int raw = level - 1;
        int gems = 0;

        if (raw >= 10)
        {
            int steps = Mathf.FloorToInt(raw / 10f);

            for (int i = 1; i <= steps; i++)
            {
                gems += Mathf.Min(i, 10);
            }
        }

        int multiplier = 1;

        if (SaveDataManager.Instance.GetModeForClan() == "Death")
            multiplier = 3;

        return gems * multiplier;
    }

    public int GetGemReward()
    {
        int raw = level - 1;
        int gems = 0;

        // Raids pay a fixed amount from EnemyDatabase. For orc battles, only levels 11, 21, 31 and
        // so on pay: level 31 pays 3, the pay is capped at 10 from level 101, and level 1 pays 0.
        if (battleType == BattleType.RaidTroll)
            gems = EnemyDatabase.TrollInfo.gems;
        else if (battleType == BattleType.RaidDragon)
            gems = EnemyDatabase.DragonInfo.gems;
        else if (raw % 10 == 0)
            gems = Mathf.Min(Mathf.FloorToInt(raw / 10f), 10);
        else
            return 0;

        int multiplier = 1;

        if (SaveDataManager.Instance.GetModeForClan() == "Death")
            multiplier = 3;

        return gems * multiplier;
    }

    public int GetCurrentRerollCosts()
    {
        int cost = 0;
        // Level 12 is step 2 and costs 25. From step 4 (level 20, cost 30) the cost rises by 10
        // per step, so level 37 costs 60.
        int step = Mathf.FloorToInt(level / 5f);

        if (step < 4)
            cost = 15 + 5 * step;
        else
            cost = 30 + 10 * (step - 4);

        return cost;
    }

    /// <summary>
    /// Called by the anti-cheat field detector that was subscribed in Awake; SaveDataManager
    /// handles what follows.
    /// </summary>
    private void Custom_OnFieldCheatDetected()
    {
        Debug.Log("DATA MANIPULATION ATTEMPT DETECTED!");
        SaveDataManager.Instance.CheatDetected();
    }
}
