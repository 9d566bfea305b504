/*
 * Static lookup tables that describe each skill for display. The first holds a rich-text
 * description with numbered placeholders. The second holds per-skill scaling numbers that line up
 * with those placeholders by position. Both dictionaries are keyed by the same 28 skill names. For
 * every skill, the list length equals the number of placeholders in its description, and the five
 * class-unlock skills, which have no placeholders, get empty lists.
 */
using System.Collections.Generic;

/// <summary>
/// Nothing here is computed. Both tables are built by static field initializers before first use.
/// They are public and mutable, so any change made by a caller is seen by every other reader.
/// </summary>
public static class SkillDescriptions
{
    /// <summary>
    /// Descriptions are composite format strings in which {0} and {1} are filled by position, so
    /// any literal brace added to a text must be doubled or formatting throws. A number in
    /// parentheses right after a placeholder stays as plain text beside the filled value. The color
    /// tags are rich-text markup: one hex color marks scaling values, another marks class and item
    /// names, and a third marks status effects. Looking up a skill name missing from this table
    /// with the indexer throws KeyNotFoundException.
    /// </summary>
    public static Dictionary<SkillTree.SkillName, string> SkillInfo = new Dictionary<SkillTree.SkillName, string>() {
        { SkillTree.SkillName.KnightsDevotion, "+<color=#40c4ffff>{0}</color>(5) STA to all dwarves and +<color=#40c4ffff>{1}</color>(10)% damage reduction." },
        { SkillTree.SkillName.PriestsKnowledge, "+<color=#40c4ffff>{0}</color>(5) WIS to all dwarves and +<color=#40c4ffff>{1}</color>(10)% increased healing." },
        { SkillTree.SkillName.WarriorsVigor, "+<color=#40c4ffff>{0}</color>(5) STR to all dwarves and +<color=#40c4ffff>{1}</color>(10)% increased damage." },
        { SkillTree.SkillName.MagesWrath, "+<color=#40c4ffff>{0}</color>(5) INT to all dwarves and +<color=#40c4ffff>{1}</color>(10)% increased mana regeneration." },
        { SkillTree.SkillName.ThiefsGreed, "+<color=#40c4ffff>{0}</color>(5)% extra loot chance per thief and +<color=#40c4ffff>{1}</color>(500) starting gold." },
        { SkillTree.SkillName.ArchersAim, "+<color=#40c4ffff>{0}</color>(5) DEX to all dwarves and +<color=#40c4ffff>{1}</color>(10)% increased range." },

        { SkillTree.SkillName.Block, "+<color=#40c4ffff>{0}</color>(15)% chance to block all incoming damage when wearing a <color=#ffff00ff>Shield</color>." },
        { SkillTree.SkillName.BlessingOfProtection, "+<color=#40c4ffff>{0}</color>(24)% damage reduction buff for 3 seconds when a <color=#ffff00ff>Priest</color> applies a critical heal." },
        { SkillTree.SkillName.ScentOfBlood, "+<color=#40c4ffff>{0}</color>(15)% damage to <color=#bd94ffff>bleeding</color> targets." },
        { SkillTree.SkillName.Elementalist, "+<color=#40c4ffff>{0}</color>(9)% additional chance to apply <color=#bd94ffff>elemental debuffs</color>." },
        { SkillTree.SkillName.Focus, "+<color=#40c4ffff>{0}</color>(9)% additional crit chance." },
        { SkillTree.SkillName.Duality, "+<color=#40c4ffff>{0}</color>(60)% chance to fire an additional arrow for <color=#ffff00ff>Archers</color>." },

        { SkillTree.SkillName.StoneSkin, "+<color=#40c4ffff>{0}</color>(15)% physical damage reduction." },
        { SkillTree.SkillName.Hope, "+<color=#40c4ffff>{0}</color>(15)% max HP restored to self when using Ultimate." },
        { SkillTree.SkillName.MagicResistance, "+<color=#40c4ffff>{0}</color>(15)% elemental damage reduction." },
        { SkillTree.SkillName.Plea, "Apply a shield based on <color=#40c4ffff>{0}</color>(150)% INT to lowest target when using a <color=#ffff00ff>Holy weapon</color> Ultimate." },

        { SkillTree.SkillName.BloodThirst, "+<color=#40c4ffff>{0}</color>(15)% chance to <color=#bd94ffff>bleed</color> on all hits and +<color=#40c4ffff>{1}</color>(15)% lifesteal on single target attacks."},
        { SkillTree.SkillName.Frostbringer, "+<color=#40c4ffff>{0}</color>(15)% chance to <color=#bd94ffff>freeze</color> on melee hit. Grants a shield to self for <color=#40c4ffff>{1}</color>(150)% INT when <color=#bd94ffff>freezing</color> a target."},
        { SkillTree.SkillName.EternalFlame, "+<color=#40c4ffff>{0}</color>(6) seconds <color=#bd94ffff>burn</color> duration." },
        { SkillTree.SkillName.Overcharged, "+<color=#40c4ffff>{0}</color>(15)% chance to <color=#bd94ffff>shock</color> on ranged attack. +<color=#40c4ffff>{1}</color>(30)% attack speed for 3 seconds after using an Ultimate." },
        { SkillTree.SkillName.Havoc, "+<color=#40c4ffff>{0}</color>(9)% crit chance and +<color=#40c4ffff>{1}</color>(30)% crit damage." },

        { SkillTree.SkillName.HeavyFire, "Increases crit chance by +<color=#40c4ffff>{0}</color>(30)% for 3 seconds after using an Ultimate." },
        { SkillTree.SkillName.AdvancedWarfare, "+<color=#40c4ffff>{0}</color>(30)% range for <color=#ffff00ff>Archer</color> and <color=#ffff00ff>Cannoneer</color>. +<color=#40c4ffff>{1}</color>(15)% chance to poison for <color=#ffff00ff>Archer</color> and <color=#ffff00ff>Thief</color>."},

        { SkillTree.SkillName.Paladin, "Unlocks <color=#ffff00ff>Holy Shield</color>. Paladins heal close allies on block."},
        { SkillTree.SkillName.Warpriest, "Unlocks <color=#ffff00ff>Holy Hammer (2H)</color>. Warpriests have a secondary effect on basic attack that either heals allies or smites an enemy depending on the current status of overall team health."},
        { SkillTree.SkillName.Reaper, "Unlocks <color=#ffff00ff>Scythe (2H)</color>. Reapers deal magic damage in an area on basic attack."},
        { SkillTree.SkillName.Warlock, "Unlocks <color=#ffff00ff>Dark Staff (2H)</color>. Warlocks apply <color=#bd94ffff>fear</color> on basic attack. <color=#bd94ffff>Fear</color> reduces damage dealt by 5% per stack and basic attacks pierce through targets already affecty by <color=#bd94ffff>fear</color>."},
        { SkillTree.SkillName.Cannoneer, "Unlocks <color=#ffff00ff>Cannon (2H)</color>. Cannoneers can deal heavy damage when the frontline is not moving."}
    };

    /// <summary>
    /// Entry i of each list pairs with placeholder {i} in the matching description. For example,
    /// KnightsDevotion's 1 goes with its STA bonus {0} and its 2 with damage reduction {1}.
    /// ThiefsGreed pairs 1 with extra loot chance and 100 with starting gold. When editing either
    /// table, keep the list length and the placeholder count in step.
    /// </summary>
    public static Dictionary<SkillTree.SkillName, List<int>> SkillScalingNumbers = new Dictionary<SkillTree.SkillName, List<int>>()
    {
        { SkillTree.SkillName.KnightsDevotion, new List<int>() { 1, 2 }},
        { SkillTree.SkillName.PriestsKnowledge, new List<int>() { 1, 2 }},
        { SkillTree.SkillName.WarriorsVigor, new List<int>() { 1, 2 }},
        { SkillTree.SkillName.MagesWrath, new List<int>() { 1, 2 }},
        { SkillTree.SkillName.ThiefsGreed, new List<int>() { 1, 100 }},
        { SkillTree.SkillName.ArchersAim, new List<int>() { 1, 2 }},

        { SkillTree.SkillName.Block, new List<int>() { 5 }},
        { SkillTree.SkillName.BlessingOfProtection, new List<int>() { 8 }},
        { SkillTree.SkillName.ScentOfBlood, new List<int>() { 5 }},
        { SkillTree.SkillName.Elementalist, new List<int>() { 3 }},
        { SkillTree.SkillName.Focus, new List<int>() { 3 }},
        { SkillTree.SkillName.Duality, new List<int>() { 20 }},
        
        { SkillTree.SkillName.StoneSkin, new List<int>() { 8 }},
        { SkillTree.SkillName.Hope, new List<int>() { 5 }},
        { SkillTree.SkillName.MagicResistance, new List<int>() { 8 }},
        { SkillTree.SkillName.Plea, new List<int>() { 30 }},

        { SkillTree.SkillName.BloodThirst, new List<int>() { 5, 5 }},
        { SkillTree.SkillName.Frostbringer, new List<int>() { 3, 30 }},
        { SkillTree.SkillName.EternalFlame, new List<int>() { 2 }},
        { SkillTree.SkillName.Overcharged, new List<int>() { 3, 10 }},
        { SkillTree.SkillName.Havoc, new List<int>() { 3, 10 }},
        
        { SkillTree.SkillName.HeavyFire, new List<int>() { 10 }},
        { SkillTree.SkillName.AdvancedWarfare, new List<int>() { 10, 5 }},
        
        { SkillTree.SkillName.Paladin, new List<int>() {}},
        { SkillTree.SkillName.Warpriest, new List<int>() {}},
        { SkillTree.SkillName.Reaper, new List<int>() {}},
        { SkillTree.SkillName.Warlock, new List<int>() {}},
        { SkillTree.SkillName.Cannoneer, new List<int>() {}}
    };
}
