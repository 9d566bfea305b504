using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Persistent singleton that works out a fighter's numbers from its data: total stats from base
/// stats, items, artifacts, formations and the skill tree; the secondary stats that combat reads;
/// max health, base attack, passives and ultimate numbers. Every method reads the dwarf and
/// returns fresh dictionaries and lists, so callers may change what they get back.
/// </summary>
public class DwarfHelpers : MonoBehaviour
{
    public static DwarfHelpers Instance;

    /// <summary>
    /// The seven base stats in the order every stat dictionary of the game uses.
    /// </summary>
    private static readonly List<string> s_baseStats = new List<string>
    {
        "Stamina", "Wisdom", "Intelligence", "Strength", "Dexterity", "Speed", "Weight"
    };

    /// <summary>
    /// The equipment slots a dwarf is created with; "Passive" is an extra slot only some dwarves
    /// have.
    /// </summary>
    private static readonly List<string> s_slots = new List<string>
    {
        "WeaponMainhand", "WeaponOffhand", "Helmet", "Shoulders", "Shield", "Artifact1", "Artifact2"
    };

    /// <summary>
    /// Every secondary stat, with its value before any bonus. Combat reads all of these with the
    /// indexer (the chanceTo* ones with ContainsKey first), so GetSecondaryStats always returns
    /// every key. Chances and increases are whole percents; critDamage is the crit multiplier in
    /// percent (150 = 1.5x); attackSpeed is attacks per 100 seconds (100 = one per second);
    /// lifeRegen is health per regeneration tick; increasedBurnDuration is seconds.
    /// </summary>
    private static readonly Dictionary<string, int> s_secondaryBase = new Dictionary<string, int>
    {
        { "attackSpeed", 0 },
        { "blockChance", 0 },
        { "critChance", 5 },
        { "critDamage", 150 },
        { "dodgeChance", 0 },
        { "damageIncrease", 0 },
        { "damageReduction", 0 },
        { "healIncrease", 0 },
        { "manaRegenIncrease", 0 },
        { "poisonDamage", 0 },
        { "burnDamage", 0 },
        { "chanceToElementalDebuff", 0 },
        { "increasedBurnDuration", 0 },
        { "damageAgainstBleeding", 0 },
        { "lifeRegen", 0 },
        { "rangeIncrease", 0 },
        { "secondArrowChance", 0 },
        { "resistNormal", 0 },
        { "resistFire", 0 },
        { "resistIce", 0 },
        { "resistThunder", 0 },
        { "chanceToInspire", 0 },
        { "chanceToRemoveDebuff", 0 },
        { "chanceToPoison", 0 },
        { "chanceToBleed", 0 },
        { "chanceToBurn", 0 },
        { "chanceToShock", 0 },
        { "chanceToFreeze", 0 }
    };

    /// <summary>
    /// Secondary stat → key in "Classes and Stats" shown on the details screen. Burn duration is
    /// left out because the screen prints every other value as a percent.
    /// </summary>
    private static readonly Dictionary<string, string> s_secondaryDisplay = new Dictionary<string, string>
    {
        { "attackSpeed", "Attack Speed" },
        { "lifeRegen", "Life Regen" },
        { "manaRegenIncrease", "Mana Regen" },
        { "critChance", "Crit Chance" },
        { "critDamage", "Crit Damage" },
        { "blockChance", "Block Chance" },
        { "dodgeChance", "Dodge Chance" },
        { "damageIncrease", "Damage Increase" },
        { "damageReduction", "Damage Reduction" },
        { "healIncrease", "Heal Increase" },
        { "rangeIncrease", "Range Increase" },
        { "secondArrowChance", "Second Arrow Chance" },
        { "damageAgainstBleeding", "Damage Against Bleeding" },
        { "chanceToElementalDebuff", "Elemental Debuff Chance" },
        { "poisonDamage", "Poison Damage" },
        { "burnDamage", "Burn Damage" },
        { "resistNormal", "Resist Normal" },
        { "resistFire", "Resist Fire" },
        { "resistIce", "Resist Ice" },
        { "resistThunder", "Resist Thunder" },
        { "chanceToPoison", "Poison Chance" },
        { "chanceToBleed", "Bleed Chance" },
        { "chanceToBurn", "Burn Chance" },
        { "chanceToShock", "Shock Chance" },
        { "chanceToFreeze", "Freeze Chance" },
        { "chanceToInspire", "Inspire Chance" },
        { "chanceToRemoveDebuff", "Remove Debuff Chance" }
    };

    /// <summary>
    /// Item passives (specialStats keys on quivers and off-hand daggers, value = chance in percent)
    /// and the secondary stat each one feeds: the arrows and blades apply their debuff through the
    /// chanceTo* stats, as artifacts do.
    /// </summary>
    private static readonly Dictionary<string, string> s_passiveToSecondary = new Dictionary<string, string>
    {
        { "Fire Arrows", "chanceToBurn" },
        { "Ice Arrows", "chanceToFreeze" },
        { "Poison Arrows", "chanceToPoison" },
        { "Poison Blade", "chanceToPoison" },
        { "Bleeding Blade", "chanceToBleed" }
    };

    /// <summary>
    /// Ultimates that strike one target, so a Poison Vial poisons with them.
    /// </summary>
    private static readonly List<string> s_singleTargetUltimates = new List<string>
    {
        "Dancing Dagger", "Bloodseeker", "Execute", "Leap of Faith", "Axe Throw", "Staggering Shot"
    };

    // Max health per point of total Stamina: the starting 20 Stamina gives 200.
    private const int HEALTH_PER_STAMINA = 10;
    // Attack speed of a fighter whose gear carries none (no weapon).
    private const int UNARMED_ATTACK_SPEED = 100;
    // Speed set by the Boots of Speed: three times the starting 10.
    private const int MAX_SPEED = 30;
    // Ultimate amount as a multiple of the base attack; Stossgebet heals 4x (DwarfCombat.Stossgebet).
    private const int ULTIMATE_MULTIPLIER = 2;
    private const int STOSSGEBET_MULTIPLIER = 4;
    // Targets hit by Phoenix and Thunderstorm, and pierced by the Piercing Arrow.
    private const int PHOENIX_TARGETS = 5;
    private const int THUNDERSTORM_TARGETS = 5;
    private const int PIERCING_ARROW_TARGETS = 3;
    // Formations: Ragtag adds to the five attributes of every dwarf, Burning Legion adds burn
    // damage, Pack of Thieves gives every thief dodge and poison damage per thief in the clan.
    private const int RAGTAG_ATTRIBUTE_BONUS = 2;
    private const int BURNING_LEGION_BURN_DAMAGE = 50;
    private const int PACK_OF_THIEVES_DODGE_PER_THIEF = 3;
    private const int PACK_OF_THIEVES_POISON_DAMAGE_PER_THIEF = 10;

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
    /// Base stats plus items, plus the artifact and formation changes, plus the skill tree:
    /// exactly the sum of the columns TooltipBaseStats shows. AttackMin and AttackMax are the
    /// sums over the equipped weapons (both blades of a thief strike), AttackSpeed is the mean of
    /// the weapons that carry it, or 100 without a weapon; all three keys are always present.
    /// The skill tree counts only for the player's dwarves, formations only for members of the
    /// clan (not recruits).
    /// </summary>
    public Dictionary<string, int> GetTotalStats(Dwarf dwarf, bool isPlayer = true, bool isRecruit = false)
    {
        Dictionary<string, int> totals = GetStatsWithItems(dwarf);

        foreach (KeyValuePair<string, int> change in GetArtifactStatChange(dwarf, totals))
        {
            totals[change.Key] += change.Value;
        }

        if (isPlayer && !isRecruit)
        {
            foreach (KeyValuePair<string, int> change in GetFormationStatChange())
            {
                totals[change.Key] += change.Value;
            }
        }

        if (isPlayer)
        {
            foreach (KeyValuePair<string, int> increase in SkillTreeManager.Instance.GetMainStatIncrease())
            {
                if (totals.ContainsKey(increase.Key))
                {
                    totals[increase.Key] += increase.Value;
                }
            }
        }

        return totals;
    }

    /// <summary>
    /// Every secondary stat (all keys of s_secondaryBase): attack speed is AttackSpeed plus
    /// Dexterity, as the tooltips show it; then item and forge bonuses, artifacts, passives and,
    /// for the player, the skill tree and the formations.
    /// </summary>
    public Dictionary<string, int> GetSecondaryStats(Dwarf dwarf, bool isPlayer)
    {
        Dictionary<string, int> totals = GetTotalStats(dwarf, isPlayer, false);
        Dictionary<string, int> secondary = new Dictionary<string, int>(s_secondaryBase);
        int maxHP = totals["Stamina"] * HEALTH_PER_STAMINA;

        secondary["attackSpeed"] = totals["AttackSpeed"] + totals["Dexterity"];

        // Secondary keys on gear (a shield's blockChance) and forge modifiers; artifacts come
        // through GetSpecialStatsFromArtifacts so that UNIQUE ones do not stack.
        foreach (Item item in dwarf.items.Values)
        {
            if (item == null)
            {
                continue;
            }
            if (item.type != "Artifact")
            {
                foreach (KeyValuePair<string, int> special in item.specialStats)
                {
                    AddToSecondary(secondary, special.Key, special.Value, maxHP);
                }
            }
            foreach (KeyValuePair<string, int> modifier in item.statModifiers)
            {
                AddToSecondary(secondary, modifier.Key, modifier.Value, maxHP);
            }
        }

        foreach (KeyValuePair<string, int> special in GetSpecialStatsFromArtifacts(dwarf))
        {
            AddToSecondary(secondary, special.Key, special.Value, maxHP);
        }

        AddSecondaryStatChangeFromPassives(dwarf, secondary);

        if (isPlayer)
        {
            AddSkillTreeSecondaryStats(dwarf, secondary);
            AddFormationSecondaryStats(dwarf, secondary);
        }

        return secondary;
    }

    /// <summary>
    /// The player's secondary stats under their "Classes and Stats" keys. "Mana Regen" is the
    /// mana regeneration of CombatStats (1 + Wisdom/20, raised by manaRegenIncrease) times 10; the
    /// chanceTo* stats are listed only when a source grants them.
    /// </summary>
    public Dictionary<string, int> GetSecondaryStatsDisplay(Dwarf dwarf)
    {
        Dictionary<string, int> secondary = GetSecondaryStats(dwarf, true);
        int wisdom = GetTotalStats(dwarf, true, false)["Wisdom"];
        Dictionary<string, int> display = new Dictionary<string, int>();

        foreach (KeyValuePair<string, string> entry in s_secondaryDisplay)
        {
            int value = secondary[entry.Key];
            if (entry.Key == "manaRegenIncrease")
            {
                value = Mathf.RoundToInt(10f * (1f + wisdom / 20f) * (1f + value / 100f));
            }
            if (entry.Key.StartsWith("chanceTo") && value <= 0)
            {
                continue;
            }
            display.Add(entry.Value, value);
        }

        return display;
    }

    /// <summary>
    /// Damage range of a basic attack: Strength (Dexterity for bows and cannons) plus the weapon's
    /// AttackMin and AttackMax. Staves cast with Intelligence, so a mage gets one magic number and
    /// a priest one heal number; staff attack stats count only for melee hits. With
    /// applySecondaryStats the damage (or heal) increase is included, as combat uses the numbers;
    /// the enemy tooltip shows them without it.
    /// </summary>
    public List<int> GetBaseAttack(Dwarf dwarf, bool applySecondaryStats = true)
    {
        bool isPlayer = IsPlayerSide(dwarf);
        Dictionary<string, int> totals = GetTotalStats(dwarf, isPlayer, false);
        float damageMultiplier = 1f;
        float healMultiplier = 1f;

        if (applySecondaryStats)
        {
            Dictionary<string, int> secondary = GetSecondaryStats(dwarf, isPlayer);
            damageMultiplier += secondary["damageIncrease"] / 100f;
            healMultiplier += secondary["healIncrease"] / 100f;
        }

        string weaponType = GetWeaponType(dwarf);

        if (dwarf.GetProfession() == "Priest")
        {
            return new List<int> { (int)(totals["Intelligence"] * healMultiplier) };
        }

        if (weaponType.Contains("Staff"))
        {
            return new List<int> { (int)(totals["Intelligence"] * damageMultiplier) };
        }

        int attribute = totals["Strength"];
        if (weaponType.Contains("Bow") || weaponType.Contains("Cannon"))
        {
            attribute = totals["Dexterity"];
        }

        return new List<int>
        {
            (int)((attribute + totals["AttackMin"]) * damageMultiplier),
            (int)((attribute + totals["AttackMax"]) * damageMultiplier)
        };
    }

    /// <summary>
    /// Total Stamina times 10.
    /// </summary>
    public int GetMaxHP(Dwarf dwarf)
    {
        return GetTotalStats(dwarf, IsPlayerSide(dwarf), false)["Stamina"] * HEALTH_PER_STAMINA;
    }

    public int GetMaxSpeed()
    {
        return MAX_SPEED;
    }

    public bool IsUltimateSingleTargetDamage(Dwarf dwarf)
    {
        return s_singleTargetUltimates.Contains(dwarf.getUltimate());
    }

    /// <summary>
    /// The special stats of both artifact slots added up. Two copies of the same UNIQUE artifact
    /// do not stack: the higher value of each key counts.
    /// </summary>
    public Dictionary<string, int> GetSpecialStatsFromArtifacts(Dwarf dwarf)
    {
        Dictionary<string, int> specialStats = new Dictionary<string, int>();
        Item first = dwarf.items["Artifact1"];
        Item second = dwarf.items["Artifact2"];

        if (first != null)
        {
            foreach (KeyValuePair<string, int> special in first.specialStats)
            {
                specialStats[special.Key] = special.Value;
            }
        }

        if (second != null)
        {
            bool stacks = first == null || first.title != second.title || !second.description.StartsWith("UNIQUE");
            foreach (KeyValuePair<string, int> special in second.specialStats)
            {
                if (!specialStats.ContainsKey(special.Key))
                {
                    specialStats[special.Key] = special.Value;
                }
                else if (stacks)
                {
                    specialStats[special.Key] += special.Value;
                }
                else
                {
                    specialStats[special.Key] = Mathf.Max(specialStats[special.Key], special.Value);
                }
            }
        }

        return specialStats;
    }

    /// <summary>
    /// Adds each passive's chance to the secondary stat it feeds (Fire Arrows → chanceToBurn, ...),
    /// creating the key if the dictionary lacks it.
    /// </summary>
    public void AddSecondaryStatChangeFromPassives(Dwarf dwarf, Dictionary<string, int> stats)
    {
        foreach (KeyValuePair<string, int> passive in GetPassives(dwarf))
        {
            if (s_passiveToSecondary.TryGetValue(passive.Key, out string statName))
            {
                stats.TryGetValue(statName, out int current);
                stats[statName] = current + passive.Value;
            }
        }
    }

    /// <summary>
    /// Passive name → value: the specialStats of the equipped gear and of the "Passive" slot that
    /// are not secondary stats ("Fire Arrows" 25, "Poison Blade" 50, "Berserker" 5, ...); a
    /// passive item without its own entry is listed under its title.
    /// </summary>
    public Dictionary<string, int> GetPassives(Dwarf dwarf)
    {
        Dictionary<string, int> passives = new Dictionary<string, int>();

        foreach (Item item in dwarf.items.Values)
        {
            if (item == null || item.type == "Artifact")
            {
                continue;
            }
            foreach (KeyValuePair<string, int> special in item.specialStats)
            {
                if (!s_secondaryBase.ContainsKey(special.Key))
                {
                    passives.TryGetValue(special.Key, out int current);
                    passives[special.Key] = current + special.Value;
                }
            }
        }

        if (dwarf.items.ContainsKey("Passive") && dwarf.items["Passive"] != null && !passives.ContainsKey(dwarf.items["Passive"].title))
        {
            passives.Add(dwarf.items["Passive"].title, 0);
        }

        return passives;
    }

    /// <summary>
    /// The number for the passive's description: its value (the chance of the gear passives,
    /// Berserker's damage per kill, Quick Learner's extra exp); empty for a passive the dwarf
    /// lacks.
    /// </summary>
    public List<int> GetPassiveScalingNumbers(Dwarf dwarf, string passive)
    {
        Dictionary<string, int> passives = GetPassives(dwarf);
        if (passives.ContainsKey(passive))
        {
            return new List<int> { passives[passive] };
        }
        return new List<int>();
    }

    /// <summary>
    /// The ultimate's amount: twice the base attack (a range where the base attack is one, a heal
    /// for priests), four times the heal for Stossgebet. Phoenix adds its number of targets,
    /// Thunderstorm gives the damage of one bolt (a base attack) and the number of bolts, and
    /// Piercing Arrow gives a range plus the number of targets. Empty without an ultimate.
    /// </summary>
    public List<int> GetUltimateScalingNumbers(Dwarf dwarf)
    {
        string ultimate = dwarf.getUltimate();
        List<int> numbers = new List<int>();
        if (ultimate == "None")
        {
            return numbers;
        }

        List<int> baseAttack = GetBaseAttack(dwarf, true);
        int multiplier = ultimate == "Stossgebet" ? STOSSGEBET_MULTIPLIER : ULTIMATE_MULTIPLIER;
        foreach (int number in baseAttack)
        {
            numbers.Add(number * multiplier);
        }

        switch (ultimate)
        {
            case "Phoenix":
                return new List<int> { numbers[0], PHOENIX_TARGETS };
            case "Thunderstorm":
                return new List<int> { baseAttack[0], THUNDERSTORM_TARGETS };
            case "Piercing Arrow":
                return new List<int> { numbers[0], numbers[numbers.Count - 1], PIERCING_ARROW_TARGETS };
        }

        return numbers;
    }

    /// <summary>
    /// The growth from the level-ups in battleStats["levelUps"]: +1 per level to each attribute of
    /// the profession (Cannoneer lists Dexterity twice, so +2), plus the lvlUp* stats of the
    /// artifacts per level. Every base stat key is present; it depends only on the dwarf's gear,
    /// so it gives the same result after the growth was granted.
    /// </summary>
    public Dictionary<string, int> GetStatIncreaseFromLastBattle(Dwarf dwarf, Dictionary<string, int> battleStats)
    {
        Dictionary<string, int> increase = NewBaseStatDictionary();
        int levelUps = battleStats["levelUps"];

        if (DwarfDatabase.ProfessionAttributes.TryGetValue(dwarf.GetProfession(), out List<string> attributes))
        {
            foreach (string attribute in attributes)
            {
                increase[attribute] += levelUps;
            }
        }

        foreach (string slot in new[] { "Artifact1", "Artifact2" })
        {
            Item artifact = dwarf.items[slot];
            if (artifact == null)
            {
                continue;
            }
            AddLevelUpStat(increase, artifact, "lvlUpSTA", "Stamina", levelUps);
            AddLevelUpStat(increase, artifact, "lvlUpWIS", "Wisdom", levelUps);
            AddLevelUpStat(increase, artifact, "lvlUpINT", "Intelligence", levelUps);
            AddLevelUpStat(increase, artifact, "lvlUpSTR", "Strength", levelUps);
            AddLevelUpStat(increase, artifact, "lvlUpDEX", "Dexterity", levelUps);
        }

        return increase;
    }

    /// <summary>
    /// Occupied slots among the seven that a retiring dwarf hands back.
    /// </summary>
    public int GetNumItemsEquipped(Dwarf dwarf)
    {
        int count = 0;
        foreach (string slot in s_slots)
        {
            if (dwarf.items[slot] != null)
            {
                count++;
            }
        }
        return count;
    }

    /// <summary>
    /// The base stats (every key of dwarf.stats) that the equipped items and their forge
    /// modifiers add.
    /// </summary>
    public Dictionary<string, int> GetMainStatIncreaseFromItems(Dwarf dwarf)
    {
        Dictionary<string, int> increase = NewBaseStatDictionary(dwarf);
        Dictionary<string, int> withItems = GetStatsWithItems(dwarf);

        foreach (string key in new List<string>(increase.Keys))
        {
            dwarf.stats.TryGetValue(key, out int baseValue);
            increase[key] = withItems[key] - baseValue;
        }

        return increase;
    }

    /// <summary>
    /// The base stat changes from artifacts (speedPerc and weightPerc of Speed and Weight with
    /// items) and from the clan's formations; negative for the ores and the cane.
    /// </summary>
    public Dictionary<string, int> GetMainStatChangeFromArtifactsAndFormations(Dwarf dwarf)
    {
        Dictionary<string, int> change = NewBaseStatDictionary(dwarf);

        foreach (KeyValuePair<string, int> artifactChange in GetArtifactStatChange(dwarf, GetStatsWithItems(dwarf)))
        {
            change[artifactChange.Key] += artifactChange.Value;
        }

        foreach (KeyValuePair<string, int> formationChange in GetFormationStatChange())
        {
            change[formationChange.Key] += formationChange.Value;
        }

        return change;
    }

    /// <summary>
    /// How the dwarf's totals would change with the item equipped (on a copy, so profession
    /// sweeps are included): every total key, AttackMin, AttackMax, AttackSpeed and Dexterity
    /// included.
    /// </summary>
    public Dictionary<string, int> CompareItem(Dwarf dwarf, Item item)
    {
        Dwarf withItem = new Dwarf(dwarf);
        withItem.GiveItem(item);

        Dictionary<string, int> before = GetTotalStats(dwarf, true, false);
        Dictionary<string, int> after = GetTotalStats(withItem, true, false);
        Dictionary<string, int> difference = new Dictionary<string, int>();

        foreach (KeyValuePair<string, int> stat in after)
        {
            difference[stat.Key] = stat.Value - before[stat.Key];
        }

        return difference;
    }

    /// <summary>
    /// Base stats plus every equipped item's stats and forge modifiers (AttackMana excluded: it
    /// belongs to the one item that sets the mana bar), with the attack keys as GetTotalStats
    /// describes.
    /// </summary>
    private Dictionary<string, int> GetStatsWithItems(Dwarf dwarf)
    {
        Dictionary<string, int> totals = NewBaseStatDictionary(dwarf);
        foreach (KeyValuePair<string, int> stat in dwarf.stats)
        {
            totals[stat.Key] = stat.Value;
        }
        totals["AttackMin"] = 0;
        totals["AttackMax"] = 0;
        totals["AttackSpeed"] = 0;

        int attackSpeedSum = 0;
        int weaponsWithSpeed = 0;

        foreach (Item item in dwarf.items.Values)
        {
            if (item == null)
            {
                continue;
            }
            foreach (KeyValuePair<string, int> stat in item.stats)
            {
                if (stat.Key == "AttackMana")
                {
                    continue;
                }
                if (stat.Key == "AttackSpeed")
                {
                    if (stat.Value > 0)
                    {
                        attackSpeedSum += stat.Value;
                        weaponsWithSpeed++;
                    }
                    continue;
                }
                totals.TryGetValue(stat.Key, out int current);
                totals[stat.Key] = current + stat.Value;
            }
        }

        totals["AttackSpeed"] = weaponsWithSpeed > 0 ? attackSpeedSum / weaponsWithSpeed : UNARMED_ATTACK_SPEED;

        // Forge modifiers on base stats or attack values add to the totals; the others are
        // secondary stats.
        foreach (Item item in dwarf.items.Values)
        {
            if (item == null)
            {
                continue;
            }
            foreach (KeyValuePair<string, int> modifier in item.statModifiers)
            {
                if (totals.ContainsKey(modifier.Key))
                {
                    totals[modifier.Key] += modifier.Value;
                }
            }
        }

        return totals;
    }

    /// <summary>
    /// Speed and Weight changed by the artifacts' speedPerc and weightPerc, in percent of the
    /// given totals (rounded toward zero).
    /// </summary>
    private Dictionary<string, int> GetArtifactStatChange(Dwarf dwarf, Dictionary<string, int> totals)
    {
        Dictionary<string, int> change = new Dictionary<string, int>();
        Dictionary<string, int> specialStats = GetSpecialStatsFromArtifacts(dwarf);

        if (specialStats.ContainsKey("speedPerc"))
        {
            change["Speed"] = totals["Speed"] * specialStats["speedPerc"] / 100;
        }
        if (specialStats.ContainsKey("weightPerc"))
        {
            change["Weight"] = totals["Weight"] * specialStats["weightPerc"] / 100;
        }

        return change;
    }

    /// <summary>
    /// Base stat changes from the formations of the player's clan: Ragtag raises the five
    /// attributes.
    /// </summary>
    private Dictionary<string, int> GetFormationStatChange()
    {
        Dictionary<string, int> change = new Dictionary<string, int>();
        Dictionary<ClanHelpers.Formation, int> formations = ClanHelpers.GetFormations(MainManager.Instance.playerDwarfs);

        if (formations.ContainsKey(ClanHelpers.Formation.Ragtag))
        {
            foreach (string attribute in DwarfDatabase.AttributesToShort.Keys)
            {
                change[attribute] = RAGTAG_ATTRIBUTE_BONUS;
            }
        }

        return change;
    }

    /// <summary>
    /// The skill-tree numbers that are stats; SkillTreeEffects applies the ones that act in battle
    /// (Blessing of Protection, Hope, Plea, Heavy Fire, Overcharged, Frostbringer, the lifesteal of
    /// Blood Thirst) and DwarfStats the range of Advanced Warfare.
    /// </summary>
    private void AddSkillTreeSecondaryStats(Dwarf dwarf, Dictionary<string, int> secondary)
    {
        string profession = dwarf.GetProfession();

        secondary["damageReduction"] += Skill(SkillTree.SkillName.KnightsDevotion, 1);
        secondary["healIncrease"] += Skill(SkillTree.SkillName.PriestsKnowledge, 1);
        secondary["damageIncrease"] += Skill(SkillTree.SkillName.WarriorsVigor, 1);
        secondary["manaRegenIncrease"] += Skill(SkillTree.SkillName.MagesWrath, 1);
        secondary["rangeIncrease"] += Skill(SkillTree.SkillName.ArchersAim, 1);
        if (dwarf.items["Shield"] != null)
        {
            secondary["blockChance"] += Skill(SkillTree.SkillName.Block, 0);
        }
        secondary["damageAgainstBleeding"] += Skill(SkillTree.SkillName.ScentOfBlood, 0);
        secondary["chanceToElementalDebuff"] += Skill(SkillTree.SkillName.Elementalist, 0);
        secondary["critChance"] += Skill(SkillTree.SkillName.Focus, 0) + Skill(SkillTree.SkillName.Havoc, 0);
        secondary["critDamage"] += Skill(SkillTree.SkillName.Havoc, 1);
        if (profession == "Archer")
        {
            secondary["secondArrowChance"] += Skill(SkillTree.SkillName.Duality, 0);
        }
        secondary["resistNormal"] += Skill(SkillTree.SkillName.StoneSkin, 0);
        int magicResistance = Skill(SkillTree.SkillName.MagicResistance, 0);
        secondary["resistFire"] += magicResistance;
        secondary["resistIce"] += magicResistance;
        secondary["resistThunder"] += magicResistance;
        secondary["chanceToBleed"] += Skill(SkillTree.SkillName.BloodThirst, 0);
        secondary["increasedBurnDuration"] += Skill(SkillTree.SkillName.EternalFlame, 0);
        if (profession == "Archer" || profession == "Thief")
        {
            secondary["chanceToPoison"] += Skill(SkillTree.SkillName.AdvancedWarfare, 1);
        }
    }

    /// <summary>
    /// The formations that are stats; Crusade and Bannerlords act in battle (MeleeCombat,
    /// DwarfCombat).
    /// </summary>
    private void AddFormationSecondaryStats(Dwarf dwarf, Dictionary<string, int> secondary)
    {
        Dictionary<ClanHelpers.Formation, int> formations = ClanHelpers.GetFormations(MainManager.Instance.playerDwarfs);

        if (formations.ContainsKey(ClanHelpers.Formation.BurningLegion))
        {
            secondary["burnDamage"] += BURNING_LEGION_BURN_DAMAGE;
        }

        if (formations.ContainsKey(ClanHelpers.Formation.PackOfThieves) && dwarf.GetProfession() == "Thief")
        {
            int thieves = formations[ClanHelpers.Formation.PackOfThieves];
            secondary["dodgeChance"] += PACK_OF_THIEVES_DODGE_PER_THIEF * thieves;
            secondary["poisonDamage"] += PACK_OF_THIEVES_POISON_DAMAGE_PER_THIEF * thieves;
        }
    }

    /// <summary>
    /// Adds a special stat or forge modifier to the secondary stats: resistElemental counts for
    /// fire, ice and thunder, lifeRegenPerc becomes health per tick; other secondary keys add
    /// directly and the rest (flags such as bockBeer) are left to DwarfStats.
    /// </summary>
    private void AddToSecondary(Dictionary<string, int> secondary, string key, int value, int maxHP)
    {
        if (key == "resistElemental")
        {
            secondary["resistFire"] += value;
            secondary["resistIce"] += value;
            secondary["resistThunder"] += value;
        }
        else if (key == "lifeRegenPerc")
        {
            secondary["lifeRegen"] += maxHP * value / 100;
        }
        else if (secondary.ContainsKey(key))
        {
            secondary[key] += value;
        }
    }

    private void AddLevelUpStat(Dictionary<string, int> increase, Item artifact, string specialKey, string stat, int levelUps)
    {
        if (artifact.specialStats.ContainsKey(specialKey))
        {
            increase[stat] += artifact.specialStats[specialKey] * levelUps;
        }
    }

    private int Skill(SkillTree.SkillName skill, int index)
    {
        return (int)SkillTreeManager.Instance.GetSkillNumbers(skill)[index];
    }

    /// <summary>
    /// The player's dwarves are race Dwarf; orcs, trolls and dragons are enemies. Used where a
    /// caller passes no side.
    /// </summary>
    private bool IsPlayerSide(Dwarf dwarf)
    {
        return dwarf.race == Dwarf.Race.Dwarf;
    }

    /// <summary>
    /// Type of the item that decides the profession: mainhand, then shield, then offhand; "None"
    /// without one.
    /// </summary>
    private string GetWeaponType(Dwarf dwarf)
    {
        if (dwarf.items["WeaponMainhand"] != null)
        {
            return dwarf.items["WeaponMainhand"].type;
        }
        if (dwarf.items["Shield"] != null)
        {
            return dwarf.items["Shield"].type;
        }
        if (dwarf.items["WeaponOffhand"] != null)
        {
            return dwarf.items["WeaponOffhand"].type;
        }
        return "None";
    }

    /// <summary>
    /// The seven base stats, plus any other key of the dwarf's stats, all at 0.
    /// </summary>
    private Dictionary<string, int> NewBaseStatDictionary(Dwarf dwarf = null)
    {
        Dictionary<string, int> stats = new Dictionary<string, int>();
        foreach (string stat in s_baseStats)
        {
            stats[stat] = 0;
        }
        if (dwarf != null)
        {
            foreach (string stat in dwarf.stats.Keys)
            {
                stats[stat] = 0;
            }
        }
        return stats;
    }
}
