/*
 * Static keys for the main-menu info panel, looked up in the "Main Menu" localization table.
 */
using System.Collections.Generic;
using UnityEngine;

public static class MainMenuTextDatabase
{

    /// <summary>
    /// InfoText and InfoTitle pair by index and both hold 12 entries. MainMenu.UpdateInfo formats
    /// the last InfoText entry with four highscore values.
    /// </summary>
    public static List<string> InfoText = new List<string>()
    {
        "MAIN STATS description",
        "SECONDARY STATS description",
        "MELEE ATTACK TYPES description",
        "RANGED ATTACK TYPES description",
        "MAGIC ATTACK TYPES description",
        "HEALING AND SUPPORT TYPES description",
        "BUFFS description",
        "DEBUFFS description",
        "BATTLE EFFECTS description",
        "LEVELING description",
        "PROFESSIONS description",
        "ADVANCED PROFESSIONS description",
    };

    public static List<string> InfoTitle = new List<string>()
    {
        "MAIN STATS",
        "SECONDARY STATS",
        "MELEE ATTACK TYPES",
        "RANGED ATTACK TYPES",
        "MAGIC ATTACK TYPES",
        "HEALING AND SUPPORT TYPES",
        "BUFFS",
        "DEBUFFS",
        "BATTLE EFFECTS",
        "LEVELING",
        "PROFESSIONS",
        "ADVANCED PROFESSIONS",
    };
}
