/*
 * Detects clan formations from the professions and gear in a list of dwarves, and computes a speed
 * limited by the dwarves in front. GetFormations runs each check and returns the active
 * formations. The all-or-nothing formations map to 1, while PackOfThieves and Bannerlords map to
 * their class count. Profession matching is by exact string through GetProfession.
 */
using System.Collections.Generic;
using System.Linq;

public static class ClanHelpers
{
    public enum Formation { Crusade, BurningLegion, PackOfThieves, Bannerlords, Ragtag }

    /// <summary>
    /// Several formations can hold at once; four Thieves and three Supporters, for example, give
    /// PackOfThieves 4 and Bannerlords 3.
    /// </summary>
    public static Dictionary<Formation, int> GetFormations(List<Dwarf> dwarves)
    {
        Dictionary<Formation, int> formations = new();
        if (IsCrusade(dwarves))
        {
            formations.Add(Formation.Crusade, 1);
        }
        if (IsBurningLegion(dwarves))
        {
            formations.Add(Formation.BurningLegion, 1);
        }
        if (IsRagtag(dwarves))
        {
            formations.Add(Formation.Ragtag, 1);
        }
        if (CountClass(dwarves, "Thief") >= 3)
        {
            formations.Add(Formation.PackOfThieves, CountClass(dwarves, "Thief"));
        }
        if (CountClass(dwarves, "Supporter") >= 3)
        {
            formations.Add(Formation.Bannerlords, CountClass(dwarves, "Supporter"));
        }
        return formations;
    }

    /// <summary>
    /// True only if each of the seven professions appears at least once.
    /// </summary>
    public static bool IsRagtag(List<Dwarf> dwarves)
    {
        if (CountClass(dwarves, "Knight") == 0) 
            return false;
        if (CountClass(dwarves, "Priest") == 0)
            return false;
        if (CountClass(dwarves, "Warrior") == 0)
            return false;
        if (CountClass(dwarves, "Mage") == 0)
            return false;
        if (CountClass(dwarves, "Thief") == 0)
            return false;
        if (CountClass(dwarves, "Archer") == 0)
            return false;
        if (CountClass(dwarves, "Supporter") == 0)
            return false;
        return true;
    }

    public static bool IsCrusade(List<Dwarf> dwarves)
    {
        int countPriest = 0;
        int countKnight = 0;

        // Any dwarf that is neither Priest nor Knight ends the check at once; an empty list fails
        // the count test below.
        foreach(var dwarf in dwarves)
        {
            if (dwarf.GetProfession() == "Priest")
            {
                countPriest++;
            }
            else if (dwarf.GetProfession() == "Knight")
            {
                countKnight++;
            }
            else
            {
                return false;
            }
        }
        if (countPriest < 3 || countKnight < 3) 
            return false;
        return true;
    }

    public static bool IsBurningLegion(List<Dwarf> dwarves)
    {
        // Each dwarf must either wield a main-hand whose type contains Fire Staff (2H) or Ember
        // Staff (2H), or have chanceToBurn from artifacts or a positive one from passives; an
        // empty list returns true.
        foreach (var dwarf in dwarves)
        {
            if (dwarf.items["WeaponMainhand"] == null ||
                (!dwarf.items["WeaponMainhand"].type.Contains("Fire Staff (2H)") && !dwarf.items["WeaponMainhand"].type.Contains("Ember Staff (2H)")))
            {
                Dictionary<string, int> specialStatsBySecondaryPerk = DwarfHelpers.Instance.GetSpecialStatsFromArtifacts(dwarf);
                Dictionary<string, int> additionalStats = new();
                // The key is seeded at 0 so the read below finds it.
                additionalStats.Add("chanceToBurn", 0);
                DwarfHelpers.Instance.AddSecondaryStatChangeFromPassives(dwarf, additionalStats);
                if (!specialStatsBySecondaryPerk.ContainsKey("chanceToBurn") && additionalStats["chanceToBurn"] <= 0)
                {
                    return false;
                }
            }
        }
        return true;
    }

    public static int CountClass(List<Dwarf> dwarves, string classString)
    {
        int n = 0;
        foreach (var dwarf in dwarves)
        {
            if (dwarf.GetProfession() == classString)
            {
                n++;
            }
        }
        return n;
    }

    public static int GetPhalanxSpeed(List<Dwarf> dwarves, Dwarf queryDwarf)
    {
        // Starts from the dwarf's own speed and lowers it to the slowest dwarf at a smaller
        // position. A dwarf at position 2 with speed 10, behind dwarves at 0 with speed 7 and at 1
        // with speed 12, gets 7; dwarves at equal or larger positions are ignored.
        int newSpeed = DwarfHelpers.Instance.GetTotalStats(queryDwarf, true, false)["Speed"];
        int startingPosition = queryDwarf.position;
        foreach (var dwarf in dwarves)
        {
            int currDwarfSpeed = DwarfHelpers.Instance.GetTotalStats(dwarf, true, false)["Speed"];
            if (dwarf.position < startingPosition && currDwarfSpeed < newSpeed)
            {
                newSpeed = currDwarfSpeed;
            }
        }
        return newSpeed;
    }
}
