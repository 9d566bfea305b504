/*
 * Models one party member: identity and sprite ids, race, a stat table with growth and battle
 * tallies, seven named equipment slots, level and experience, and fallen or revived flags. Sprite
 * names are built from race, face or body id and the equipped weapon type, then loaded from
 * Resources under "Sprites/". GiveItem puts an item into a slot chosen from its type text and
 * unequips other items that clash with the resulting profession. Profession, ultimate and mana are
 * then read from the slots in a fixed priority. Experience gains loop through level thresholds,
 * and a checksum over stats, exp and level is stored so that CompareChecksum can detect later
 * changes.
 */
using System.Collections.Generic;
using UnityEngine;
using OPS.AntiCheat.Field;

public class Dwarf
{
    public enum Race
    {
        Dwarf,
        Orc,
        Troll,
        Dragon
    }

    public Race race;
    public int id;
    public int faceId;
    public int bodyId;
    public string name;
    public ProtectedInt32 bounty = 0;
    public int position = -1;
    public bool hasFallen;
    /// <summary>
    /// Replaced by the dictionary passed to the first constructor, so that instance is shared with
    /// the caller rather than built here.
    /// </summary>
    public Dictionary<string, int> stats = new Dictionary<string, int>();
    /// <summary>
    /// Running totals of stat increases applied through GrantStatGrowth, keyed by the seven stat
    /// names seeded in the constructor.
    /// </summary>
    public Dictionary<string, int> statsGrowth;
    public bool wasRevived;
    /// <summary>
    /// Career tallies keyed Battles, Kills and Deaths, advanced by UpdateBattleStats.
    /// </summary>
    public Dictionary<string, int> statsBattle;
    /// <summary>
    /// Maps a slot name to its equipped item, and a null value means the slot is empty. Methods
    /// below index these keys directly, so all seven slots must exist before any sprite, profession
    /// or equip call.
    /// </summary>
    public Dictionary<string, Item> items = new Dictionary<string, Item>();
    public ProtectedInt32 level;
    public ProtectedInt32 exp;

    public Item lootItem;
    /// <summary>
    /// Stored result of CalculateChecksum, which CompareChecksum checks against a fresh
    /// calculation.
    /// </summary>
    public ProtectedInt32 checksum;

    public Dwarf(int id, int faceId, string name, Dictionary<string, int> stats)
    {
        this.id = id;
        this.faceId = faceId;
        this.bodyId = 1;
        this.name = name;
        this.stats = stats;

        this.level = 1;
        this.exp = 0;

        race = Race.Dwarf;

        // Every slot is seeded with null so that later indexer reads find the key instead of
        // throwing.
        items["WeaponMainhand"] = null;
        items["WeaponOffhand"] = null;
        items["Helmet"] = null;
        items["Shoulders"] = null;
        items["Shield"] = null;
        items["Artifact1"] = null;
        items["Artifact2"] = null;

        statsGrowth = new Dictionary<string, int>
        {
            {"Stamina", 0},
            {"Wisdom", 0},
            {"Intelligence", 0},
            {"Strength", 0},
            {"Dexterity", 0},
            {"Speed", 0},
            {"Weight", 0}
        };

        statsBattle = new Dictionary<string, int>
        {
            {"Battles", 0},
            {"Kills", 0},
            {"Deaths", 0}
        };

        // This runs last so the checksum covers the final stats, level and exp.
        UpdateChecksum();
    }

    /// <summary>
    /// Builds a separate copy: the stat dictionaries are rebuilt and each equipped item passes
    /// through the Item constructor, while lootItem is assigned by reference. hasFallen and
    /// wasRevived are not copied and start false.
    /// </summary>
    public Dwarf (Dwarf dwarf)
    {
        this.id = dwarf.id;
        this.faceId = dwarf.faceId;
        this.bodyId = dwarf.bodyId;
        this.name = dwarf.name;
        this.position = dwarf.position;
        this.bounty = dwarf.bounty;
        this.level = dwarf.level;
        this.exp = dwarf.exp;
        this.checksum = dwarf.checksum;
        this.race = dwarf.race;
        this.lootItem = dwarf.lootItem;

        if (dwarf.stats != null)
        {
            this.stats = new Dictionary<string, int>(dwarf.stats);
        }

        if (dwarf.statsGrowth != null)
        {
            this.statsGrowth = new Dictionary<string, int>(dwarf.statsGrowth);
        }

        if (dwarf.statsBattle != null)
        {
            this.statsBattle = new Dictionary<string, int>(dwarf.statsBattle);
        }

        // The items dictionary comes from the field initializer, so the slots are seeded again
        // before copying, and null slots in the source stay null here.
        items["WeaponMainhand"] = null;
        items["WeaponOffhand"] = null;
        items["Helmet"] = null;
        items["Shoulders"] = null;
        items["Shield"] = null;
        items["Artifact1"] = null;
        items["Artifact2"] = null;

        if (dwarf.items != null)
        {
            foreach (KeyValuePair<string, Item> entry in dwarf.items)
            {
                if (entry.Value != null)
                {
                    this.items[entry.Key] = new Item(entry.Value);
                }
            }
        }
    }

    public Sprite GetOffhandSprite()
    {
        return Resources.Load<Sprite>("Sprites/" + GetOffhandName());
    }
    
    /// <summary>
    /// Only a two-handed bow or cannon in the main hand gives an offhand sprite. For example, an
    /// orc holding a "Bow (2H)" gets "orc_offhand_straight". Every other case returns "none", so
    /// GetOffhandSprite then loads "Sprites/none".
    /// </summary>
    public string GetOffhandName()
    {
        string offhandRace = "dwarf_";

        if(race == Race.Orc)
        {
            offhandRace = "orc_";
        }

        if(items["WeaponMainhand"] != null)
        {
            if(items["WeaponMainhand"].type == "Bow (2H)" || items["WeaponMainhand"].type == "Cannon (2H)")
            {
                return offhandRace + "offhand_straight";
            }
        }
        
        return "none";
    }

    public Sprite GetMainhandSprite()
    {
        return Resources.Load<Sprite>("Sprites/" + GetMainhandName());
    }
    
    /// <summary>
    /// A troll with bodyId 1 to 3 gets a fixed hand sprite before any weapon check. Otherwise a
    /// Sword, Dagger or Cannon type, or an empty main hand with no shield, gives hand_down, and any
    /// other weapon, or a shield alone, gives hand_flexed. Every race except Orc uses the dwarf_
    /// prefix here.
    /// </summary>
    public string GetMainhandName()
    {
        string mainhandRace = "dwarf_";

        if(race == Race.Orc)
        {
            mainhandRace = "orc_";
        }
        if(race == Race.Troll)
        {
            if(bodyId == 1)
            {
                return "troll_hand_down_1";
            }
            if(bodyId == 2)
            {
                return "troll_hand_flexed_2";
            }
            if(bodyId == 3)
            {
                return "troll_hand_flexed_3";
            }
        }
        
        if(items["WeaponMainhand"] != null)
        {
            if(items["WeaponMainhand"].type.Contains("Sword") || items["WeaponMainhand"].type.Contains("Dagger") || items["WeaponMainhand"].type.Contains("Cannon"))
            {
                return mainhandRace + "hand_down";
            }
            else
            {
                return mainhandRace + "hand_flexed";
            }
        }
        else if (items["Shield"] != null)
        {
            return mainhandRace + "hand_flexed";
        }
        else
        {
            return mainhandRace + "hand_down";
        }
    }

    public Sprite GetFaceSprite()
    {
        return Resources.Load<Sprite>("Sprites/" +GetFaceName());
    }

    /// <summary>
    /// Only Orc changes the prefix. For example, faceId 3 gives "orc_face_3" for an orc and
    /// "dwarf_face_3" for every other race.
    /// </summary>
    public string GetFaceName()
    {
        string faceSpriteName = "dwarf_face_" + faceId;

        if(race == Race.Orc)
        {
            faceSpriteName = "orc_face_" + faceId;
        }

        return faceSpriteName;
    }

    public Sprite GetBodySprite()
    {
        return Resources.Load<Sprite>("Sprites/" + GetBodyName());
    }

    /// <summary>
    /// Orc and Troll have their own body prefixes, and Dwarf and Dragon use "dwarf_body_".
    /// </summary>
    public string GetBodyName()
    {
        string bodySpriteName = "dwarf_body_" + bodyId;

        if(race == Race.Orc)
        {
            bodySpriteName = "orc_body_" + bodyId;
        }
        if(race == Race.Troll)
        {
            bodySpriteName = "troll_body_" + bodyId;
        }

        return bodySpriteName;
    }

    /// <summary>
    /// The four part names map to the sprite builders above. Any other name is read as a slot key
    /// and yields that item's icon, or null when the key is unknown or the slot is empty.
    /// </summary>
    public Sprite GetSpriteFromName(string name)
    {
        switch(name)
        {
            case "Offhand":
                return GetOffhandSprite();
            case "Mainhand":
                return GetMainhandSprite();
            case "Face":
                return GetFaceSprite();
            case "Body":
                return GetBodySprite();
            default:
                if(items.ContainsKey(name) && items[name] != null)
                {
                    return items[name].icon;
                }
                break;
        }
        return null;
    }


    /// <summary>
    /// Picks a slot from the item's type text, checked in this order: "(2H)" or "(main-hand)", then
    /// "(1H)", then "(off-hand)", then "Shield". Any other type must itself be a slot key such as
    /// "Helmet", or the indexer throws. The returned list holds every item taken off: the one
    /// displaced plus any removed for a profession clash.
    /// </summary>
    public List<Item> GiveItem(Item item)
    {
        List<Item> oldProfessionItems = new List<Item>();

        // This stays "None" for armour and artifacts, so equipping those never starts the
        // profession sweep below.
        string unidealProfession = "None";

        if(item.type.Contains("(2H)") || item.type.Contains("(main-hand)"))
        {
            if(items["WeaponMainhand"] != null)
            {
                oldProfessionItems.Add(items["WeaponMainhand"]);
            }
            items["WeaponMainhand"] = item;
            unidealProfession = item.profession;
        }
        else if(item.type.Contains("(1H)"))
        {
            if(items["WeaponOffhand"] != null)
            {
                oldProfessionItems.Add(items["WeaponOffhand"]);
            }
            items["WeaponOffhand"] = item;

            // A one-hand weapon sets the profession only when no shield is worn, or when the
            // weapon itself is a Paladin item, because WeaponOffhand now holds the new item.
            if(items["Shield"] == null)
            {
                unidealProfession = item.profession;
            }
            else
            {
                if(items["WeaponOffhand"].profession == "Paladin")
                {
                    unidealProfession = item.profession;
                }
            }
        }
        else if (item.type.Contains("(off-hand)"))
        {
            if(items["WeaponOffhand"] != null)
            {
                oldProfessionItems.Add(items["WeaponOffhand"]);
            }
            items["WeaponOffhand"] = item;
            unidealProfession = item.profession;
        }
        else if(item.type.Contains("Shield"))
        {
            if(items["Shield"] != null)
            {
                oldProfessionItems.Add(items["Shield"]);
            }
            items["Shield"] = item;
            unidealProfession = item.profession;
        }
        else
        {
            if(items[item.type] != null)
            {
                oldProfessionItems.Add(items[item.type]);
            }
            items[item.type] = item;
        }

        if(unidealProfession != "None")
        {
            // The keys are copied first so that slot values can be replaced inside the loop.
            List<string> keys = new List<string>(items.Keys);
            foreach(string key in keys)
            {
                if(items[key] != null)
                {
                    if(items[key].profession != "All")
                    {
                        // One-hand weapons are skipped when a Paladin shield is worn and the new
                        // profession is Knight or Paladin. Otherwise any item whose profession is
                        // neither "All" nor the new one is unequipped. The new item matches its
                        // own profession, so it stays.
                        if( !((items[key].type.Contains("(1H)") && items["Shield"] != null && items["Shield"].profession == "Paladin")
                        && (unidealProfession == "Knight" || unidealProfession == "Paladin")))
                        {
                            if(items[key].profession != unidealProfession)
                            {
                                oldProfessionItems.Add(items[key]);
                                items[key] = null;

                                // An emptied helmet slot is filled again with the normal "Bucket"
                                // item instead of being left null.
                                if(key == "Helmet")
                                {
                                    items[key] = ItemHelpers.Instance.GetItem("Bucket", "normal");
                                }
                            }
                        }
                    }
                }
            }
        }
        return oldProfessionItems;
    }

    /// <summary>
    /// The main hand takes priority over the shield, and "None" is returned when both slots are
    /// empty.
    /// </summary>
    public string getUltimate()
    {
        string ultimate = "None";

        if (items["WeaponMainhand"] != null)
        {
            ultimate = items["WeaponMainhand"].ultimate;
        }
        else if (items["Shield"] != null)
        {
            ultimate = items["Shield"].ultimate;
        }

        return ultimate;
    }
    /// <summary>
    /// The priority is main hand, then shield, then offhand. For example, a dwarf with a shield and
    /// an offhand item reports the shield's profession.
    /// </summary>
    public string GetProfession()
    {
        string profession = "None";

        if (items["WeaponMainhand"] != null)
        {
            profession = items["WeaponMainhand"].profession;
        }
        else if (items["Shield"] != null)
        {
            profession = items["Shield"].profession;
        }
        else if ( items["WeaponOffhand"] != null)
        {
            profession = items["WeaponOffhand"].profession;
        }

        return profession;
    }

    /// <summary>
    /// Uses the same slot priority as GetProfession and falls back to 100 when all three slots are
    /// empty. The chosen item must have an "AttackMana" stat.
    /// </summary>
    public int getMaxMana()
    {
        int mana = 100;

        if (items["WeaponMainhand"] != null)
        {
            mana = items["WeaponMainhand"].stats["AttackMana"];
        }
        else if (items["Shield"] != null)
        {
            mana = items["Shield"].stats["AttackMana"];
        }
        else if (items["WeaponOffhand"] != null)
        {
            mana = items["WeaponOffhand"].stats["AttackMana"];
        }

        return mana;
    }

    /// <summary>
    /// For example, 10 exp with a multiplier of 1.25 gives floor(12.5) = 12 exp.
    /// </summary>
    public int GainExpBattle(int value)
    {
        value = Mathf.FloorToInt(value * GetExpMultiplier());
        return GainExp(value);
    }
    public int GainExpRetirement(int value)
    {
        return GainExp(value, true);
    }

    /// <summary>
    /// A fallen dwarf gains nothing. Exp above each threshold carries over, and the threshold is
    /// computed again after each level. For example, at level 1 with 0 exp, a gain of 12 meets the
    /// 5 needed and reaches level 2 with 7 exp. That meets the 6 needed and reaches level 3 with 1
    /// exp. Level 3 needs 9, so the loop stops and the method returns 2.
    /// </summary>
    public int GainExp(int value, bool skipBattleEffects = false)
    {
        if(hasFallen)
        {
            return 0;
        }
        int totalLevelsGained = 0;
        int requiredExpForNextLevel = GetExpForNextLevel();
        exp = exp + value;
        while (exp >= requiredExpForNextLevel)
        {
            level = level + 1;
            totalLevelsGained++;
            exp = exp - requiredExpForNextLevel;
            requiredExpForNextLevel = GetExpForNextLevel();
        }

        return totalLevelsGained;
    }

    /// <summary>
    /// Starts at 1 and adds each artifact's increasedExpPerc as a fraction, plus 0.2 for the "Quick
    /// Learner" passive. For example, artifacts of 10 and 15 percent give 1.25, or 1.45 with the
    /// passive.
    /// </summary>
    public float GetExpMultiplier()
    {
        float multiplier = 1.0f;
        if (items["Artifact1"] != null)
        {
            if (items["Artifact1"].specialStats.ContainsKey("increasedExpPerc"))
            {
                multiplier += items["Artifact1"].specialStats["increasedExpPerc"] / 100f;
            }
        }
        if (items["Artifact2"] != null)
        {
            if (items["Artifact2"].specialStats.ContainsKey("increasedExpPerc"))
            {
                multiplier += items["Artifact2"].specialStats["increasedExpPerc"] / 100f;
            }
        }
        if(items.ContainsKey("Passive") && items["Passive"].title == "Quick Learner")
        {
            multiplier += 0.2f;
        }
        return multiplier;
    }

    private void IncreaseStatsFromArtifact(Item item, bool skipBattleEffects)
    {
        if (item == null)
        {
            return;
        }

        if (item.specialStats.ContainsKey("lvlUpGoldPerLvl") && this.race == Race.Dwarf && !skipBattleEffects)
        {
            MainManager.Instance.gold += this.level * item.specialStats["lvlUpGoldPerLvl"];
        }

        if (item.specialStats.ContainsKey("lvlUpSTR"))
        {
            stats["Strength"] += item.specialStats["lvlUpSTR"];
            statsGrowth["Strength"] += item.specialStats["lvlUpSTR"];
        }
        if (item.specialStats.ContainsKey("lvlUpSTA"))
        {
            stats["Stamina"] += item.specialStats["lvlUpSTA"];
            statsGrowth["Stamina"] += item.specialStats["lvlUpSTA"];
        }
        if (item.specialStats.ContainsKey("lvlUpINT"))
        {
            stats["Intelligence"] += item.specialStats["lvlUpINT"];
            statsGrowth["Intelligence"] += item.specialStats["lvlUpINT"];
        }
        if (item.specialStats.ContainsKey("lvlUpWIS"))
        {
            stats["Wisdom"] += item.specialStats["lvlUpWIS"];
            statsGrowth["Wisdom"] += item.specialStats["lvlUpWIS"];
        }
        if (item.specialStats.ContainsKey("lvlUpDEX"))
        {
            stats["Dexterity"] += item.specialStats["lvlUpDEX"];
            statsGrowth["Dexterity"] += item.specialStats["lvlUpDEX"];
        }
    }

    /// <summary>
    /// The profession must be a key of DwarfDatabase.ProfessionAttributes. The "None" returned for
    /// an empty loadout is not a key, so the lookup throws in that case.
    /// </summary>
    public List<string> GetMainAttributes()
    {
        string profession = GetProfession();

        return DwarfDatabase.ProfessionAttributes[profession];
    }

    /// <summary>
    /// The threshold is floor(level^1.5) + 4, which gives 5 at level 1, 6 at level 2 and 12 at
    /// level 4.
    /// </summary>
    public int GetExpForNextLevel()
    {
        return Mathf.FloorToInt(Mathf.Pow(level, 1.5f)) + 4;
    }

    /// <summary>
    /// Rebuilds each equipped item through the Item constructor, and empty slots stay null.
    /// </summary>
    public void ReloadItems()
	{
        List<string> keys = new List<string>(items.Keys);
        foreach(string key in keys)
        {
            if (items[key] != null)
            {
                items[key] = new Item(items[key]);
            }
        }
    }

    /// <summary>
    /// Returns false at once when the dwarf has not fallen. A "Phoenix Feather" in either artifact
    /// slot clears hasFallen and sets wasRevived, and the method returns wasRevived.
    /// </summary>
    public bool Revive()
    {
        if(!hasFallen)
        {
            return false;
        }
        if(items["Artifact1"] != null && items["Artifact1"].title == "Phoenix Feather")
        {
            hasFallen = false;
            wasRevived = true;
        }
        if(items["Artifact2"] != null && items["Artifact2"].title == "Phoenix Feather")
        {
            hasFallen = false;
            wasRevived = true;
        }
        return wasRevived;
    }

    /// <summary>
    /// Adds each non-zero increase to both stats and statsGrowth, so every such key must already
    /// exist in both dictionaries. The checksum is then refreshed to match the new stats.
    /// </summary>
    public void GrantStatGrowth( Dictionary<string, int> increasedStats)
    { 
        foreach(KeyValuePair<string, int> element in increasedStats)
        {
            if(element.Value != 0)
            {
                stats[element.Key] += element.Value;
                statsGrowth[element.Key] += element.Value;
            }
        }
        UpdateChecksum();
    }

    /// <summary>
    /// A dwarf that fell in this battle counts one death, even if it was revived. The battleStats
    /// dictionary must hold a lowercase "kills" entry.
    /// </summary>
    public void UpdateBattleStats( Dictionary<string, int> battleStats)
    {
        if(hasFallen || wasRevived)
        {
            statsBattle["Deaths"] += 1;
        }

        statsBattle["Battles"] += 1;
        statsBattle["Kills"] += battleStats["kills"];
    }

    /// <summary>
    /// Starts from a fixed constant and adds every stat value, exp and level. For example, stats
    /// summing to 8 with exp 2 and level 1 give 260890 + 11 = 260901. Because only a sum is taken,
    /// dictionary order does not matter.
    /// </summary>
    private ProtectedInt32 CalculateChecksum()
    {
        ProtectedInt32 checksum = new ProtectedInt32(260890);
        foreach(KeyValuePair<string, int> element in stats)
        {
            checksum += element.Value;
        }
        checksum += exp;
        checksum += level;

        return checksum;
    }

    public void UpdateChecksum()
    {
        checksum = CalculateChecksum();
    }

    /// <summary>
    /// Returns true when stats, exp and level still produce the stored checksum.
    /// </summary>
    public bool CompareChecksum()
    {
        ProtectedInt32 newChecksum = CalculateChecksum();
        if(checksum != newChecksum)
        {
            return false;
        }
        else{
            return true;
        }
    }
}
