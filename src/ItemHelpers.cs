using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Persistent singleton with the item rules: fresh items at a rarity, costs, rarity colours and
/// shop odds, the shop's titles per tier, forge steps and stat modifiers, the growth that advanced
/// classes' gear asks for, the first-round offers and the loot rules after a battle.
/// </summary>
public class ItemHelpers : MonoBehaviour
{
    public static ItemHelpers Instance;

    /// <summary>
    /// The rarity ladder; each forge step moves an item one up.
    /// </summary>
    public static Dictionary<string, int> rarityValues = new Dictionary<string, int>()
    {
        { "normal", 0 },
        { "good", 1 },
        { "rare", 2 },
        { "epic", 3 },
        { "legendary", 4 },
        { "mythic", 5 }
    };

    /// <summary>
    /// "Classes and Stats" keys of the stat modifiers whose identifier is not itself that key; the
    /// main stats are shown under their own names.
    /// </summary>
    public static Dictionary<string, string> statModifierOptionsToDisplay = new Dictionary<string, string>()
    {
        { "critChance", "Crit Chance" },
        { "critDamage", "Crit Damage" },
        { "lifeRegen", "Life Regen" }
    };

    private List<string> _rarities = new() { "normal", "good", "rare", "epic", "legendary", "mythic" };

    // The price is multiplied by these, so each rarity step doubles the cost. "random" is the
    // rarity of the advanced shop's preview, shown at the normal price and colour.
    private Dictionary<string, int> _rarityCostFactors = new()
    {
        { "normal", 1 },
        { "good", 2 },
        { "rare", 4 },
        { "epic", 8 },
        { "legendary", 16 },
        { "mythic", 32 },
        { "random", 1 }
    };

    private Dictionary<string, string> _rarityColors = new()
    {
        { "normal", "#ffffffff" },
        { "good", "#1eff00ff" },
        { "rare", "#0070ddff" },
        { "epic", "#a335eeff" },
        { "legendary", "#ff8000ff" },
        { "mythic", "#ff2020ff" },
        { "random", "#ffffffff" }
    };

    // Titles the shop adds at each tier (index 0 is tier 1); a tier sells its own titles and those
    // of the tiers below, and every tier above the last sells them all. Not sold: the zero-cost
    // starter gear, the advanced classes' main items (the advanced shop sells those) and the orcish
    // and elite gear, which only drops from enemies.
    private List<List<string>> _shopTierItems = new()
    {
        new() { "Leather Helmet", "Leather Shoulders", "Cloth Shoulders", "Copper Helmet", "Copper Shoulders",
                "Knight Helmet", "Knight Shoulders", "Red Steel Shoulders", "Steel Helmet", "Wizard Hat",
                "Wooden Spear", "Wooden Shield", "Wooden Bow", "Hammer of Wrath", "Golden Shield", "Wizard Staff" },
        new() { "Divine Crown", "Divine Shoulders", "Helmet of Wrath", "Shoulders of Wrath", "Shamanic Mask",
                "Shamanic Shoulders", "Black Mage Hood", "Black Mage Shoulders", "Dark Helmet", "Dark Quiver",
                "Assassins Mask", "Assassins Shoulders", "Golden Knight Helmet", "Helmet of War", "Shoulders of War",
                "Warhammer", "Battle Axe", "Cleaver", "Bow of Wrath", "Dark Bow", "Golden Spear", "Pike", "Bulwark",
                "Reinforced Shield", "Assassins Blade", "Assassins Razor", "Shamanic Staff", "Divine Staff",
                "Banner of War", "Banner of Death", "Electric Staff" },
        new() { "Staff of Water", "Bastion", "Helmet of the Sun Archer", "Dwarven Helmet", "Moonlight Hood",
                "Dwarven Dual Axe", "Staff of Thunder", "Staff of Fire", "Frostsinger", "Bow of the Sun Archer",
                "Moonlight Bow", "Banner of Courage", "White Reavers Cape", "Dwarven Cloak" },
        new() { "Quiver of the Sun Archer", "Quiver of Blight", "Moonlight Quiver", "Benediction", "Serpent Staff",
                "White Reavers Hood", "Titan Shoulderguards", "Titan Faceguard", "Golden Pauldrons", "Warblade",
                "Djinn Shoulderwraps", "Banner of Hope", "White Death", "White Demise" },
        new() { "Worldbreaker", "Djinn Headcover", "Dragon Staff", "Djinn Staff" }
    };

    // The other gear of the advanced classes, sold at every tier once the class is unlocked in the
    // skill tree.
    private Dictionary<SkillTree.SkillName, List<string>> _advancedClassItems = new()
    {
        { SkillTree.SkillName.Paladin, new() { "Justice", "Holy Crown", "Holy Mantle" } },
        { SkillTree.SkillName.Warpriest, new() { "Holy Casque", "Holy Spaulders" } },
        { SkillTree.SkillName.Reaper, new() { "Crimson Visage", "Crimson Shoulderguards" } },
        { SkillTree.SkillName.Warlock, new() { "Night Hood", "Night Shoulders" } },
        { SkillTree.SkillName.Cannoneer, new() { "Bone Dome", "Tailpipe Shoulders" } }
    };

    // Growth (Dwarf.statsGrowth) a dwarf needs for the gear of an advanced class: 10 in each of the
    // class's attributes, Dexterity counting twice for the Cannoneer as in
    // DwarfDatabase.ProfessionAttributes.
    private Dictionary<string, Dictionary<string, int>> _professionRequirements = new()
    {
        { "Paladin", new() { { "Stamina", 10 }, { "Wisdom", 10 } } },
        { "Warpriest", new() { { "Wisdom", 10 }, { "Strength", 10 } } },
        { "Reaper", new() { { "Strength", 10 }, { "Intelligence", 10 } } },
        { "Warlock", new() { { "Intelligence", 10 }, { "Dexterity", 10 } } },
        { "Cannoneer", new() { { "Dexterity", 20 } } }
    };

    // Stat modifiers the forge offers, identifier and value; crit chance and crit damage are
    // percent.
    private Dictionary<string, int> _statModifierOptions = new()
    {
        { "Stamina", 5 },
        { "Wisdom", 3 },
        { "Intelligence", 3 },
        { "Strength", 3 },
        { "Dexterity", 3 },
        { "Speed", 2 },
        { "critChance", 3 },
        { "critDamage", 10 },
        { "lifeRegen", 2 }
    };

    // The first shop of a run offers one weapon of each basic class, none twice.
    private List<string> _firstRoundItems = new()
    {
        "Hammer of Wrath", "Warhammer", "Wooden Bow", "Wizard Staff", "Shamanic Staff", "Assassins Blade", "Banner of War"
    };
    private List<string> _firstRoundItemsLeft = new();

    private void Awake()
    {
        // A second copy from a reloaded scene destroys itself so only the first instance remains.
        if (Instance != null)
        {
            Destroy(gameObject);
            return;
        }
        Instance = this;
        DontDestroyOnLoad(gameObject);
    }

    /// <summary>
    /// A fresh copy of the catalogue entry (ItemDatabase, or ItemOrcDatabase through its fallback)
    /// raised from normal to the rarity, one forge step with a random stat modifier per step, so an
    /// item found at a rarity matches one forged to it. "random" rolls the rarity from the shop
    /// tier's odds.
    /// </summary>
    public Item GetItem(string itemName, string rarity = "random", bool forPlayer = false)
    {
        if (rarity == "random")
        {
            rarity = GetRarityForShopTier((int)(MainManager.Instance.shopTier), forPlayer);
        }
        Item item = new(ItemDatabase.Instance.GetItemBase(itemName));
        // The advanced shop's preview leaves "random" on the catalogue entry it shows.
        item.rarity = "normal";
        for (int i = 0; i < rarityValues[rarity]; i++)
        {
            UpgradeItem(item, true);
        }
        return item;
    }

    /// <summary>
    /// Buy price; an item sells for a third of it and the forge's hammer costs all of it.
    /// </summary>
    public int GetItemTotalCost(Item item)
    {
        return item.price * _rarityCostFactors[item.rarity];
    }

    public Color GetRarityColor(string rarity)
    {
        string hex = _rarityColors[rarity];
        return new Color(
            System.Convert.ToInt32(hex.Substring(1, 2), 16) / 255f,
            System.Convert.ToInt32(hex.Substring(3, 2), 16) / 255f,
            System.Convert.ToInt32(hex.Substring(5, 2), 16) / 255f,
            System.Convert.ToInt32(hex.Substring(7, 2), 16) / 255f);
    }

    /// <summary>
    /// The colour as "#rrggbbaa" for a rich-text color tag.
    /// </summary>
    public string GetRarityColorHex(string rarity)
    {
        return _rarityColors[rarity];
    }

    /// <summary>
    /// Rolls a rarity with the odds of GetRarityChanceForShopTier. forPlayer tells the clan's draws
    /// from the enemies' gear; both roll with the same odds.
    /// </summary>
    public string GetRarityForShopTier(int shopTier, bool forPlayer)
    {
        Dictionary<string, float> chanceByRarity = GetRarityChanceForShopTier(shopTier);
        float roll = Random.Range(0f, 100f);
        string rarity = "normal";
        for (int i = 1; i < _rarities.Count; i++)
        {
            if (roll < chanceByRarity[_rarities[i]])
            {
                rarity = _rarities[i];
            }
        }
        return rarity;
    }

    /// <summary>
    /// Cumulative chances in percent, each the chance of at least that rarity. One step up has the
    /// chance tier / (tier + 9), e.g. 10% at tier 1 and 50% at tier 9, and every further step
    /// multiplies by it again, so each tier improves the odds without ever making them certain.
    /// </summary>
    public Dictionary<string, float> GetRarityChanceForShopTier(int shopTier)
    {
        float stepChance = shopTier / (shopTier + 9f);
        Dictionary<string, float> chanceByRarity = new();
        for (int i = 1; i < _rarities.Count; i++)
        {
            chanceByRarity.Add(_rarities[i], 100f * Mathf.Pow(stepChance, i));
        }
        return chanceByRarity;
    }

    /// <summary>
    /// Paladin, Warpriest, Reaper, Warlock and Cannoneer, the classes unlocked in the skill tree.
    /// </summary>
    public bool IsAdvancedProfession(string profession)
    {
        return _professionRequirements.ContainsKey(profession);
    }

    /// <summary>
    /// One of the forge's stat modifiers, drawn at random, as identifier and value.
    /// </summary>
    public (string, int) GetRandomStatModifier(Item item)
    {
        List<string> identifiers = new(_statModifierOptions.Keys);
        string identifier = identifiers[Random.Range(0, identifiers.Count)];
        return (identifier, _statModifierOptions[identifier]);
    }

    /// <summary>
    /// A random title the shop sells at that tier, at a rarity rolled with that tier's odds.
    /// </summary>
    public Item GetRandomItemForShopTier(int shopTier)
    {
        List<string> itemNames = GetAvailableItemList(shopTier);
        string itemName = itemNames[Random.Range(0, itemNames.Count)];
        return GetItem(itemName, GetRarityForShopTier(shopTier, true), true);
    }

    /// <summary>
    /// The growth the item asks for, as "Stamina 10, Wisdom 10"; with a dwarf only the parts it
    /// lacks. "" means nothing is missing.
    /// </summary>
    public string GetProfessionRequirementsDisplay(Item item, Dwarf dwarf)
    {
        List<string> missing = new();
        foreach (KeyValuePair<string, int> requirement in GetProfessionRequirements(item))
        {
            if (dwarf == null || dwarf.statsGrowth[requirement.Key] < requirement.Value)
            {
                missing.Add(LocalizationManager.Instance.GetLocalizedString("Classes and Stats", requirement.Key) + " " + requirement.Value);
            }
        }
        return string.Join(", ", missing);
    }

    /// <summary>
    /// Minimum growth per attribute; empty for gear that is not of an advanced class.
    /// </summary>
    public Dictionary<string, int> GetProfessionRequirements(Item item)
    {
        if (!IsAdvancedProfession(item.profession))
        {
            return new Dictionary<string, int>();
        }
        return new Dictionary<string, int>(_professionRequirements[item.profession]);
    }

    /// <summary>
    /// Titles the shop sells at the tier, the advanced classes' gear included once unlocked.
    /// </summary>
    public List<string> GetAvailableItemList(int shopTier)
    {
        List<string> itemNames = new();
        for (int tier = 1; tier <= shopTier && tier <= _shopTierItems.Count; tier++)
        {
            itemNames.AddRange(_shopTierItems[tier - 1]);
        }
        foreach (KeyValuePair<SkillTree.SkillName, List<string>> classItems in _advancedClassItems)
        {
            if (SkillTreeManager.Instance.skillData[classItems.Key] > 0)
            {
                itemNames.AddRange(classItems.Value);
            }
        }
        return itemNames;
    }

    /// <summary>
    /// One forge step on a non-artifact: the stats grow by GetUpgradeChanges and the rarity moves
    /// one up. With addRandomModifier a random stat modifier is added as well; the forge passes
    /// false and lets the player pick one.
    /// </summary>
    public void UpgradeItem(Item item, bool addRandomModifier)
    {
        foreach (KeyValuePair<string, int> change in GetUpgradeChanges(item))
        {
            item.stats[change.Key] += change.Value;
        }
        item.rarity = _rarities[rarityValues[item.rarity] + 1];

        if (addRandomModifier)
        {
            (string identifier, int value) = GetRandomStatModifier(item);
            if (item.statModifiers.ContainsKey(identifier))
            {
                item.statModifiers[identifier] += value;
            }
            else
            {
                item.statModifiers.Add(identifier, value);
            }
        }
        item.UpdateChecksum();
    }

    public void ResetFirstRoundItems()
    {
        _firstRoundItemsLeft = new List<string>(_firstRoundItems);
    }

    /// <summary>
    /// The gains of the next forge step for every stat key: a fifth of each stat above 0, at least
    /// 1, and a tenth for Weight; attack speed and mana cost stay.
    /// </summary>
    public Dictionary<string, int> GetUpgradeChanges(Item item)
    {
        Dictionary<string, int> changes = new();
        foreach (KeyValuePair<string, int> stat in item.stats)
        {
            int gain = 0;
            if (stat.Value > 0 && stat.Key != "AttackSpeed" && stat.Key != "AttackMana")
            {
                gain = stat.Key == "Weight" ? stat.Value / 10 : stat.Value / 5;
                if (gain < 1)
                {
                    gain = 1;
                }
            }
            changes.Add(stat.Key, gain);
        }
        return changes;
    }

    /// <summary>
    /// A first-round title not offered since the last reset. A level-1 map that is opened again
    /// after all were offered, or a run loaded without a reset, starts the list over.
    /// </summary>
    public Item GetUniqueFirstRoundItem()
    {
        if (_firstRoundItemsLeft.Count == 0)
        {
            ResetFirstRoundItems();
        }
        int idx = Random.Range(0, _firstRoundItemsLeft.Count);
        string itemName = _firstRoundItemsLeft[idx];
        _firstRoundItemsLeft.RemoveAt(idx);
        return GetItem(itemName, "random", true);
    }

    /// <summary>
    /// At most this many random drops per battle: 1, and one more every 20 levels up to 5.
    /// </summary>
    public int GetMaxNumberItems(int level)
    {
        return Mathf.Min(1 + level / 20, 5);
    }

    /// <summary>
    /// Chance per fallen enemy: 5% plus 0.1% per level, at most 15%, and Thief's Greed adds its
    /// percent once for every thief in the clan.
    /// </summary>
    public float GetDropChance(int level)
    {
        float dropChance = Mathf.Min(0.05f + level / 1000f, 0.15f);

        int thieves = 0;
        foreach (Dwarf dwarf in MainManager.Instance.playerDwarfs)
        {
            if (dwarf.GetProfession() == "Thief")
            {
                thieves++;
            }
        }
        dropChance += thieves * SkillTreeManager.Instance.GetSkillNumbers(SkillTree.SkillName.ThiefsGreed)[0] / 100f;
        return dropChance;
    }
}
