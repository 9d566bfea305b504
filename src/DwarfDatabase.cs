/*
 * Holds shared lookup tables for dwarves: name pools for ordinary and veteran dwarves, a
 * profession-to-attribute map, stat abbreviations and localized battle message lists. The static
 * constructor fills the fixed tables the first time the class is used. The message lists stay null
 * until Initialize is called, which reads each line from the "Battlefield" table of
 * LocalizationManager. Initialize therefore has to run once LocalizationManager.Instance is
 * available and before any message list is read.
 */
using System.Collections.Generic;
using UnityEngine;

public static class DwarfDatabase 
{
    public static List<string> DwarfNames;
    /// <summary>
    /// Veteran names are stored as separate pools of first and last parts.
    /// </summary>
    public static List<string> DwarfVeteranFirstNames;
    public static List<string> DwarfVeteranLastNames;
    public static List<string> BattleStartMessages;
    public static List<string> DwarfHasFallenMessages;
    public static List<string> KillingSpreeMessages;
    public static List<string> LastPrayerMessages;
    public static List<string> HealingMessages;
    public static List<string> FleeMessages;
    /// <summary>
    /// Maps a profession to the stats it relies on, and hybrid professions list two.
    /// Dwarf.GetMainAttributes indexes this map with the dwarf's profession. "None" and "All" are
    /// not keys, so reading them throws.
    /// </summary>
    public static Dictionary<string, List<string>> ProfessionAttributes;
    /// <summary>
    /// Gives short labels for five stats. Speed and Weight have none, so indexing with them throws.
    /// </summary>
    public static Dictionary<string, string> AttributesToShort;

    /// <summary>
    /// Each call replaces every message list with strings fetched fresh from the localization
    /// manager.
    /// </summary>
    public static void Initialize()
    {
        // The keys run from "battle start 1" to "battle start 8", and the list order follows the
        // key numbers.
        BattleStartMessages = new List<string>{
            LocalizationManager.Instance.GetLocalizedString("Battlefield", "battle start 1"),
            LocalizationManager.Instance.GetLocalizedString("Battlefield", "battle start 2"),
            LocalizationManager.Instance.GetLocalizedString("Battlefield", "battle start 3"),
            LocalizationManager.Instance.GetLocalizedString("Battlefield", "battle start 4"),
            LocalizationManager.Instance.GetLocalizedString("Battlefield", "battle start 5"),
            LocalizationManager.Instance.GetLocalizedString("Battlefield", "battle start 6"),
            LocalizationManager.Instance.GetLocalizedString("Battlefield", "battle start 7"),
            LocalizationManager.Instance.GetLocalizedString("Battlefield", "battle start 8")
        };
        DwarfHasFallenMessages = new List<string>{
            LocalizationManager.Instance.GetLocalizedString("Battlefield", "fallen 1"),
            LocalizationManager.Instance.GetLocalizedString("Battlefield", "fallen 2"),
            LocalizationManager.Instance.GetLocalizedString("Battlefield", "fallen 3"),
            LocalizationManager.Instance.GetLocalizedString("Battlefield", "fallen 4"),
            LocalizationManager.Instance.GetLocalizedString("Battlefield", "fallen 5"),
            LocalizationManager.Instance.GetLocalizedString("Battlefield", "fallen 6"),
            LocalizationManager.Instance.GetLocalizedString("Battlefield", "fallen 7"),
            LocalizationManager.Instance.GetLocalizedString("Battlefield", "fallen 8")
        };
        KillingSpreeMessages = new List<string>{
            LocalizationManager.Instance.GetLocalizedString("Battlefield", "killing spree 1"),
            LocalizationManager.Instance.GetLocalizedString("Battlefield", "killing spree 2"),
            LocalizationManager.Instance.GetLocalizedString("Battlefield", "killing spree 3"),
            LocalizationManager.Instance.GetLocalizedString("Battlefield", "killing spree 4"),
            LocalizationManager.Instance.GetLocalizedString("Battlefield", "killing spree 5"),
        };
        LastPrayerMessages = new List<string>{
            LocalizationManager.Instance.GetLocalizedString("Battlefield", "last prayer 1")
        };
        HealingMessages = new List<string>{
            LocalizationManager.Instance.GetLocalizedString("Battlefield", "healing 1")
        };
        FleeMessages = new List<string>{
            LocalizationManager.Instance.GetLocalizedString("Battlefield", "flee 1"),
            LocalizationManager.Instance.GetLocalizedString("Battlefield", "flee 2"),
            LocalizationManager.Instance.GetLocalizedString("Battlefield", "flee 3")
        };
    }

    /// <summary>
    /// Runs once, before the first access to any static member, so these tables are ready without
    /// calling Initialize.
    /// </summary>
    static DwarfDatabase()
    {
        DwarfNames = new List<string>{
            "Dalodurim", "Bofomir", "Fondomli", "Raggad", "Gammunli",
            "Thondin", "Bumrami", "Snabalum", "Duffundli", "Hommomri", "Nodgrumlir", "Folmunli",
            "Dwoddorlim", "Gromrotum", "Brodumlim", "Glorir", "Durimdarlum", "Dwomrum", "Thungodil", "Murgruni", "Numrom", "Torvir",
             "Doddirlun","Durrulim", "Denmerlum",
            "Gambirlum", "Thramdorlum", "Hundrunri", "Nogramri", "Orildrumlir", "Rurim", "Nommdrum", "Drurim", "Khelmumlin"
        };

        DwarfVeteranFirstNames = new List<string>{
            "Thorom", "Duran", "Faldur", "Noril", "Thuran", "Torim",
            "Gamri", "Darim", "Durgin", "Tharin"
        };
        DwarfVeteranLastNames = new List<string>{
            "Ironbeard", "Rockhammer", "Fireforge", "Forgeheart",
            "Stonefoot", "Ironshield", "Steelheart", "Coppervein", "Goldenscale", "Steelshaper",
            "Ironjaw", "Goldbeard", "Goldhammer", "Earthshaker"
        };

        ProfessionAttributes = new Dictionary<string, List<string>>{
            { "Knight", new List<string>{"Stamina"}},
            { "Priest", new List<string>{"Wisdom"}},
            { "Warrior", new List<string>{"Strength"}},
            { "Mage", new List<string>{"Intelligence"}},
            { "Thief", new List<string>{"Dexterity"}},
            { "Archer", new List<string>{"Dexterity"}},
            { "Supporter", new List<string>{"Wisdom"}},
            { "Paladin", new List<string>{"Stamina", "Wisdom"}},
            { "Warpriest", new List<string>{"Wisdom", "Strength"}},
            { "Reaper", new List<string>{"Strength", "Intelligence"}},
            { "Warlock", new List<string>{"Intelligence", "Dexterity"}},
            { "Cannoneer", new List<string>{"Dexterity", "Dexterity"}}
        };

        AttributesToShort = new Dictionary<string, string>{
            {"Stamina", "STA"},
            {"Wisdom", "WIS"},
            {"Strength", "STR"},
            {"Intelligence", "INT"},
            {"Dexterity", "DEX"}
        };
    }
}
