using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Persistent singleton that holds the orc roster and the raid bosses and builds fresh enemies for a
/// level. Ids tell the kinds apart on a battle card: below 100 normal orcs, 101-108 rare orcs, 151
/// the elite orc, 201 and 202 the elite reaper and warlock.
/// </summary>
public class EnemyDatabase : MonoBehaviour
{
    public static EnemyDatabase Instance;

    /// <summary>
    /// Rare orcs by their ultimate. The rare orc's id is 101 plus the value.
    /// </summary>
    public enum RareOrc
    {
        AvatarOfFire,
        HealingRain,
        Barrier,
        PiercingArrow,
        StaggeringShot,
        Pyromaniac,
        Eruption,
        Tornado
    }

    /// <summary>
    /// Rewards of the troll raid on offer; the troll getters set them for their raid. Gold is paid
    /// through the trolls' bounty.
    /// </summary>
    public static class TrollInfo
    {
        public static int gold;
        public static int exp;
        public static int gems;
    }

    /// <summary>
    /// Rewards of the dragon raid on offer; the wyvern getters set them for their raid.
    /// </summary>
    public static class DragonInfo
    {
        public static int gold;
        public static int exp;
        public static int gems;
    }

    /// <summary>
    /// One kind of enemy. Stats follow s_statNames; items are titles in ItemDatabase or
    /// ItemOrcDatabase, weapons first so the armor is kept by GiveItem.
    /// </summary>
    private class EnemyType
    {
        public int id;
        public string name;
        public int faceId;
        public int bodyId;
        public int minLevel;
        public int bounty;
        public int levelsPerExtraOrc;
        public int[] stats;
        public string loot;
        public string[] items;

        public EnemyType(int id, string name, int faceId, int bodyId, int minLevel, int bounty, int levelsPerExtraOrc, int[] stats, string loot, params string[] items)
        {
            this.id = id;
            this.name = name;
            this.faceId = faceId;
            this.bodyId = bodyId;
            this.minLevel = minLevel;
            this.bounty = bounty;
            this.levelsPerExtraOrc = levelsPerExtraOrc;
            this.stats = stats;
            this.loot = loot;
            this.items = items;
        }
    }

    private static readonly string[] s_statNames = { "Stamina", "Wisdom", "Intelligence", "Strength", "Dexterity", "Speed", "Weight" };

    // Normal orcs: id, name, face, body, first level, bounty, levels per extra orc in a squad,
    // stats, no loot, items.
    private readonly List<EnemyType> _orcs = new List<EnemyType>
    {
        new EnemyType(1, "Orc Grunt", 1, 1, 1, 15, 8, new[] { 18, 3, 2, 4, 3, 9, 110 }, null, "Wooden Spear", "Wooden Shield", "Leather Helmet"),
        new EnemyType(2, "Orc Brute", 2, 2, 1, 18, 10, new[] { 16, 2, 2, 6, 3, 9, 130 }, null, "Cleaver"),
        new EnemyType(3, "Orc Archer", 3, 1, 3, 18, 10, new[] { 12, 3, 2, 2, 6, 10, 90 }, null, "Wooden Bow", "Leather Shoulders"),
        new EnemyType(4, "Orc Shaman", 4, 3, 8, 22, 15, new[] { 12, 6, 4, 2, 2, 9, 90 }, null, "Shamanic Staff", "Shamanic Mask"),
        new EnemyType(5, "Orc Spearman", 5, 2, 12, 22, 10, new[] { 22, 3, 2, 4, 3, 8, 140 }, null, "Pike", "Reinforced Shield", "Knight Helmet"),
        new EnemyType(6, "Orc Smasher", 6, 2, 18, 25, 12, new[] { 18, 3, 2, 8, 2, 8, 160 }, null, "Orchammer", "Helmet of War"),
        new EnemyType(7, "Orc Dark Archer", 3, 3, 22, 25, 12, new[] { 14, 4, 2, 2, 8, 10, 90 }, null, "Dark Bow", "Dark Helmet", "Dark Quiver"),
        new EnemyType(8, "Orc Firecaller", 4, 1, 28, 28, 15, new[] { 12, 5, 8, 2, 2, 9, 90 }, null, "Orcish Staff of Fire", "Black Mage Hood"),
        new EnemyType(9, "Orc Stormcaller", 1, 3, 35, 28, 15, new[] { 12, 5, 8, 2, 2, 9, 90 }, null, "Orcish Staff of Thunder", "Black Mage Shoulders"),
        new EnemyType(10, "Orc Warbringer", 5, 1, 42, 30, 20, new[] { 18, 7, 2, 4, 2, 9, 120 }, null, "Banner of Death", "Shoulders of War"),
        new EnemyType(11, "Orc Berserker", 6, 3, 50, 30, 12, new[] { 20, 2, 2, 9, 4, 10, 150 }, null, "Battle Axe", "Helmet of War", "Shoulders of War"),
        new EnemyType(12, "Orc Cutthroat", 2, 1, 60, 32, 12, new[] { 14, 2, 2, 4, 9, 12, 80 }, null, "Assassins Blade", "Assassins Razor", "Assassins Mask"),
    };

    // Rare orcs in RareOrc order; each drops a dwarven staff, bow or shield of its kind.
    private readonly List<EnemyType> _rareOrcs = new List<EnemyType>
    {
        new EnemyType(101, "Orc Dragonkeeper", 7, 3, 1, 120, 1, new[] { 30, 10, 14, 4, 4, 9, 110 }, "Dragon Staff", "Dragon Staff", "Black Mage Hood", "Black Mage Shoulders"),
        new EnemyType(102, "Orc Rainmaker", 4, 3, 1, 100, 1, new[] { 30, 14, 8, 4, 4, 9, 110 }, "Staff of Water", "Shamanic Rain Staff", "Shamanic Mask", "Shamanic Shoulders"),
        new EnemyType(103, "Orc Shieldbearer", 5, 2, 1, 100, 1, new[] { 40, 8, 4, 6, 4, 8, 160 }, "Bastion", "Sharp Pike", "Reinforced Barrier Shield", "Steel Helmet"),
        new EnemyType(104, "Orc Sharpshooter", 3, 1, 1, 100, 1, new[] { 26, 8, 4, 4, 14, 10, 90 }, "Bow of the Sun Archer", "Dark Piercing Bow", "Dark Poison Quiver", "Dark Helmet"),
        new EnemyType(105, "Orc Frostshot", 3, 3, 1, 100, 1, new[] { 26, 8, 4, 4, 14, 10, 90 }, "Moonlight Bow", "Dark Staggering Bow", "Dark Ice Quiver", "Dark Helmet"),
        new EnemyType(106, "Orc Pyromaniac", 1, 1, 1, 100, 1, new[] { 26, 8, 14, 4, 4, 9, 100 }, "Orcish Staff of Fire", "Orcish Pyro Staff", "Black Mage Hood"),
        new EnemyType(107, "Orc Magmaweaver", 6, 2, 1, 100, 1, new[] { 26, 8, 14, 4, 4, 9, 100 }, "Staff of Fire", "Orcish Eruption Staff", "Black Mage Hood"),
        new EnemyType(108, "Orc Windcaller", 2, 3, 1, 100, 1, new[] { 26, 10, 12, 4, 4, 9, 100 }, "Orcish Staff of Thunder", "Orcish Tornado Staff", "Black Mage Shoulders"),
    };

    // Elites: the name is a first name from s_eliteFirstNames plus this title.
    private readonly EnemyType _elite = new EnemyType(151, "the Bladedancer", 8, 2, 1, 300, 1, new[] { 60, 10, 6, 12, 20, 13, 120 }, null, "Elite Dancing Dagger", "Elite Poison Dirk", "Elite Helmet", "Elite Shoulders");
    private readonly EnemyType _eliteReaper = new EnemyType(201, "the Reaper", 9, 2, 1, 500, 1, new[] { 80, 10, 16, 20, 8, 11, 160 }, null, "Orcish Crimson Scythe", "Crimson Visage", "Crimson Shoulderguards");
    private readonly EnemyType _eliteWarlock = new EnemyType(202, "the Warlock", 10, 1, 1, 500, 1, new[] { 70, 14, 22, 6, 14, 10, 110 }, null, "Orcish Nightstaff", "Orcish Night Hood", "Orcish Night Shoulders");

    private static readonly string[] s_eliteFirstNames = { "Grukk", "Mazgar", "Ughash", "Skulgar", "Razzik", "Bolgrim", "Nazduk", "Krugg", "Throkk", "Gorza" };
    private static readonly string[] s_eliteLoot = { "Elite Dagger", "Elite Dirk", "Elite Helmet", "Elite Shoulders", "Orchammer" };

    // Raid bosses (id 0, one per raid); loot is the named artifact.
    private readonly EnemyType _caveTroll = new EnemyType(0, "Cave Troll", 1, 1, 1, 0, 1, new[] { 150, 10, 5, 30, 5, 6, 800 }, "Trolltooth Necklace", "Trollish Warblade", "Trollish Steel Shoulders");
    private readonly EnemyType _mountainTroll = new EnemyType(0, "Mountain Troll", 1, 2, 1, 0, 1, new[] { 150, 10, 5, 30, 5, 6, 800 }, "Trolltooth Necklace", "Trollish Main Spear", "Trollish Secondary Spear", "Trollish Chain Shoulders");
    private readonly EnemyType _forestTroll = new EnemyType(0, "Forest Troll", 1, 3, 1, 0, 1, new[] { 150, 10, 5, 30, 5, 6, 800 }, "Trolltooth Necklace", "Trollish Axe", "Trollish Steel Shoulders");
    private readonly EnemyType _flameWyvern = new EnemyType(0, "Flame Wyvern", 1, 1, 1, 0, 1, new[] { 120, 20, 30, 20, 10, 8, 1000 }, "Ashbringer Ring", "Heart of the Flame Wyvern");
    private readonly EnemyType _iceWyvern = new EnemyType(0, "Ice Wyvern", 1, 1, 1, 0, 1, new[] { 120, 20, 30, 20, 10, 8, 1000 }, "Frostbringer Ring", "Heart of the Ice Wyvern");
    private readonly EnemyType _stormWyvern = new EnemyType(0, "Storm Wyvern", 1, 1, 1, 0, 1, new[] { 120, 20, 30, 20, 10, 8, 1000 }, "Stormbringer Ring", "Heart of the Storm Wyvern");

    private void Awake()
    {
        if (Instance != null)
        {
            Destroy(gameObject);
            return;
        }
        Instance = this;
        DontDestroyOnLoad(gameObject);
    }

    /// <summary>
    /// Gives every stat a spread of ten percent either way, in place.
    /// </summary>
    public void RollStats(Dictionary<string, int> stats)
    {
        foreach (string key in new List<string>(stats.Keys))
        {
            stats[key] = Mathf.RoundToInt(stats[key] * Random.Range(0.9f, 1.1f));
        }
    }

    /// <summary>
    /// Groups on a battle card: 2, one more every 20 levels and one more on elite levels, at most 6.
    /// </summary>
    public int GetNumUniqueEnemies(int level, int eliteLevel)
    {
        int groups = 2 + level / 20;
        if (eliteLevel > 0)
        {
            groups++;
        }
        return Mathf.Min(6, groups);
    }

    /// <summary>
    /// Units in a group: rare orcs and the reaper and warlock come alone, elites one more per 10
    /// elite levels, normal orcs one more per levelsPerExtraOrc levels of their kind.
    /// </summary>
    public int GetMaxSquadNum(int level, int eliteLevel, int orcId)
    {
        if (orcId > 200 || (orcId >= 100 && orcId <= 150))
        {
            return 1;
        }
        if (orcId > 150)
        {
            return 1 + eliteLevel / 10;
        }
        EnemyType type = _orcs.Find(orc => orc.id == orcId);
        return 1 + level / type.levelsPerExtraOrc;
    }

    /// <summary>
    /// A normal orc whose kind has appeared by this level. Kinds not yet on the card come first, then
    /// kinds on it only once, so a kind shows at most twice while others are left.
    /// </summary>
    public Dwarf GetRandomOrcForLevel(int level, List<int> primaryIds, List<int> secondaryIds)
    {
        List<EnemyType> available = _orcs.FindAll(orc => orc.minLevel <= level);
        List<EnemyType> choices = available.FindAll(orc => !primaryIds.Contains(orc.id));
        if (choices.Count == 0)
        {
            choices = available.FindAll(orc => !secondaryIds.Contains(orc.id));
        }
        if (choices.Count == 0)
        {
            choices = available;
        }

        EnemyType type = choices[Random.Range(0, choices.Count)];
        Dwarf orc = CreateEnemy(type, level, type.name, Dwarf.Race.Orc, GetOrcRarity(level));

        // One artifact from level 60, two from level 100.
        int artifacts = level >= 100 ? 2 : (level >= 60 ? 1 : 0);
        AddArtifacts(orc, level, artifacts);
        return orc;
    }

    public Dwarf GetRandomRareOrcForLevel(int level)
    {
        return GetRareOrcForLevel(level, (RareOrc)Random.Range(0, _rareOrcs.Count));
    }

    /// <summary>
    /// A rare orc always drops its loot item. One artifact from level 20, two from level 60.
    /// </summary>
    public Dwarf GetRareOrcForLevel(int level, RareOrc rareOrc)
    {
        EnemyType type = _rareOrcs[(int)rareOrc];
        string rarity = GetOrcRarity(level);
        Dwarf orc = CreateEnemy(type, level, type.name, Dwarf.Race.Orc, rarity);
        orc.lootItem = ItemHelpers.Instance.GetItem(type.loot, rarity, false);

        int artifacts = level >= 60 ? 2 : (level >= 20 ? 1 : 0);
        AddArtifacts(orc, level, artifacts);
        return orc;
    }

    public Dwarf GetEliteOrcForLevel(int level)
    {
        return CreateElite(_elite, level);
    }

    public Dwarf GetEliteOrcReaperForLevel(int level)
    {
        return CreateElite(_eliteReaper, level);
    }

    public Dwarf GetEliteOrcWarlockForLevel(int level)
    {
        return CreateElite(_eliteWarlock, level);
    }

    public Dwarf GetCaveTroll(int level)
    {
        return CreateTroll(_caveTroll, level, 1, "rare");
    }

    public Dwarf GetMountainTroll(int level)
    {
        return CreateTroll(_mountainTroll, level, 1, "epic");
    }

    /// <summary>
    /// The forest troll raid fights this troll twice, so each pays half the raid's gold.
    /// </summary>
    public Dwarf GetForestTroll(int level)
    {
        return CreateTroll(_forestTroll, level, 2, "legendary");
    }

    public Dwarf GetFlameWyvern(int level)
    {
        return CreateDragon(_flameWyvern, level, "rare");
    }

    public Dwarf GetIceWyvern(int level)
    {
        return CreateDragon(_iceWyvern, level, "epic");
    }

    public Dwarf GetStormWyvern(int level)
    {
        return CreateDragon(_stormWyvern, level, "legendary");
    }

    /// <summary>
    /// Raid rewards follow the boss level: 60 gold, 2 exp and 0.2 gems per level.
    /// </summary>
    private Dwarf CreateTroll(EnemyType type, int level, int trollCount, string lootRarity)
    {
        TrollInfo.gold = 60 * level;
        TrollInfo.exp = 2 * level;
        TrollInfo.gems = level / 5;
        return CreateBoss(type, level, Dwarf.Race.Troll, TrollInfo.gold / trollCount, lootRarity);
    }

    private Dwarf CreateDragon(EnemyType type, int level, string lootRarity)
    {
        DragonInfo.gold = 60 * level;
        DragonInfo.exp = 2 * level;
        DragonInfo.gems = level / 5;
        return CreateBoss(type, level, Dwarf.Race.Dragon, DragonInfo.gold, lootRarity);
    }

    private Dwarf CreateBoss(EnemyType type, int level, Dwarf.Race race, int bounty, string lootRarity)
    {
        Dwarf boss = CreateEnemy(type, level, type.name, race, "normal");
        boss.bounty = bounty;
        boss.position = 0;
        boss.lootItem = ArtifactDatabase.Instance.GetArtifact(type.loot, lootRarity);
        return boss;
    }

    /// <summary>
    /// Elites drop one piece of the gear that is never sold and carry one artifact, two from level
    /// 50.
    /// </summary>
    private Dwarf CreateElite(EnemyType type, int level)
    {
        string rarity = GetOrcRarity(level);
        string name = s_eliteFirstNames[Random.Range(0, s_eliteFirstNames.Length)] + " " + type.name;
        Dwarf orc = CreateEnemy(type, level, name, Dwarf.Race.Orc, rarity);
        orc.lootItem = ItemHelpers.Instance.GetItem(s_eliteLoot[Random.Range(0, s_eliteLoot.Length)], rarity, false);
        AddArtifacts(orc, level, level >= 50 ? 2 : 1);
        return orc;
    }

    /// <summary>
    /// Stats other than Speed and Weight grow by 3% of their base per level; bounty by 4% of its
    /// base per level.
    /// </summary>
    private Dwarf CreateEnemy(EnemyType type, int level, string name, Dwarf.Race race, string rarity)
    {
        Dictionary<string, int> stats = new Dictionary<string, int>();
        for (int i = 0; i < s_statNames.Length; i++)
        {
            int value = type.stats[i];
            if (s_statNames[i] != "Speed" && s_statNames[i] != "Weight")
            {
                value += value * 3 * (level - 1) / 100;
            }
            stats.Add(s_statNames[i], value);
        }

        Dwarf enemy = new Dwarf(type.id, type.faceId, name, stats)
        {
            bodyId = type.bodyId,
            race = race
        };
        enemy.level = level;
        enemy.bounty = type.bounty + type.bounty * level / 25;

        foreach (string title in type.items)
        {
            enemy.GiveItem(ItemHelpers.Instance.GetItem(title, rarity, false));
        }

        enemy.UpdateChecksum();
        return enemy;
    }

    private void AddArtifacts(Dwarf orc, int level, int count)
    {
        for (int i = 1; i <= count; i++)
        {
            orc.items["Artifact" + i] = ArtifactDatabase.Instance.GetRandomArtifactForOrc(level, orc);
        }
    }

    /// <summary>
    /// Orc gear is normal below level 20, then rolled for the shop tier like orc artifacts.
    /// </summary>
    private string GetOrcRarity(int level)
    {
        if (level < 20)
        {
            return "normal";
        }
        return ItemHelpers.Instance.GetRarityForShopTier((int)MainManager.Instance.shopTier, false);
    }
}
