/*
 * Holds a fixed catalogue of 25 items in a single, scene-persistent component and lets other code
 * look items up by title. When the first copy wakes, Awake claims the static Instance, marks its
 * GameObject to survive scene loads and fills the list through BuildDatabase. Any later copy
 * destroys its own GameObject and builds nothing. GetItemBase then does a linear search of that
 * list, so callers must reach it through Instance only after this component's Awake has run;
 * before that, Instance is null.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Nothing here runs unless the component sits on a GameObject in a loaded scene, because the
/// catalogue is built only from Awake.
/// </summary>
public class ItemOrcDatabase : MonoBehaviour
{
    /// <summary>
    /// Set once by the first copy to finish Awake and read by every caller. It is public, so other
    /// code can overwrite it. If its GameObject is destroyed explicitly, Unity's overloaded null
    /// check treats the reference as null, and the next copy to wake takes over.
    /// </summary>
    public static ItemOrcDatabase Instance;

    /// <summary>
    /// Any contents this list holds before Awake, such as entries set in the Inspector, are thrown
    /// away when BuildDatabase assigns a new list. In a copy that destroys itself, the list is
    /// never rebuilt and stays as it was.
    /// </summary>
    public List<Item> items = new List<Item>();

    /// <summary>
    /// Guards against duplicates so that one catalogue exists across scene loads. A copy placed in
    /// a later scene meets an existing Instance here and removes itself.
    /// </summary>
    private void Awake()
    {
        // Uses Unity's equality, so a destroyed previous holder counts as absent, and this copy
        // becomes the new Instance.
        if (Instance != null)
        {
            // Destroy is deferred until the end of the frame, so this object still exists for the
            // rest of this call.
            Destroy(gameObject);
            // Without this return, the duplicate would overwrite Instance with an object that is
            // about to be destroyed, and it would rebuild the list for nothing.
            return;
        }

        // Instance is assigned before the list is filled, but both happen within this one Awake
        // call. No lookup can slip in between them unless other code runs synchronously during
        // BuildDatabase.
        Instance = this;
        // Keeps this GameObject, and with it the built list, alive when a new scene loads.
        DontDestroyOnLoad(gameObject);

        // Runs only for the copy that kept Instance, so the catalogue is built once per surviving
        // object.
        BuildDatabase();
    }

    /// <summary>
    /// Returns the first item in list order whose title equals itemName, or the item type's default
    /// value when none matches. Callers must check the result before use.
    /// </summary>
    public Item GetItemBase(string itemName)
    {
        // The match is an ordinal, case-sensitive comparison of strings. For example, a lookup of
        // "dark piercing bow" does not match "Dark Piercing Bow". Each call scans the list from
        // the start. When two entries share a title, only the one nearer the front is ever
        // returned.
        return items.Find(item => item.title == itemName);
    }

    /// <summary>
    /// Replaces the whole list with a new one rather than adding to it, so calling this again
    /// resets the catalogue and drops any items added at runtime.
    /// </summary>
    void BuildDatabase()
    {
        items = new List<Item>
    {
        new Item(
            0,
            "bow_dark",
            "Dark Piercing Bow",
            "Bow (2H)",
            "Piercing Arrow",
            "Archer",
            100,
            new Dictionary<string, int>
            {
                { "Stamina", 10 },
                { "Wisdom", 0 },
                { "Intelligence", 0 },
                { "Strength", 0 },
                { "Dexterity", 6 },
                { "Speed", 4 },
                { "Weight", 20 },
                { "AttackMin", 4 },
                { "AttackMax", 8 },
                { "AttackSpeed", 90 },
                { "AttackMana", 80 }
            }
        ),

        new Item(
            1,
            "shoulders_dark_quiver",
            "Dark Poison Quiver",
            "Shoulders",
            "None",
            "Archer",
            200,
            new Dictionary<string, int>
            {
                { "Stamina", 5 },
                { "Wisdom", 3 },
                { "Intelligence", 0 },
                { "Strength", 0 },
                { "Dexterity", 6 },
                { "Speed", 5 },
                { "Weight", 10 }
            },
            new Dictionary<string, int>
            {
                { "Poison Arrows", 15 }
            }
        ),

        new Item(
            2,
            "shield_reinforced",
            "Reinforced Barrier Shield",
            "Shield",
            "Barrier",
            "Knight",
            120,
            new Dictionary<string, int>
            {
                {"Stamina", 200},
                {"Wisdom", 10},
                {"Intelligence", 0},
                {"Strength", 0},
                {"Dexterity", 0},
                {"Speed", 4},
                {"Weight", 350}
            },
            new Dictionary<string, int>
            {
                {"blockChance", 35}
            }
        ),

        new Item (
            3, 
            "weapon_offhand_pike", 
            "Sharp Pike", 
            "Spear (1H)", 
            "None", 
            "Knight",
            100,
            new Dictionary<string, int>
            {
                {"Stamina", 100}, 
                {"Wisdom", 5}, 
                {"Intelligence", 0}, 
                {"Strength", 6},  
                {"Dexterity", 6}, 
                {"Speed", 8}, 
                {"Weight", 150}, 
                {"AttackMin", 8}, 
                {"AttackMax", 10}, 
                {"AttackSpeed", 100}
            }
        ),

        new Item(
            4,
            "staff_fire_orc",
            "Orcish Pyro Staff",
            "Ember Staff (2H)",
            "Pyromaniac",
            "Mage",
            160,
            new Dictionary<string, int>
            {
                { "Stamina", 8 },
                { "Wisdom", 2 },
                { "Intelligence", 10 },
                { "Strength", 0 },
                { "Dexterity", 6 },
                { "Speed", 0 },
                { "Weight", 50 },
                { "AttackMin", 4 },
                { "AttackMax", 8 },
                { "AttackSpeed", 80 },
                { "AttackMana", 80 },
            }
        ),
        new Item(
            5, 
            "staff_shaman", 
            "Shamanic Rain Staff", 
            "Holy Staff (2H)", 
            "Healing Rain", 
            "Priest", 
            110,
            new Dictionary<string, int>
            {
                {"Stamina", 10 }, 
                {"Wisdom", 10}, 
                {"Intelligence", 25}, 
                {"Strength", 5},
                {"Dexterity", 0},
                {"Speed", 6}, 
                {"Weight", 80}, 
                {"AttackMin", 10},
                {"AttackMax", 15},
                {"AttackSpeed", 85}
            }
            ),

        new Item(6, 
        "weapon_dagger_elite", 
        "Elite Dancing Dagger", 
        "Dagger (main-hand)", 
        "Dancing Dagger",
        "Thief",
        250,
        new Dictionary<string, int>{
            {"Stamina", 10}, 
            {"Wisdom", 0}, 
            {"Intelligence", 0},
            {"Strength", 5}, 
            {"Dexterity", 10}, 
            {"Speed", 6}, 
            {"Weight", 35},
            {"AttackMin", 8},
            {"AttackMax", 12},
            {"AttackSpeed", 250}
        }),

        new Item(
        7, 
        "weapon_offhand_dagger_elite", 
        "Elite Poison Dirk", 
        "Dagger (off-hand)", 
        "None",
        "Thief",
        250,
        new Dictionary<string, int>{
            {"Stamina", 10}, 
            {"Wisdom", 0}, 
            {"Intelligence", 0},
            {"Strength", 5}, 
            {"Dexterity", 10}, 
            {"Speed", 6}, 
            {"Weight", 35},
            {"AttackMin", 8},
            {"AttackMax", 12},
            {"AttackSpeed", 250}
        },
        new Dictionary<string, int>{
            {"Poison Blade", 25}
        }),

        new Item(
            8, 
            "bow_dark", 
            "Dark Staggering Bow", 
            "Bow (2H)", 
            "Staggering Shot",
            "Archer", 
            100,
            new Dictionary<string, int>{
                {"Stamina", 10 },
                {"Wisdom", 0 },
                {"Intelligence", 0 },
                {"Strength", 0},
                {"Dexterity", 6 },
                {"Speed", 4 },
                {"Weight", 20},
                {"AttackMin", 10},
                {"AttackMax", 14},
                {"AttackSpeed", 100},
                {"AttackMana", 80}
            }
        ),

        new Item(
            9, 
            "shoulders_dark_quiver", 
            "Dark Ice Quiver", 
            "Shoulders", 
            "None", 
            "Archer", 
            200,
            new Dictionary<string, int>{
                {"Stamina", 4 }, 
                {"Wisdom", 8 }, 
                {"Intelligence", 10 },
                {"Strength", 0}, 
                {"Dexterity", 6 }, 
                {"Speed", 4 }, 
                {"Weight", 10},
            }, 
            new Dictionary<string, int>{
                {"Ice Arrows", 25}
            }
        ),

        new Item(
            10, 
            "troll_sword_steel", 
            "Trollish Warblade", 
            "Sword (2H)", 
            "Blade Dance", 
            "Warrior",
            210,
            new Dictionary<string, int>{
                {"Stamina", 0}, 
                {"Wisdom",0}, 
                {"Intelligence", 0}, 
                {"Strength", 0},
                {"Dexterity", 0}, 
                {"Speed", 0},
                {"Weight", 0},
                {"AttackMin", 0},
                {"AttackMax", 50},
                {"AttackSpeed", 75},
                {"AttackMana", 80}
            }
        ),

        new Item(11, 
            "staff_fire_orc", 
            "Orcish Eruption Staff", 
            "Fire Staff (2H)", 
            "Eruption", 
            "Mage", 
            160,
            new Dictionary<string, int>{
                {"Stamina", 8}, 
                {"Wisdom", 8}, 
                {"Intelligence", 8}, 
                {"Strength", 0},  
                {"Dexterity", 6}, 
                {"Speed", 0}, 
                {"Weight", 50}, 
                {"AttackMin", 4}, 
                {"AttackMax", 8}, 
                {"AttackSpeed", 75},
                {"AttackMana", 200}
            }
        ),

        new Item(12, 
            "staff_thunder_orc", 
            "Orcish Tornado Staff", 
            "Thunder Staff (2H)", 
            "Tornado", 
            "Mage", 
            160,
            new Dictionary<string, int>{
                {"Stamina", 20}, 
                {"Wisdom", 30}, 
                {"Intelligence", 20}, 
                {"Strength", 0},  
                {"Dexterity", 10}, 
                {"Speed", 0}, 
                {"Weight", 50}, 
                {"AttackMin", 4}, 
                {"AttackMax", 8}, 
                {"AttackSpeed", 100},
                {"AttackMana", 200}
            }
        ),

        new Item(13, 
            "staff_fire_orc", 
            "Heart of the Flame Wyvern", 
            "Ember Staff (2H)", 
            "Eruption", 
            "Mage", 
            160,
            new Dictionary<string, int>{
                {"Stamina", 0}, 
                {"Wisdom", 0}, 
                {"Intelligence", 0}, 
                {"Strength", 0},  
                {"Dexterity", 0}, 
                {"Speed", 0}, 
                {"Weight", 0}, 
                {"AttackMin", 1}, 
                {"AttackMax", 40}, 
                {"AttackSpeed", 100},
                {"AttackMana", 200}
            }
        ),

        new Item(14, 
            "staff_dark_orc", 
            "Orcish Nightstaff", 
            "Dark Staff (2H)", 
            "Nightmare", 
            "Warlock", 
            1000,
            new Dictionary<string, int>{
                {"Stamina", 6}, 
                {"Wisdom", 4}, 
                {"Intelligence", 6}, 
                {"Strength", 0},  
                {"Dexterity", 4}, 
                {"Speed", 3}, 
                {"Weight", 100}, 
                {"AttackMin", 4}, 
                {"AttackMax", 8}, 
                {"AttackSpeed", 50},
                {"AttackMana", 200}
            }
        ),

        new Item(15, 
            "scythe_orc", 
            "Orcish Crimson Scythe", 
            "Scythe (2H)", 
            "Harvest", 
            "Reaper", 
            1000,
            new Dictionary<string, int>{
                {"Stamina", 10}, 
                {"Wisdom", 0}, 
                {"Intelligence", 4}, 
                {"Strength", 4},  
                {"Dexterity", 0}, 
                {"Speed", 3}, 
                {"Weight", 75}, 
                {"AttackMin", 4}, 
                {"AttackMax", 10}, 
                {"AttackSpeed", 95},
                {"AttackMana", 120}
            }
        ),

        new Item(16, 
            "helmet_warlock_orc", 
            "Orcish Night Hood", 
            "Helmet", 
            "None", 
            "Warlock", 
            280,
            new Dictionary<string, int>{
                {"Stamina", 4}, 
                {"Wisdom", 4}, 
                {"Intelligence", 6}, 
                {"Strength", 0},  
                {"Dexterity", 4}, 
                {"Speed", 3}, 
                {"Weight", 10}, 
            }
        ),

        new Item(17, 
            "shoulders_warlock_orc", 
            "Orcish Night Shoulders", 
            "Shoulders", 
            "None", 
            "Warlock", 
            240,
            new Dictionary<string, int>{
                {"Stamina", 3}, 
                {"Wisdom", 3}, 
                {"Intelligence", 5}, 
                {"Strength", 0},  
                {"Dexterity", 3}, 
                {"Speed", 2}, 
                {"Weight", 15}, 
            }
        ),

        new Item(18, 
            "troll_shoulder_steel", 
            "Trollish Steel Shoulders", 
            "Shoulders", 
            "None", 
            "All", 
            180,
            new Dictionary<string, int>{
                {"Stamina", 0}, 
                {"Wisdom", 0}, 
                {"Intelligence", 0}, 
                {"Strength", 0},  
                {"Dexterity", 0}, 
                {"Speed", 0}, 
                {"Weight", 0}
            }
        ),

        new Item(19, 
            "troll_shoulder_chain", 
            "Trollish Chain Shoulders", 
            "Shoulders", 
            "None", 
            "All", 
            180,
            new Dictionary<string, int>{
                {"Stamina", 0}, 
                {"Wisdom", 0}, 
                {"Intelligence", 0}, 
                {"Strength", 0},  
                {"Dexterity", 0}, 
                {"Speed", 0}, 
                {"Weight", 0}
            }
        ),
        // Troll spears
        new Item(
            20, 
            "troll_spear_offhand",
            "Trollish Secondary Spear",
            "Spear (off-hand)",
            "None",
            "Warrior",
            0,
            new Dictionary<string, int>{
                {"Stamina", 0},
                {"Wisdom", 0}, 
                {"Intelligence", 0}, 
                {"Strength", 0},
                {"Dexterity", 0}, 
                {"Speed", 0},
                {"Weight", 0},
                {"AttackMin", 10},
                {"AttackMax", 60},
                {"AttackSpeed", 100}
            }
        ),

        new Item(
            21, 
            "troll_spear_mainhand",
            "Trollish Main Spear",
            "Spear (main-hand)",
            "Blade Dance",
            "Warrior",
            0,
            new Dictionary<string, int>{
                {"Stamina", 0},
                {"Wisdom", 0}, 
                {"Intelligence", 0}, 
                {"Strength", 0},
                {"Dexterity", 0}, 
                {"Speed", 0},
                {"Weight", 0},
                {"AttackMin", 10},
                {"AttackMax", 60},
                {"AttackSpeed", 100}
            }
        ),
        new Item(22,
            "troll_axe",
            "Trollish Axe",
            "Axe (main-hand)",
            "Blade Dance",
            "Warrior",
            0,
            new Dictionary<string, int>{
                {"Stamina", 0}, 
                {"Wisdom",0}, 
                {"Intelligence", 0}, 
                {"Strength", 0},
                {"Dexterity", 0}, 
                {"Speed", 0},
                {"Weight", 0},
                {"AttackMin", 10},
                {"AttackMax", 60},
                {"AttackSpeed", 100}
            }
        ),

        new Item(23, 
            "staff_fire_orc", 
            "Heart of the Ice Wyvern", 
            "Ice Staff (2H)", 
            "Avalanche", 
            "Mage", 
            160,
            new Dictionary<string, int>{
                {"Stamina", 0}, 
                {"Wisdom", 0}, 
                {"Intelligence", 0}, 
                {"Strength", 0},  
                {"Dexterity", 0}, 
                {"Speed", 0}, 
                {"Weight", 0}, 
                {"AttackMin", 1}, 
                {"AttackMax", 40}, 
                {"AttackSpeed", 75},
                {"AttackMana", 200}
            }
        ),

        new Item(24, 
            "staff_fire_orc", 
            "Heart of the Storm Wyvern", 
            "Thunder Staff (2H)", 
            "Thunderstorm", 
            "Mage", 
            160,
            new Dictionary<string, int>{
                {"Stamina", 0}, 
                {"Wisdom", 0}, 
                {"Intelligence", 0}, 
                {"Strength", 0},  
                {"Dexterity", 0}, 
                {"Speed", 0}, 
                {"Weight", 0}, 
                {"AttackMin", 1}, 
                {"AttackMax", 40}, 
                {"AttackSpeed", 150},
                {"AttackMana", 200}
            }
        ),
    };
    }
}
