/*
 * Keeps one persistent table of artifact templates and turns them into item copies with rolled
 * stats. GetArtifact fetches a named artifact. The two random pickers build a name pool from level
 * thresholds (and, for an orc, its profession), pick one at random and resolve a rarity from the
 * level and shop tier. Each path ends in CreateNewArtifact, which copies the template found by
 * exact title and fills its special stats from the rarity. Templates exist only after Awake has
 * run BuildDatabase on the surviving instance.
 */
using UnityEngine;
using System.Collections.Generic;
using OPS.AntiCheat.Field;

public class ArtifactDatabase : MonoBehaviour
{
    /// <summary>
    /// Singleton set in Awake; callers reach the database through it across scene loads.
    /// </summary>
    public static ArtifactDatabase Instance;
    /// <summary>
    /// Templates looked up by title; BuildDatabase replaces whatever list is here when Awake runs.
    /// </summary>
    public List<Item> artifacts = new();

    /// <summary>
    /// Names already handed out by GetRandomArtifactForLevel for currentLevel, at most three before
    /// the list is cleared.
    /// </summary>
    List<string> currentArtifactNames = new();
    /// <summary>
    /// Level whose picks currentArtifactNames tracks.
    /// </summary>
    int currentLevel;
    
    private void Awake()
    {
        // A second instance destroys itself and returns before touching Instance, so the first one
        // keeps its templates and pick history.
        if (Instance != null)
        {
            Destroy(gameObject);
            return;
        }
        Instance = this;
        DontDestroyOnLoad(gameObject);
        BuildDatabase();
    }

    public Item GetArtifact(string itemName, string rarity = "random", bool forPlayer = false)
    {
        // A rarity of "random" resolves to normal below level 20; from level 20 the rarity comes
        // from the shop tier, with forPlayer passed through.
        if (rarity == "random")
        {
            if (MainManager.Instance.level < 20)
            {
                rarity = "normal";
            }
            else
            {
                rarity = ItemHelpers.Instance.GetRarityForShopTier((int)(MainManager.Instance.shopTier), forPlayer);
            }
        }
        // The template is matched by exact title, so itemName must equal one of the titles in
        // BuildDatabase.
        return CreateNewArtifact(artifacts.Find(artifact => artifact.title == itemName), rarity);
    }
    
    public Item GetRandomArtifactForLevel(int level)
    {
        // Resets the no-repeat history when the level changes or after three picks: three calls
        // for the same level give three different artifacts, and the fourth starts over and may
        // repeat one.
        if (currentLevel != level || currentArtifactNames.Count >= 3)
        {
            currentLevel = level;
            currentArtifactNames.Clear();
        }
        // Base pool of six; the thresholds below only add names, so higher levels keep every
        // earlier option. At level 30, for example, the pool holds 11 names.
        List<string> artifactNames = new() { "Gold Ore", "Tungsten Ore", "Ring of Restoration", "Mug of Everlasting Bock", "Tome of Insight", "Poison Vial" };
        if (level >= 25)
        {
            artifactNames.Add("Amulet of Warding");
            artifactNames.Add("Ring of Blood");
            artifactNames.Add("Razorblade Ring");
        }
        if (level >= 30)
        {
            artifactNames.Add("Ring of Thunder");
            artifactNames.Add("Boots of Speed");
        }
        if (level >= 40)
        {
            artifactNames.Add("Holy Crystal");
        }
        if (level >= 50)
        {
            artifactNames.Add("Cane of the Ancient");
        }
        if (level >= 60)
        {
            artifactNames.Add("Archangel Figurine");
        }
        if (level >= 70)
        {
            artifactNames.Add("Dark Crystal");
        }
        if (level >= 80)
        {
            artifactNames.Add("Sanctified Amulet");
        }
        if (level >= 100)
        {
            artifactNames.Add("Orb of Mana");
        }
        // Phoenix Feather is offered only when the clan's mode is Death.
        if (SaveDataManager.Instance.GetModeForClan() == "Death")
        {
            artifactNames.Add("Phoenix Feather");
        }

        // Removing earlier picks still leaves at least four names, since the history holds at most
        // two entries here after the reset check.
        foreach (var name in currentArtifactNames)
        {
            artifactNames.Remove(name);
        }

        // Random.Range with int arguments excludes the maximum, so idx is always a valid index
        // into the pool.
        int idx = Random.Range(0, artifactNames.Count);
        string itemName = artifactNames[idx];
        // Recording the pick keeps it out of the next pools for this level.
        currentArtifactNames.Add(itemName);
        string rarity = "normal";

        // Levels below 20 always give normal; from 20 the rarity is rolled for the player's shop
        // tier.
        if (level >= 20)
        {
            rarity = ItemHelpers.Instance.GetRarityForShopTier((int)(MainManager.Instance.shopTier), true);
        }
        return CreateNewArtifact(artifacts.Find(artifact => artifact.title == itemName), rarity);
    }

    public Item GetRandomArtifactForOrc(int level, Dwarf orc)
    {
        // The orc pool never includes Gold Ore, Holy Crystal or Phoenix Feather, and it keeps no
        // history, so repeats are possible.
        string profession = orc.GetProfession();

        // The pool starts with two names that every profession gets, so it is never empty. A level
        // 60 Priest, for example, ends with seven: these two, Tome of Insight, Amulet of Warding,
        // Ring of Thunder, Boots of Speed and Archangel Figurine.
        List<string> artifactNames = new() { "Mug of Everlasting Bock", "Ring of Restoration" };

        if (profession != "Supporter" && profession != "Priest")
        {
            artifactNames.Add("Poison Vial");
        }
        if (profession == "Knight" || profession == "Warrior")
        {
            artifactNames.Add("Tungsten Ore");
        }
        if (profession == "Mage" || profession == "Priest")
        {
            artifactNames.Add("Tome of Insight");
        }
        if (level >= 25)
        {
            artifactNames.Add("Amulet of Warding");
            if (profession != "Supporter" && profession != "Priest")
            {
                artifactNames.Add("Ring of Blood");
                artifactNames.Add("Razorblade Ring");
            }
        }
        if (level >= 30)
        {
            artifactNames.Add("Ring of Thunder");
            artifactNames.Add("Boots of Speed");
        }
        if (level >= 50 && (profession != "Supporter" && profession != "Priest"))
        {
            artifactNames.Add("Cane of the Ancient");
        }
        if (level >= 60)
        {
            if (profession == "Supporter" || profession == "Priest")
            {
                artifactNames.Add("Archangel Figurine");
            }
        }
        if (level >= 70)
        {
            artifactNames.Add("Dark Crystal");
        }
        if (level >= 80)
        {
            if (profession == "Supporter" || profession == "Priest")
            {
                artifactNames.Add("Sanctified Amulet");
            }
        }
        // Orb of Mana also needs the orc to have an ultimate other than "None".
        if (level >= 100 && orc.getUltimate() != "None")
        {
            artifactNames.Add("Orb of Mana");
        }

        int idx = Random.Range(0, artifactNames.Count);
        string itemName = artifactNames[idx];
        string rarity = "normal";

        // Same level-20 rule as the player picker, but the rarity is rolled with forPlayer false.
        if (level >= 20)
        {
            rarity = ItemHelpers.Instance.GetRarityForShopTier((int)(MainManager.Instance.shopTier), false);
        }
        return CreateNewArtifact(artifacts.Find(artifact => artifact.title == itemName), rarity);
    }

    public float GetChanceForLevel(int level)
    {
        // Chance grows linearly from level 21 and caps at level 100: level 40 gives 0.005 * 40 /
        // 20 = 0.01, and 0.025 is reached at 100. Levels up to 20 give zero.
        if (level < 21)
            return 0.0f;
        return Mathf.Min(0.005f * level / 20.0f, 0.025f);
    }

    public Item CreateNewArtifact(Item item, string rarity)
    {
        Item copy = new(item);
        // The copy's special stats are cleared, so only the ones added below for its title remain.
        copy.specialStats.Clear();
        copy.rarity = rarity;
        // statIdx is the rarity's value in ItemHelpers.rarityValues plus one, so the rarity must
        // be a key there, and each case scales its stats from it. For a rarity valued 0, statIdx
        // is 1 and Gold Ore gets speedPerc -5 and weightPerc 15.
        int statIdx = ItemHelpers.rarityValues[copy.rarity] + 1;
        switch (copy.title)
        {
            case "Gold Ore":
                // Each description starts with NORMAL or UNIQUE, followed by some of the stat keys
                // added in that case.
                copy.description = "NORMAL speedPerc weightPerc lvlUpGoldPerLvl";
                copy.specialStats.Add("speedPerc", -4 - statIdx);
                copy.specialStats.Add("weightPerc", 11 + (4 * statIdx));
                copy.specialStats.Add("lvlUpGoldPerLvl", 30);
                break;
            case "Tungsten Ore":
                copy.description = "NORMAL speedPerc weightPerc lvlUpSTR";
                copy.specialStats.Add("speedPerc", -8 - (2 * statIdx));
                copy.specialStats.Add("weightPerc", 24 + (6 * statIdx));
                copy.specialStats.Add("lvlUpSTR", 1);
                break;
            // Phoenix Feather and Boots of Speed overwrite the rarity after statIdx is taken, so
            // their rarity is fixed whatever was asked for.
            case "Phoenix Feather":
                copy.description = "NORMAL";
                copy.specialStats.Add("immuneBurn", 1);
                copy.rarity = "epic";
                break;
            case "Ring of Blood":
                copy.description = "NORMAL chanceToBleed damageAgainstBleeding";
                copy.specialStats.Add("chanceToBleed", 12 + (3 * statIdx));
                copy.specialStats.Add("damageAgainstBleeding", 12 + (3 * statIdx));
                break;
            case "Razorblade Ring":
                copy.description = "NORMAL critChance critDamage";
                copy.specialStats.Add("critChance", 8 + (2 * statIdx));
                copy.specialStats.Add("critDamage", 17 + (3 * statIdx));
                break;
            case "Ring of Restoration":
                copy.description = "NORMAL lifeRegenPerc lvlUpSTA";
                copy.specialStats.Add("lifeRegenPerc", 2 + statIdx);
                copy.specialStats.Add("lvlUpSTA", 1);
                break;
            case "Amulet of Warding":
                copy.description = "NORMAL resistElemental";
                copy.specialStats.Add("resistElemental", 20 + (5 * statIdx));
                copy.specialStats.Add("wardingAmulet", 1);
                break;
            case "Ring of Thunder":
                copy.description = "UNIQUE resistThunder manaRestoreOnThunder";
                copy.specialStats.Add("resistThunder", 80 + (20 * statIdx));
                copy.specialStats.Add("manaRestoreOnThunder", 8 + (2 * statIdx));
                copy.specialStats.Add("lightningRod", 1);
                copy.specialStats.Add("immuneShock", 1);
                break;
            case "Mug of Everlasting Bock":
                copy.description = "UNIQUE bockBeerHealPerc";
                copy.specialStats.Add("bockBeer", 1);
                copy.specialStats.Add("bockBeerHealPerc", 45 + (5 * statIdx));
                break;
            case "Tome of Insight":
                copy.description = "NORMAL increasedExpPerc lvlUpINT";
                copy.specialStats.Add("increasedExpPerc", 6 + (4 * statIdx));
                copy.specialStats.Add("lvlUpINT", 1);
                break;
            case "Cane of the Ancient":
                copy.description = "UNIQUE speedPerc damageReduction damageIncrease";
                // The speed penalty here is fixed at -50 and does not scale with rarity.
                copy.specialStats.Add("speedPerc", -50);
                copy.specialStats.Add("damageReduction", 20 + (5 * statIdx));
                copy.specialStats.Add("damageIncrease", 20 + (5 * statIdx));
                break;
            case "Poison Vial":
                copy.description = "NORMAL chanceToPoison lvlUpDEX";
                copy.specialStats.Add("chanceToPoison", 2 + (3 * statIdx));
                copy.specialStats.Add("poisonVial", 1);
                copy.specialStats.Add("lvlUpDEX", 1);
                break;
            case "Trolltooth Necklace":
                copy.description = "NORMAL resistNormal lvlUpSTA lvlUpSTR";
                copy.specialStats.Add("resistNormal", 10 + (5 * statIdx));
                copy.specialStats.Add("lvlUpSTA", 1);
                copy.specialStats.Add("lvlUpSTR", 1);
                break;
            case "Ashbringer Ring":
                copy.description = "UNIQUE chanceToBurn";
                copy.specialStats.Add("chanceToBurn", 15 + (5 * statIdx));
                copy.specialStats.Add("ashbringer", 1);
                break;
            case "Sanctified Amulet":
                copy.description = "NORMAL healIncrease chanceToInspire";
                copy.specialStats.Add("healIncrease", 10 + (5 * statIdx));
                copy.specialStats.Add("chanceToInspire", 12 + (3 * statIdx));
                break;
            case "Archangel Figurine":
                copy.description = "UNIQUE chanceToRemoveDebuff";
                copy.specialStats.Add("chanceToRemoveDebuff", 16 + (4 * statIdx));
                copy.specialStats.Add("archangelFigurine", 1);
                break;
            case "Boots of Speed":
                copy.description = "UNIQUE";
                copy.specialStats.Add("bootsOfSpeed", 1);
                copy.rarity = "legendary";
                break;
            case "Orb of Mana":
                copy.description = "UNIQUE orbOfMana";
                copy.specialStats.Add("orbOfMana", 2 + statIdx);
                break;
            case "Frostbringer Ring":
                copy.description = "UNIQUE chanceToFreeze";
                copy.specialStats.Add("chanceToFreeze", 9 + statIdx);
                copy.specialStats.Add("frostbringer", 1);
                break;
            case "Stormbringer Ring":
                copy.description = "UNIQUE chanceToShock";
                copy.specialStats.Add("chanceToShock", 12 + (3 * statIdx));
                copy.specialStats.Add("stormbringer", 1);
                break;
            case "Dark Crystal":
                copy.description = "UNIQUE darkCrystal";
                copy.specialStats.Add("darkCrystal", 16 + (4 * statIdx));
                break;
            case "Holy Crystal":
                copy.description = "UNIQUE holyCrystal";
                copy.specialStats.Add("holyCrystal", 16 + (4 * statIdx));
                break;
            // Titles without a case come back with no special stats and the requested rarity.
            default:
                break;
        }
        return copy;
    }

    void BuildDatabase()
    {
        // Twenty-two templates with ids 1000 to 1021; the title (third argument) is the key that
        // every lookup in this class matches on.
        artifacts = new()
        {
            new Item(1000, "ore_gold", "Gold Ore", "Artifact", 3000),
            new Item(1001, "ore_tungsten", "Tungsten Ore", "Artifact", 4000),
            new Item(1002, "phoenix_feather", "Phoenix Feather", "Artifact", 3500),
            new Item(1003, "ring_blood", "Ring of Blood", "Artifact", 7000),
            new Item(1004, "ring_razorblade", "Razorblade Ring", "Artifact", 3000),
            new Item(1005, "ring_restoration", "Ring of Restoration", "Artifact", 4000),
            new Item(1006, "amulet_warding", "Amulet of Warding", "Artifact", 4500),
            new Item(1007, "ring_thunder", "Ring of Thunder", "Artifact", 3000),
            new Item(1008, "strong_beer", "Mug of Everlasting Bock", "Artifact", 8000),
            new Item(1009, "tome_of_insight", "Tome of Insight", "Artifact", 4500),
            new Item(1010, "cane_of_the_ancient", "Cane of the Ancient", "Artifact", 8000),
            new Item(1011, "vial_poison", "Poison Vial", "Artifact", 5000),
            new Item(1012, "necklace_trolltooth", "Trolltooth Necklace", "Artifact", 10000),
            new Item(1013, "ring_dragon", "Ashbringer Ring", "Artifact", 20000),
            new Item(1014, "amulet_sanctified", "Sanctified Amulet", "Artifact", 3000),
            new Item(1015, "boots_of_speed", "Boots of Speed", "Artifact", 5000),
            new Item(1016, "figurine_archangel", "Archangel Figurine", "Artifact", 5500),
            new Item(1017, "orb_of_mana", "Orb of Mana", "Artifact", 8000),
            new Item(1018, "ring_dragon_ice", "Frostbringer Ring", "Artifact", 20000),
            new Item(1019, "ring_dragon_storm", "Stormbringer Ring", "Artifact", 20000),
            new Item(1020, "crystal_dark", "Dark Crystal", "Artifact", 6000),
            new Item(1021, "crystal_holy", "Holy Crystal", "Artifact", 6000)
        };
    }
}
