/*
 * Holds the game's catalogue of item definitions in one scene-surviving component and answers
 * lookups by numeric id or by display title. On Awake the first instance claims the static
 * Instance slot, survives scene loads and fills its list from a hard-coded table. Any later copy
 * destroys its own GameObject before building anything. Both lookups scan the list linearly, and a
 * failed title lookup is passed on to ItemOrcDatabase.Instance, so that component must exist
 * before the first miss. Lookups made before this Awake has run find either no Instance or an
 * empty list.
 */
using System.Collections.Generic;
using UnityEngine;
using Obvito;

/// <summary>
/// Must sit on a GameObject in a loaded scene for Awake to run. Nothing else here creates an
/// instance, so Instance stays null until such an object wakes. Because the duplicate check
/// destroys the whole GameObject, any other components placed on a duplicate's object are destroyed
/// with it.
/// </summary>
public class ItemDatabase : MonoBehaviour
{
    /// <summary>
    /// Set only by the first instance to reach Awake, and never cleared in this class, so it keeps
    /// pointing at that component for as long as it lives. It is a public field, so outside code
    /// could overwrite it and bypass the guard in Awake. Read it only after the owning object has
    /// woken; in another script's Awake it may still be null, depending on execution order.
    /// </summary>
    public static ItemDatabase Instance;
    
    /// <summary>
    /// Starts as an empty list so that lookups made before BuildDatabase return null rather than
    /// throwing. BuildDatabase then swaps in a new list object, so anything added to or assigned
    /// here before Awake is discarded. Code that cached the old reference keeps the stale empty
    /// list.
    /// </summary>
    public List<Item> items = new List<Item>();
    
    /// <summary>
    /// Runs once per instance when Unity wakes the object. The order matters: the duplicate check
    /// comes first, so a second copy never persists and never rebuilds or overwrites the shared
    /// list. Only the surviving instance reaches DontDestroyOnLoad and BuildDatabase.
    /// </summary>
    private void Awake()
    {
        // A non-null Instance means an earlier copy already owns the slot. For example, returning
        // to a scene that contains this object finds the persistent copy from the first load still
        // alive. The new copy then removes itself, so the slot and data of the first copy are
        // kept.
        if (Instance != null)
        {
            // Destroy is deferred by Unity until the end of the current frame, so the duplicate
            // still exists for the rest of this frame. That is why the early return below is
            // needed; without it, the duplicate would go on to mark itself persistent and rebuild
            // its list.
            Destroy(gameObject);
            // Leaving here skips both DontDestroyOnLoad and BuildDatabase for the duplicate. Its
            // items list stays the empty one created by the field initialiser until Unity removes
            // it, and Instance is left untouched.
            return;
        }
        else
            Instance = this;
        
        // Unity only keeps root GameObjects across scene loads, so this object has to be at the
        // root of its scene for the persistence to hold. Surviving loads is what lets later scenes
        // reach the same list through Instance instead of building their own.
        DontDestroyOnLoad(gameObject);
        
        // Building after the singleton claim means only the surviving instance pays for
        // constructing the 107 entries. Before this call, GetItemBase(int) returns null and
        // GetItemBase(string) goes straight to the fallback database.
        BuildDatabase();
    }

    /// <summary>
    /// Looks an entry up by its numeric id and returns null when no entry has that id. There is no
    /// fallback here, unlike the title overload. An id outside the range built below, such as 107
    /// or -1, returns null even if ItemOrcDatabase could answer it by name.
    /// </summary>
    public Item GetItemBase(int id)
    {
        // List.Find walks the list from the front and returns the first entry whose id matches, so
        // the cost grows with the list length. The ids built below run from 0 to 106 in list
        // order, so today each id equals its index. Find does not rely on that, and stays correct
        // if entries are reordered. If two entries ever shared an id, the earlier one would always
        // win and the later one could never be reached by id.
        return items.Find(item => item.id == id);
    }

    /// <summary>
    /// Looks an entry up by its display title, first here and then in ItemOrcDatabase. It returns
    /// whatever that second lookup returns when neither list has a match. Callers therefore cannot
    /// tell from the result alone which database supplied the item.
    /// </summary>
    public Item GetItemBase(string itemName)
    {
        // String equality with == is ordinal and case-sensitive. "Battle Axe" finds id 0, while
        // "battle axe" or "Battle Axe " with a trailing space find nothing here and fall through
        // to the fallback. A null itemName matches no entry, because the titles passed to the
        // constructor are all non-null literals. As with the id overload, the first matching entry
        // in list order wins.
        var item = items.Find(item => item.title == itemName);
        
        // A miss here hands the same name to ItemOrcDatabase.Instance.GetItemBase. This requires
        // that singleton to be set by the time of the miss; otherwise the member access on a null
        // Instance throws NullReferenceException. A hit in this list returns at once, so a title
        // present in both databases always resolves to the entry in this one.
        if(item == null)
            item = ItemOrcDatabase.Instance.GetItemBase(itemName);
        
        // The returned value is the entry from this list, the entry from the fallback, or null
        // when both lookups fail. Callers should null-check it before reading its fields.
        return item;
    }

    /// <summary>
    /// Replaces the items list with the full hard-coded catalogue. It is called only from Awake on
    /// the surviving instance. Calling it again would allocate a fresh list and fresh Item objects,
    /// so references obtained earlier would no longer be the ones held in items.
    /// </summary>
    private void BuildDatabase()
    {
        // Builds 107 entries with ids 0 through 106, each appearing once in ascending order. Each
        // entry passes a title for name lookup and a stats dictionary keyed by strings. Armour
        // entries list Stamina, Wisdom, Intelligence, Strength, Dexterity, Speed and Weight. Most
        // weapon entries add AttackMin, AttackMax and AttackSpeed, and some add AttackMana. Sentry
        // of Heaven (id 96) has AttackMana without AttackMin, so readers must not assume one key
        // implies another. Reading a missing key with the indexer throws KeyNotFoundException. A
        // repeated key inside one initialiser throws ArgumentException when the list is built,
        // which would abort Awake. Some entries also pass a special dictionary, such as
        // blockChance or "Fire Arrows", while others omit it. Entries 34, 35, 95, 103 and 104 have
        // price 0.
        items = new List<Item>() {
            new Item(

                id:         0,
                slug:       "weapon_axe",
                title:      "Battle Axe",
                type:       "Axe (2H)",
                skill:      "Execute",
                jobClass:   "Warrior",
                price:      110,
                stats:      new Dictionary<string, int>() { { "Stamina", 16 }, { "Wisdom", 0 }, { "Intelligence", 0 }, { "Strength", 12 }, { "Dexterity",  4 }, { "Speed",  6 }, { "Weight", 200 }, { "AttackMin", 1 }, { "AttackMax", 8 }, { "AttackSpeed",  125 } })

            ,new Item(

                id:         1,
                slug:       "weapon_hammer",
                title:      "Warhammer",
                type:       "Hammer (2H)",
                skill:      "Shatter",
                jobClass:   "Warrior",
                price:      100,
                stats:      new Dictionary<string, int>() { { "Stamina", 16 }, { "Wisdom", 4 }, { "Intelligence", 0 }, { "Strength", 10 }, { "Dexterity",  0 }, { "Speed",  2 }, { "Weight", 250 }, { "AttackMin", 4 }, { "AttackMax", 8 }, { "AttackSpeed",   65 } })

            ,new Item(

                id:         2,
                slug:       "bow_paladin",
                title:      "Bow of Wrath",
                type:       "Bow (2H)",
                skill:      "Arrowgance",
                jobClass:   "Archer",
                price:      100,
                stats:      new Dictionary<string, int>() { { "Stamina", 0 }, { "Wisdom", 0 }, { "Intelligence", 0 }, { "Strength", 0 }, { "Dexterity", 10 }, { "Speed", 4 }, { "Weight", 20 }, { "AttackMin", 10 }, { "AttackMax", 15 }, { "AttackSpeed", 100 }, { "AttackMana", 80 } })

            ,new Item(

                id:         3,
                slug:       "helmet_paladin",
                title:      "Helmet of Wrath",
                type:       "Helmet",
                skill:      "None",
                jobClass:   "All",
                price:      100,
                stats:      new Dictionary<string, int>() { { "Stamina", 4 }, { "Wisdom", 4 }, { "Intelligence", 4 }, { "Strength", 4 }, { "Dexterity", 4 }, { "Speed", 2 }, { "Weight", 60 } })

            ,new Item(

                id:         4,
                slug:       "shoulders_paladin",
                title:      "Shoulders of Wrath",
                type:       "Shoulders",
                skill:      "None",
                jobClass:   "All",
                price:      100,
                stats:      new Dictionary<string, int>() { { "Stamina", 4 }, { "Wisdom", 4 }, { "Intelligence", 4 }, { "Strength", 4 }, { "Dexterity", 4 }, { "Speed", 2 }, { "Weight", 30 } })

            ,new Item(

                id:         5,
                slug:       "helmet_copper",
                title:      "Copper Helmet",
                type:       "Helmet",
                skill:      "None",
                jobClass:   "All",
                price:      40,
                stats:      new Dictionary<string, int>() { { "Stamina", 4 }, { "Wisdom", 0 }, { "Intelligence", 0 }, { "Strength", 3 }, { "Dexterity",  3 }, { "Speed",  3 }, { "Weight",  50 } }),

            new Item(

                id:         6,
                slug:       "helmet_knight",
                title:      "Knight Helmet",
                type:       "Helmet",
                skill:      "None",
                jobClass:   "All",
                price:      70,
                stats:      new Dictionary<string, int>() { { "Stamina", 7 }, { "Wisdom", 0 }, { "Intelligence", 0 }, { "Strength", 4 }, { "Dexterity",  5 }, { "Speed",  2 }, { "Weight",  80 } })

            ,new Item(

                id:         7,
                slug:       "helmet_knight_gold",
                title:      "Golden Knight Helmet",
                type:       "Helmet",
                skill:      "None",
                jobClass:   "All",
                price:      120,
                stats:      new Dictionary<string, int>() { { "Stamina", 10 }, { "Wisdom", 2 }, { "Intelligence", 0 }, { "Strength", 4 }, { "Dexterity",  5 }, { "Speed",  3 }, { "Weight",  100 } })

            ,new Item(

                id:         8,
                slug:       "helmet_steel",
                title:      "Steel Helmet",
                type:       "Helmet",
                skill:      "None",
                jobClass:   "All",
                price:      80,
                stats:      new Dictionary<string, int>() { { "Stamina", 5 }, { "Wisdom", 0 }, { "Intelligence", 0 }, { "Strength", 5 }, { "Dexterity",  0 }, { "Speed",  2 }, { "Weight",  80 } })

            ,new Item(

                id:         9,
                slug:       "helmet_wizard",
                title:      "Wizard Hat",
                type:       "Helmet",
                skill:      "None",
                jobClass:   "All",
                price:      75,
                stats:      new Dictionary<string, int>() { { "Stamina", 0 }, { "Wisdom", 5 }, { "Intelligence", 8 }, { "Strength", 0 }, { "Dexterity",  0 }, { "Speed",  2 }, { "Weight",  10 } })

            ,new Item(

                id:         10,
                slug:       "shield_gold",
                title:      "Golden Shield",
                type:       "Shield",
                skill:      "None",
                jobClass:   "Knight",
                price:      80,
                stats:      new Dictionary<string, int>() { { "Stamina", 10 }, { "Wisdom", 0 }, { "Intelligence", 0 }, { "Strength", 0 }, { "Dexterity",  0 }, { "Speed",  0 }, { "Weight",  80 } },
                special:    new Dictionary<string, int>() { { "blockChance", 5 } })

            ,new Item(

                id:         11,
                slug:       "shield_paladin",
                title:      "Bulwark",
                type:       "Shield",
                skill:      "Shieldwall",
                jobClass:   "Knight",
                price:      100,
                stats:      new Dictionary<string, int>() { { "Stamina", 22 }, { "Wisdom", 0 }, { "Intelligence", 0 }, { "Strength", 4 }, { "Dexterity",  10 }, { "Speed",  0 }, { "Weight",  150 } },
                special:    new Dictionary<string, int>() { { "blockChance", 10 } })

            ,new Item(

                id:         12,
                slug:       "shoulders_copper",
                title:      "Copper Shoulders",
                type:       "Shoulders",
                skill:      "None",
                jobClass:   "All",
                price:      50,
                stats:      new Dictionary<string, int>() { { "Stamina", 3 }, { "Wisdom", 0 }, { "Intelligence", 0 }, { "Strength", 2 }, { "Dexterity",  2 }, { "Speed",  0 }, { "Weight",  20 } }),

            new Item(

                id:         13,
                slug:       "shoulders_knight",
                title:      "Knight Shoulders",
                type:       "Shoulders",
                skill:      "None",
                jobClass:   "All",
                price:      50,
                stats:      new Dictionary<string, int>() { { "Stamina", 5 }, { "Wisdom", 0 }, { "Intelligence", 0 }, { "Strength", 3 }, { "Dexterity",  2 }, { "Speed",  0 }, { "Weight",  20 } }),

            new Item(

                id:         14,
                slug:       "shoulders_steel_red",
                title:      "Red Steel Shoulders",
                type:       "Shoulders",
                skill:      "None",
                jobClass:   "All",
                price:      70,
                stats:      new Dictionary<string, int>() { { "Stamina", 6 }, { "Wisdom", 0 }, { "Intelligence", 0 }, { "Strength", 5 }, { "Dexterity",  0 }, { "Speed",  0 }, { "Weight",  20 } }),

            new Item(

                id:         15,
                slug:       "shoulders_wizard",
                title:      "Cloth Shoulders",
                type:       "Shoulders",
                skill:      "None",
                jobClass:   "All",
                price:      40,
                stats:      new Dictionary<string, int>() { { "Stamina", 0 }, { "Wisdom", 3 }, { "Intelligence", 6 }, { "Strength", 0 }, { "Dexterity",  0 }, { "Speed",  2 }, { "Weight",  5 } }),

            new Item(

                id:         16,
                slug:       "staff_mage",
                title:      "Wizard Staff",
                type:       "Fire Staff (2H)",
                skill:      "Phoenix",
                jobClass:   "Mage",
                price:      80,
                stats:      new Dictionary<string, int>() { { "Stamina", 0 }, { "Wisdom", 3 }, { "Intelligence", 8 }, { "Strength", 0 }, { "Dexterity",  0 }, { "Speed",  2 }, { "Weight",  30 }, { "AttackMin", 2 }, { "AttackMax", 4 }, { "AttackSpeed", 50 }, { "AttackMana",  120 } })

            ,new Item(

                id:         17,
                slug:       "weapon_banner",
                title:      "Banner of War",
                type:       "Banner (2H)",
                skill:      "Inspire",
                jobClass:   "Supporter",
                price:      120,
                stats:      new Dictionary<string, int>() { { "Stamina", 12 }, { "Wisdom", 5 }, { "Intelligence", 0 }, { "Strength", 0 }, { "Dexterity",  0 }, { "Speed",  5 }, { "Weight",  50 }, { "AttackMin", 1 }, { "AttackMax", 2 }, { "AttackSpeed", 30 } })

            ,new Item(

                id:         18,
                slug:       "weapon_offhand_hammer",
                title:      "Hammer of Wrath",
                type:       "Hammer (1H)",
                skill:      "None",
                jobClass:   "Knight",
                price:      75,
                stats:      new Dictionary<string, int>() { { "Stamina", 8 }, { "Wisdom", 5 }, { "Intelligence", 5 }, { "Strength", 5 }, { "Dexterity",  5 }, { "Speed",  3 }, { "Weight", 120 }, { "AttackMin", 5 }, { "AttackMax", 8 }, { "AttackSpeed", 100 } })

            ,new Item(

                id:         19,
                slug:       "weapon_offhand_spear_gold",
                title:      "Golden Spear",
                type:       "Spear (1H)",
                skill:      "None",
                jobClass:   "Knight",
                price:      100,
                stats:      new Dictionary<string, int>() { { "Stamina", 6 }, { "Wisdom", 2 }, { "Intelligence", 0 }, { "Strength", 12 }, { "Dexterity",  6 }, { "Speed",  8 }, { "Weight",  60 }, { "AttackMin", 8 }, { "AttackMax", 10 }, { "AttackSpeed", 175 } })

            ,new Item(

                id:         20,
                slug:       "weapon_sword",
                title:      "Warblade",
                type:       "Sword (2H)",
                skill:      "Blade Dance",
                jobClass:   "Warrior",
                price:      210,
                stats:      new Dictionary<string, int>() { { "Stamina", 20 }, { "Wisdom", 0 }, { "Intelligence", 0 }, { "Strength", 12 }, { "Dexterity",  5 }, { "Speed",  6 }, { "Weight",  350 }, { "AttackMin", 2 }, { "AttackMax", 10 }, { "AttackSpeed", 110 }, { "AttackMana", 80 } })

            ,new Item(

                id:         21,
                slug:       "bow_wood",
                title:      "Wooden Bow",
                type:       "Bow (2H)",
                skill:      "None",
                jobClass:   "Archer",
                price:      35,
                stats:      new Dictionary<string, int>() { { "Stamina", 0 }, { "Wisdom", 0 }, { "Intelligence", 0 }, { "Strength", 0 }, { "Dexterity",  2 }, { "Speed",  1 }, { "Weight", 10 }, { "AttackMin", 4 }, { "AttackMax", 8 }, { "AttackSpeed", 75 } })

            ,new Item(

                id:         22,
                slug:       "helmet_leather",
                title:      "Leather Helmet",
                type:       "Helmet",
                skill:      "None",
                jobClass:   "All",
                price:      30,
                stats:      new Dictionary<string, int>() { { "Stamina", 3 }, { "Wisdom", 0 }, { "Intelligence", 0 }, { "Strength", 1 }, { "Dexterity",  2 }, { "Speed",  0 }, { "Weight",  30 } })

            ,new Item(

                id:         23,
                slug:       "shield_wood",
                title:      "Wooden Shield",
                type:       "Shield",
                skill:      "None",
                jobClass:   "Knight",
                price:      35,
                stats:      new Dictionary<string, int>() { { "Stamina", 6 }, { "Wisdom", 0 }, { "Intelligence", 0 }, { "Strength", 0 }, { "Dexterity",  0 }, { "Speed",  0 }, { "Weight",  30 } },
                special:    new Dictionary<string, int>() { { "blockChance", 5 } })

            ,new Item(

                id:         24,
                slug:       "shoulders_leather",
                title:      "Leather Shoulders",
                type:       "Shoulders",
                skill:      "None",
                jobClass:   "All",
                price:      30,
                stats:      new Dictionary<string, int>() { { "Stamina", 2 }, { "Wisdom", 0 }, { "Intelligence", 0 }, { "Strength", 2 }, { "Dexterity",  2 }, { "Speed",  2 }, { "Weight", 10 } })

            ,new Item(

                id:         25,
                slug:       "weapon_cleaver",
                title:      "Cleaver",
                type:       "Axe (2H)",
                skill:      "Execute",
                jobClass:   "Warrior",
                price:      120,
                stats:      new Dictionary<string, int>() { { "Stamina", 8 }, { "Wisdom", 0 }, { "Intelligence", 0 }, { "Strength", 5 }, { "Dexterity",  2 }, { "Speed",  0 }, { "Weight", 150 }, { "AttackMin", 4 }, { "AttackMax", 8 }, { "AttackSpeed", 85 } })

            ,new Item(

                id:         26,
                slug:       "weapon_offhand_spear",
                title:      "Wooden Spear",
                type:       "Spear (1H)",
                skill:      "None",
                jobClass:   "Knight",
                price:      30,
                stats:      new Dictionary<string, int>() { { "Stamina", 3 }, { "Wisdom", 0 }, { "Intelligence", 0 }, { "Strength", 0 }, { "Dexterity",  3 }, { "Speed",  4 }, { "Weight", 10 }, { "AttackMin", 1 }, { "AttackMax", 3 }, { "AttackSpeed", 100 } })

            ,new Item(

                id:         27,
                slug:       "weapon_dagger",
                title:      "Assassins Blade",
                type:       "Dagger (main-hand)",
                skill:      "Dancing Dagger",
                jobClass:   "Thief",
                price:      110,
                stats:      new Dictionary<string, int>() { { "Stamina", 3 }, { "Wisdom", 0 }, { "Intelligence", 0 }, { "Strength", 5 }, { "Dexterity", 10 }, { "Speed", 3 }, { "Weight", 10 }, { "AttackMin", 5 }, { "AttackMax", 6 }, { "AttackSpeed", 200 }, { "AttackMana",  35 } })

            ,new Item(

                id:         28,
                slug:       "helmet_assassin",
                title:      "Assassins Mask",
                type:       "Helmet",
                skill:      "None",
                jobClass:   "All",
                price:      110,
                stats:      new Dictionary<string, int>() { { "Stamina", 5 }, { "Wisdom", 0 }, { "Intelligence", 0 }, { "Strength", 2 }, { "Dexterity", 10 }, { "Speed",  5 }, { "Weight", 10 } })

            ,new Item(

                id:         29,
                slug:       "shoulders_assassin",
                title:      "Assassins Shoulders",
                type:       "Shoulders",
                skill:      "None",
                jobClass:   "All",
                price:      110,
                stats:      new Dictionary<string, int>() { { "Stamina", 5 }, { "Wisdom", 0 }, { "Intelligence", 0 }, { "Strength", 2 }, { "Dexterity",  8 }, { "Speed",  4 }, { "Weight",  5 } })

            ,new Item(

                id:         30,
                slug:       "staff_water",
                title:      "Staff of Water",
                type:       "Holy Staff (2H)",
                skill:      "Healing Rain",
                jobClass:   "Priest",
                price:      140,
                stats:      new Dictionary<string, int>() { { "Stamina", 5 }, { "Wisdom", 12 }, { "Intelligence",  8 }, { "Strength", 0 }, { "Dexterity", 0 }, { "Speed",  3 }, { "Weight", 60 }, { "AttackMin", 2 }, { "AttackMax", 4 }, { "AttackSpeed", 70 } })

            ,new Item(

                id:         31,
                slug:       "staff_priest",
                title:      "Divine Staff",
                type:       "Holy Staff (2H)",
                skill:      "Stossgebet",
                jobClass:   "Priest",
                price:      120,
                stats:      new Dictionary<string, int>() { { "Stamina", 6 }, { "Wisdom",  6 }, { "Intelligence", 10 }, { "Strength",  4 }, { "Dexterity", 0 }, { "Speed",  0 }, { "Weight", 80 }, { "AttackMin", 2 }, { "AttackMax", 4 }, { "AttackSpeed", 60 } })

            ,new Item(

                id:         32,
                slug:       "helmet_priest",
                title:      "Divine Crown",
                type:       "Helmet",
                skill:      "None",
                jobClass:   "All",
                price:      90,
                stats:      new Dictionary<string, int>() { { "Stamina", 6 }, { "Wisdom", 8 }, { "Intelligence", 3 }, { "Strength", 0 }, { "Dexterity", 0 }, { "Speed",  0 }, { "Weight", 30 } })

            ,new Item(

                id:         33,
                slug:       "shoulders_priest",
                title:      "Divine Shoulders",
                type:       "Shoulders",
                skill:      "None",
                jobClass:   "All",
                price:      90,
                stats:      new Dictionary<string, int>() { { "Stamina", 4 }, { "Wisdom", 5 }, { "Intelligence", 4 }, { "Strength", 0 }, { "Dexterity", 0 }, { "Speed",  5 }, { "Weight",  5 } })

            ,new Item(

                id:         34,
                slug:       "helmet_iron",
                title:      "Recruit Helmet",
                type:       "Helmet",
                skill:      "None",
                jobClass:   "All",
                price:      0,
                stats:      new Dictionary<string, int>() { { "Stamina", 0 }, { "Wisdom", 0 }, { "Intelligence", 0 }, { "Strength", 0 }, { "Dexterity", 0 }, { "Speed", 0 }, { "Weight", 0 } })

            ,new Item(

                id:         35,
                slug:       "weapon_offhand_spear_iron",
                title:      "Recruit Spear",
                type:       "Spear (1H)",
                skill:      "None",
                jobClass:   "Knight",
                price:      0,
                stats:      new Dictionary<string, int>() { { "Stamina", 0 }, { "Wisdom", 0 }, { "Intelligence", 0 }, { "Strength", 0 }, { "Dexterity", 0 }, { "Speed", 0 }, { "Weight", 0 }, { "AttackMin", 4 }, { "AttackMax", 6 }, { "AttackSpeed", 100 } })

            ,new Item(

                id:         36,
                slug:       "shield_blue_magic",
                title:      "Bastion",
                type:       "Shield",
                skill:      "Barrier",
                jobClass:   "Knight",
                price:      150,
                stats:      new Dictionary<string, int>() { { "Stamina", 18 }, { "Wisdom", 8 }, { "Intelligence",  0 }, { "Strength",  0 }, { "Dexterity", 5 }, { "Speed",  2 }, { "Weight", 100 } },
                special:    new Dictionary<string, int>() { { "blockChance", 10 } })

            ,new Item(

                id:         37,
                slug:       "helmet_shaman",
                title:      "Shamanic Mask",
                type:       "Helmet",
                skill:      "None",
                jobClass:   "All",
                price:      120,
                stats:      new Dictionary<string, int>() { { "Stamina", 0 }, { "Wisdom", 5 }
                                                          , { "Intelligence", 6 }, { "Strength", 0 }
                                                          , { "Dexterity", 0 }, { "Speed", 0 }
                                                          , { "Weight", 40 } })

            ,new Item(

                id:         38,
                slug:       "helmet_war",
                title:      "Helmet of War",
                type:       "Helmet",
                skill:      "None",
                jobClass:   "All",
                price:      120,
                stats:      new Dictionary<string, int>() { { "Stamina", 10 }, { "Wisdom", 0 }
                                                          , { "Intelligence", 0 }, { "Strength", 3 }
                                                          , { "Dexterity", 10 }, { "Speed", 0 }
                                                          , { "Weight", 140 } })

            ,new Item(

                id:         39,
                slug:       "shoulders_shaman",
                title:      "Shamanic Shoulders",
                type:       "Shoulders",
                skill:      "None",
                jobClass:   "All",
                price:      100,
                stats:      new Dictionary<string, int>() { { "Stamina", 2 }, { "Wisdom", 4 }
                                                          , { "Intelligence", 3 }, { "Strength", 0 }
                                                          , { "Dexterity", 0 }, { "Speed", 2 }
                                                          , { "Weight", 10 } })

            ,new Item(

                id:         40,
                slug:       "shoulders_war",
                title:      "Shoulders of War",
                type:       "Shoulders",
                skill:      "None",
                jobClass:   "All",
                price:      100,
                stats:      new Dictionary<string, int>() { { "Stamina", 8 }, { "Wisdom", 0 }
                                                          , { "Intelligence", 0 }, { "Strength", 4 }
                                                          , { "Dexterity", 6 }, { "Speed", 3 }
                                                          , { "Weight", 80 } })

            ,new Item(

                id:         41,
                slug:       "weapon_offhand_pike",
                title:      "Pike",
                type:       "Spear (1H)",
                skill:      "None",
                jobClass:   "Knight",
                price:      100,
                stats:      new Dictionary<string, int>() { { "Stamina", 20 }, { "Wisdom", 0 }
                                                          , { "Intelligence", 0 }, { "Strength", 10 }
                                                          , { "Dexterity", 4 }, { "Speed", 3 }
                                                          , { "Weight", 150 }, { "AttackMin", 4 }, { "AttackMax", 8 }, { "AttackSpeed", 100 } })

            ,new Item(

                id:         42,
                slug:       "staff_shaman",
                title:      "Shamanic Staff",
                type:       "Holy Staff (2H)",
                skill:      "Stossgebet",
                jobClass:   "Priest",
                price:      110,
                stats:      new Dictionary<string, int>() { { "Stamina", 6 }, { "Wisdom",  6 }
                                                          , { "Intelligence", 5 }, { "Strength",  4 }
                                                          , { "Dexterity", 2 }, { "Speed",  1 }, { "Weight", 80 }, { "AttackMin", 2 }, { "AttackMax", 4 }, { "AttackSpeed", 40 } })

            ,new Item(

                id:         43,
                slug:       "shield_reinforced",
                title:      "Reinforced Shield",
                type:       "Shield",
                skill:      "Shieldwall",
                jobClass:   "Knight",
                price:      120,
                stats:      new Dictionary<string, int>() { { "Stamina", 20 }, { "Wisdom", 5 }
                                                          , { "Intelligence", 0 }, { "Strength", 0 }
                                                          , { "Dexterity", 10 }, { "Speed", 0 }
                                                          , { "Weight", 120 } },
                special:    new Dictionary<string, int>() { { "blockChance", 10 } })

            ,new Item(

                id:         44,
                slug:       "bow_dark",
                title:      "Dark Bow",
                type:       "Bow (2H)",
                skill:      "Arrowgance",
                jobClass:   "Archer",
                price:      100,
                stats:      new Dictionary<string, int>() { { "Stamina", 0 }, { "Wisdom",  0 }
                                                          , { "Intelligence", 0 }, { "Strength",  0 }
                                                          , { "Dexterity", 10 }, { "Speed", 4 }
                                                          , { "Weight", 20 }, { "AttackMin", 10 }, { "AttackMax", 15 }, { "AttackSpeed", 90 }
                                                          , { "AttackMana", 80 } })

            ,new Item(

                id:         45,
                slug:       "helmet_dark",
                title:      "Dark Helmet",
                type:       "Helmet",
                skill:      "None",
                jobClass:   "All",
                price:      100,
                stats:      new Dictionary<string, int>() { { "Stamina", 5 }, { "Wisdom", 5 }
                                                          , { "Intelligence", 0 }, { "Strength", 0 }
                                                          , { "Dexterity", 7 }, { "Speed", 2 }
                                                          , { "Weight", 40 } })

            ,new Item(

                id:         46,
                slug:       "shoulders_dark_quiver",
                title:      "Dark Quiver",
                type:       "Shoulders",
                skill:      "None",
                jobClass:   "All",
                price:      100,
                stats:      new Dictionary<string, int>() { { "Stamina", 0 }, { "Wisdom", 2 }
                                                          , { "Intelligence", 0 }, { "Strength", 0 }
                                                          , { "Dexterity", 10 }, { "Speed", 2 }
                                                          , { "Weight", 10 } })

            ,new Item(

                id:         47,
                slug:       "bow_sun_archer",
                title:      "Bow of the Sun Archer",
                type:       "Bow (2H)",
                skill:      "Piercing Arrow",
                jobClass:   "Archer",
                price:      180,
                stats:      new Dictionary<string, int>() { { "Stamina", 5 }, { "Wisdom",  5 }
                                                          , { "Intelligence", 0 }, { "Strength",  0 }
                                                          , { "Dexterity", 12 }, { "Speed", 0 }, { "Weight", 20 }, { "AttackMin", 15 }, { "AttackMax", 20 }, { "AttackSpeed", 100 }
                                                          , { "AttackMana", 90 } })

            ,new Item(

                id:         48,
                slug:       "helmet_sun_archer",
                title:      "Helmet of the Sun Archer",
                type:       "Helmet",
                skill:      "None",
                jobClass:   "All",
                price:      150,
                stats:      new Dictionary<string, int>() { { "Stamina", 6 }, { "Wisdom", 4 }
                                                          , { "Intelligence", 5 }, { "Strength", 0 }
                                                          , { "Dexterity", 6 }, { "Speed", 4 }
                                                          , { "Weight", 40 } })

            ,new Item(

                id:         49,
                slug:       "quiver_sun_archer",
                title:      "Quiver of the Sun Archer",
                type:       "Shoulders",
                skill:      "None",
                jobClass:   "Archer",
                price:      200,
                stats:      new Dictionary<string, int>() { { "Stamina", 4 }, { "Wisdom", 4 }
                                                          , { "Intelligence", 5 }, { "Strength", 0 }
                                                          , { "Dexterity", 6 }, { "Speed", 4 }
                                                          , { "Weight", 10 } },
                special:    new Dictionary<string, int>() { { "Fire Arrows",  25 } })

            ,new Item(

                id:         50,
                slug:       "weapon_axe_dwarven",
                title:      "Dwarven Dual Axe",
                type:       "Axe (2H)",
                skill:      "Axe Throw",
                jobClass:   "Warrior",
                price:      160,
                stats:      new Dictionary<string, int>() { { "Stamina", 16 }, { "Wisdom", 0 }
                                                          , { "Intelligence", 0 }, { "Strength", 12 }
                                                          , { "Dexterity", 8 }, { "Speed", 6 }, { "Weight", 150 }, { "AttackMin", 1 }, { "AttackMax", 6 }, { "AttackSpeed", 125 }
                                                          , { "AttackMana", 50 } })

            ,new Item(

                id:         51,
                slug:       "helmet_dwarven",
                title:      "Dwarven Helmet",
                type:       "Helmet",
                skill:      "None",
                jobClass:   "All",
                price:      150,
                stats:      new Dictionary<string, int>() { { "Stamina", 10 }, { "Wisdom", 0 }
                                                          , { "Intelligence", 0 }, { "Strength", 8 }
                                                          , { "Dexterity", 6 }, { "Speed", 3 }
                                                          , { "Weight", 30 } })

            ,new Item(

                id:         52,
                slug:       "shoulders_dwarven",
                title:      "Dwarven Cloak",
                type:       "Shoulders",
                skill:      "None",
                jobClass:   "All",
                price:      200,
                stats:      new Dictionary<string, int>() { { "Stamina", 6 }, { "Wisdom", 0 }
                                                          , { "Intelligence", 0 }, { "Strength", 6 }
                                                          , { "Dexterity", 6 }, { "Speed", 3 }
                                                          , { "Weight", 20 } })

            ,new Item(

                id:         53,
                slug:       "staff_thunder",
                title:      "Electric Staff",
                type:       "Thunder Staff (2H)",
                skill:      "Thunderstorm",
                jobClass:   "Mage",
                price:      120,
                stats:      new Dictionary<string, int>() { { "Stamina", 4 }, { "Wisdom",  5 }
                                                          , { "Intelligence", 10 }, { "Strength",  0 }
                                                          , { "Dexterity", 0 }, { "Speed",  2 }, { "Weight", 50 }, { "AttackMin", 2 }, { "AttackMax", 4 }, { "AttackSpeed", 50 }
                                                          , { "AttackMana", 120 } })

            ,new Item(

                id:         54,
                slug:       "staff_thunder_2",
                title:      "Staff of Thunder",
                type:       "Thunder Staff (2H)",
                skill:      "Tornado",
                jobClass:   "Mage",
                price:      160,
                stats:      new Dictionary<string, int>() { { "Stamina", 6 }, { "Wisdom", 4 }
                                                          , { "Intelligence", 10 }, { "Strength", 0 }
                                                          , { "Dexterity", 8 }, { "Speed", 4 }, { "Weight", 50 }, { "AttackMin", 2 }, { "AttackMax", 4 }, { "AttackSpeed", 80 }
                                                          , { "AttackMana", 200 } })

            ,new Item(

                id:         55,
                slug:       "staff_thunder_orc",
                title:      "Orcish Staff of Thunder",
                type:       "Thunder Staff (2H)",
                skill:      "Thunderstorm",
                jobClass:   "Mage",
                price:      160,
                stats:      new Dictionary<string, int>() { { "Stamina", 8 }, { "Wisdom",  2 }
                                                          , { "Intelligence", 2 }, { "Strength",  0 }
                                                          , { "Dexterity", 6 }, { "Speed", 0 }, { "Weight", 50 }, { "AttackMin", 2 }, { "AttackMax", 4 }, { "AttackSpeed", 60 }
                                                          , { "AttackMana", 120 } })

            ,new Item(

                id:         56,
                slug:       "staff_fire",
                title:      "Staff of Fire",
                type:       "Fire Staff (2H)",
                skill:      "Eruption",
                jobClass:   "Mage",
                price:      160,
                stats:      new Dictionary<string, int>() { { "Stamina", 8 }, { "Wisdom",  5 }
                                                          , { "Intelligence", 10 }, { "Strength",  0 }
                                                          , { "Dexterity", 6 }, { "Speed",  0 }, { "Weight", 50 }, { "AttackMin", 2 }, { "AttackMax", 4 }, { "AttackSpeed", 70 }
                                                          , { "AttackMana", 200 } })

            ,new Item(

                id:         57,
                slug:       "staff_fire_orc",
                title:      "Orcish Staff of Fire",
                type:       "Fire Staff (2H)",
                skill:      "Phoenix",
                jobClass:   "Mage",
                price:      160,
                stats:      new Dictionary<string, int>() { { "Stamina", 8 }, { "Wisdom",  2 }
                                                          , { "Intelligence", 2 }, { "Strength",  0 }
                                                          , { "Dexterity", 6 }, { "Speed",  0 }, { "Weight", 50 }, { "AttackMin", 2 }, { "AttackMax", 4 }, { "AttackSpeed", 60 }
                                                          , { "AttackMana", 120 } })

            ,new Item(

                id:         58,
                slug:       "helmet_black_mage",
                title:      "Black Mage Hood",
                type:       "Helmet",
                skill:      "None",
                jobClass:   "All",
                price:      120,
                stats:      new Dictionary<string, int>() { { "Stamina", 4 }, { "Wisdom",  3 }
                                                          , { "Intelligence", 3 }, { "Strength",  0 }
                                                          , { "Dexterity", 2 }, { "Speed",  1 }, { "Weight", 40 } })

            ,new Item(

                id:         59,
                slug:       "shoulders_black_mage",
                title:      "Black Mage Shoulders",
                type:       "Shoulders",
                skill:      "None",
                jobClass:   "All",
                price:      100,
                stats:      new Dictionary<string, int>() { { "Stamina", 2 }, { "Wisdom",  3 }
                                                          , { "Intelligence", 2 }, { "Strength",  0 }
                                                          , { "Dexterity", 2 }, { "Speed",  1 }, { "Weight", 20 } })

            ,new Item(

                id:         60,
                slug:       "staff_benediction",
                title:      "Benediction",
                type:       "Holy Staff (2H)",
                skill:      "Last Prayer",
                jobClass:   "Priest",
                price:      200,
                stats:      new Dictionary<string, int>() { { "Stamina", 5 }, { "Wisdom",  5 }
                                                          , { "Intelligence", 8 }, { "Strength",  4 }
                                                          , { "Dexterity", 0 }, { "Speed",  1 }, { "Weight", 60 }, { "AttackMin", 2 }, { "AttackMax", 4 }, { "AttackSpeed", 50 }
                                                          , { "AttackMana", 300 } })

            ,new Item(

                id:         61,
                slug:       "weapon_dagger_white_death",
                title:      "White Death",
                type:       "Dagger (main-hand)",
                skill:      "Bloodseeker",
                jobClass:   "Thief",
                price:      250,
                stats:      new Dictionary<string, int>() { { "Stamina", 10 }, { "Wisdom",  0 }
                                                          , { "Intelligence", 0 }, { "Strength",  5 }
                                                          , { "Dexterity", 10 }, { "Speed",  4 }, { "Weight", 35 }, { "AttackMin", 6 }, { "AttackMax", 8 }, { "AttackSpeed", 250 }
                                                          , { "AttackMana",  40 } })

            ,new Item(

                id:         62,
                slug:       "helmet_white_reaver",
                title:      "White Reavers Hood",
                type:       "Helmet",
                skill:      "None",
                jobClass:   "All",
                price:      200,
                stats:      new Dictionary<string, int>() { { "Stamina", 8 }, { "Wisdom", 2 }
                                                          , { "Intelligence", 0 }, { "Strength", 4 }
                                                          , { "Dexterity", 10 }, { "Speed", 4 }
                                                          , { "Weight", 50 } })

            ,new Item(

                id:         63,
                slug:       "shoulders_white_reaver",
                title:      "White Reavers Cape",
                type:       "Shoulders",
                skill:      "None",
                jobClass:   "All",
                price:      180,
                stats:      new Dictionary<string, int>() { { "Stamina", 7 }, { "Wisdom", 2 }
                                                          , { "Intelligence", 0 }, { "Strength", 4 }
                                                          , { "Dexterity", 8 }, { "Speed", 4 }
                                                          , { "Weight", 35 } })

            ,new Item(

                id:         64,
                slug:       "weapon_hammer_rune",
                title:      "Worldbreaker",
                type:       "Hammer (2H)",
                skill:      "Shatter",
                jobClass:   "Warrior",
                price:      280,
                stats:      new Dictionary<string, int>() { { "Stamina", 25 }, { "Wisdom",  6 }
                                                          , { "Intelligence", 0 }, { "Strength", 15 }
                                                          , { "Dexterity", 0 }, { "Speed",  2 }, { "Weight", 350 }, { "AttackMin", 3 }, { "AttackMax", 8 }, { "AttackSpeed",   65 } })

            ,new Item(

                id:         65,
                slug:       "helmet_rune",
                title:      "Titan Faceguard",
                type:       "Helmet",
                skill:      "None",
                jobClass:   "All",
                price:      220,
                stats:      new Dictionary<string, int>() { { "Stamina", 14 }, { "Wisdom", 6 }
                                                          , { "Intelligence", 0 }, { "Strength", 12 }
                                                          , { "Dexterity",  0 }, { "Speed",  0 }, { "Weight", 150 } })

            ,new Item(

                id:         66,
                slug:       "shoulders_rune",
                title:      "Titan Shoulderguards",
                type:       "Shoulders",
                skill:      "None",
                jobClass:   "All",
                price:      200,
                stats:      new Dictionary<string, int>() { { "Stamina", 10 }, { "Wisdom",  4 }
                                                          , { "Intelligence", 0 }, { "Strength", 10 }
                                                          , { "Dexterity",  0 }, { "Speed",  0 }, { "Weight",  80 } })

            ,new Item(

                id:         67,
                slug:       "staff_frostsinger",
                title:      "Frostsinger",
                type:       "Ice Staff (2H)",
                skill:      "Avalanche",
                jobClass:   "Mage",
                price:      160,
                stats:      new Dictionary<string, int>() { { "Stamina", 2 }, { "Wisdom",  5 }
                                                          , { "Intelligence", 8 }, { "Strength",  0 }
                                                          , { "Dexterity",  0 }, { "Speed",  0 }, { "Weight",  50 }, { "AttackMin", 2 }, { "AttackMax", 4 }, { "AttackSpeed", 60 }
                                                          , { "AttackMana", 150 } })

            ,new Item(

                id:         68,
                slug:       "banner_orc",
                title:      "Banner of Death",
                type:       "Banner (2H)",
                skill:      "Inspire",
                jobClass:   "Supporter",
                price:      120,
                stats:      new Dictionary<string, int>() { { "Stamina",  5 }, { "Wisdom",  5 }
                                                          , { "Intelligence",  0 }, { "Strength",  0 }
                                                          , { "Dexterity",  0 }, { "Speed",  5 }, { "Weight",  50 }, { "AttackMin", 1 }, { "AttackMax", 2 }, { "AttackSpeed",  30 } })

            ,new Item(

                id:         69,
                slug:       "hammer_orc",
                title:      "Orchammer",
                type:       "Hammer (2H)",
                skill:      "Shatter",
                jobClass:   "Warrior",
                price:      100,
                stats:      new Dictionary<string, int>() { { "Stamina", 20 }, { "Wisdom",  4 }
                                                          , { "Intelligence", 0 }, { "Strength", 10 }
                                                          , { "Dexterity",  0 }, { "Speed",  2 }, { "Weight", 200 }, { "AttackMin", 4 }, { "AttackMax", 8 }, { "AttackSpeed",   65 } })

            ,new Item(

                id:         70,
                slug:       "weapon_dagger_elite",
                title:      "Elite Dagger",
                type:       "Dagger (main-hand)",
                skill:      "Bloodseeker",
                jobClass:   "Thief",
                price:      250,
                stats:      new Dictionary<string, int>() { { "Stamina", 10 }, { "Wisdom",  0 }
                                                          , { "Intelligence", 0 }, { "Strength",  5 }
                                                          , { "Dexterity", 10 }, { "Speed",  4 }, { "Weight", 35 }, { "AttackMin", 6 }, { "AttackMax", 8 }, { "AttackSpeed", 250 }
                                                          , { "AttackMana",  40 } })

            ,new Item(

                id:         71,
                slug:       "helmet_elite",
                title:      "Elite Helmet",
                type:       "Helmet",
                skill:      "None",
                jobClass:   "All",
                price:      200,
                stats:      new Dictionary<string, int>() { { "Stamina", 10 }, { "Wisdom", 5 }
                                                          , { "Intelligence", 0 }, { "Strength", 4 }
                                                          , { "Dexterity", 10 }, { "Speed", 4 }
                                                          , { "Weight", 50 } })

            ,new Item(

                id:         72,
                slug:       "shoulders_elite",
                title:      "Elite Shoulders",
                type:       "Shoulders",
                skill:      "None",
                jobClass:   "All",
                price:      180,
                stats:      new Dictionary<string, int>() { { "Stamina", 8 }, { "Wisdom", 5 }
                                                          , { "Intelligence", 0 }, { "Strength", 4 }
                                                          , { "Dexterity", 8 }, { "Speed", 4 }
                                                          , { "Weight", 35 } })

            ,new Item(

                id:         73,
                slug:       "helmet_djinn",
                title:      "Djinn Headcover",
                type:       "Helmet",
                skill:      "None",
                jobClass:   "All",
                price:      280,
                stats:      new Dictionary<string, int>() { { "Stamina",  8 }, { "Wisdom",  0 }
                                                          , { "Intelligence", 9 }, { "Strength",  0 }
                                                          , { "Dexterity",  8 }, { "Speed",  5 }, { "Weight",  10 } })

            ,new Item(

                id:         74,
                slug:       "staff_djinn",
                title:      "Djinn Staff",
                type:       "Holy Staff (2H)",
                skill:      "Guardian",
                jobClass:   "Priest",
                price:      320,
                stats:      new Dictionary<string, int>() { { "Stamina", 10 }, { "Wisdom",  0 }
                                                          , { "Intelligence", 12 }, { "Strength",  0 }
                                                          , { "Dexterity", 10 }, { "Speed",  5 }, { "Weight", 100 }, { "AttackMin", 2 }, { "AttackMax", 4 }, { "AttackSpeed",   80 } })

            ,new Item(

                id:         75,
                slug:       "shoulders_djinn",
                title:      "Djinn Shoulderwraps",
                type:       "Shoulders",
                skill:      "None",
                jobClass:   "All",
                price:      240,
                stats:      new Dictionary<string, int>() { { "Stamina", 6 }, { "Wisdom",  0 }
                                                          , { "Intelligence", 8 }, { "Strength",  0 }
                                                          , { "Dexterity", 6 }, { "Speed", 4 }, { "Weight", 15 } })

            ,new Item(

                id:         76,
                slug:       "staff_serpent",
                title:      "Serpent Staff",
                type:       "Ember Staff (2H)",
                skill:      "Pyromaniac",
                jobClass:   "Mage",
                price:      200,
                stats:      new Dictionary<string, int>() { { "Stamina",  6 }, { "Wisdom",  0 }
                                                          , { "Intelligence",  9 }, { "Strength",  0 }
                                                          , { "Dexterity",  6 }, { "Speed",  2 }, { "Weight",  50 }, { "AttackMin", 2 }, { "AttackMax", 4 }, { "AttackSpeed",   75 }
                                                          , { "AttackMana",  80 } })

            ,new Item(

                id:         77,
                slug:       "staff_dragon",
                title:      "Dragon Staff",
                type:       "Fire Staff (2H)",
                skill:      "Avatar of Fire",
                jobClass:   "Mage",
                price:      300,
                stats:      new Dictionary<string, int>() { { "Stamina", 10 }, { "Wisdom",  5 }
                                                          , { "Intelligence", 10 }, { "Strength",  0 }
                                                          , { "Dexterity",  0 }, { "Speed",  4 }, { "Weight", 50 }, { "AttackMin", 2 }, { "AttackMax", 4 }, { "AttackSpeed", 50 }
                                                          , { "AttackMana", 200 } })

            ,new Item(

                id:         78,
                slug:       "quiver_blight",
                title:      "Quiver of Blight",
                type:       "Shoulders",
                skill:      "None",
                jobClass:   "Archer",
                price:      200,
                stats:      new Dictionary<string, int>() { { "Stamina", 5 }, { "Wisdom",  3 }
                                                          , { "Intelligence", 0 }, { "Strength",  0 }
                                                          , { "Dexterity", 12 }, { "Speed",  5 }, { "Weight", 10 } },
                special:    new Dictionary<string, int>() { { "Poison Arrows",  25 } })

            ,new Item(

                id:         79,
                slug:       "shoulders_golden",
                title:      "Golden Pauldrons",
                type:       "Shoulders",
                skill:      "None",
                jobClass:   "Knight",
                price:      220,
                stats:      new Dictionary<string, int>() { { "Stamina", 12 }, { "Wisdom",  5 }
                                                          , { "Intelligence", 0 }, { "Strength",  0 }
                                                          , { "Dexterity", 0 }, { "Speed",  2 }, { "Weight", 105 } })

            ,new Item(

                id:         80,
                slug:       "bow_moonlight",
                title:      "Moonlight Bow",
                type:       "Bow (2H)",
                skill:      "Staggering Shot",
                jobClass:   "Archer",
                price:      180,
                stats:      new Dictionary<string, int>() { { "Stamina", 10 }, { "Wisdom",  0 }
                                                          , { "Intelligence", 10 }, { "Strength",  0 }
                                                          , { "Dexterity", 0 }, { "Speed",  6 }, { "Weight", 20 }, { "AttackMin", 20 }, { "AttackMax", 25 }, { "AttackSpeed", 125 }
                                                          , { "AttackMana",  25 } })

            ,new Item(

                id:         81,
                slug:       "helmet_moonlight",
                title:      "Moonlight Hood",
                type:       "Helmet",
                skill:      "None",
                jobClass:   "All",
                price:      150,
                stats:      new Dictionary<string, int>() { { "Stamina",  8 }, { "Wisdom",  0 }
                                                          , { "Intelligence",  12 }, { "Strength",  0 }
                                                          , { "Dexterity",  0 }, { "Speed",  6 }, { "Weight", 50 } })

            ,new Item(

                id:         82,
                slug:       "quiver_moonlight",
                title:      "Moonlight Quiver",
                type:       "Shoulders",
                skill:      "None",
                jobClass:   "Archer",
                price:      200,
                stats:      new Dictionary<string, int>() { { "Stamina", 6 }, { "Wisdom",  0 }
                                                          , { "Intelligence", 6 }, { "Strength",  0 }
                                                          , { "Dexterity", 6 }, { "Speed",  6 }, { "Weight", 10 } },
                special:    new Dictionary<string, int>() { { "Ice Arrows",  25 } })

            ,new Item(

                id:         83,
                slug:       "weapon_offhand_dagger",
                title:      "Assassins Razor",
                type:       "Dagger (off-hand)",
                skill:      "None",
                jobClass:   "Thief",
                price:      110,
                stats:      new Dictionary<string, int>() { { "Stamina", 3 }, { "Wisdom",  0 }
                                                          , { "Intelligence",  0 }, { "Strength",  5 }
                                                          , { "Dexterity", 10 }, { "Speed",  3 }, { "Weight",  10 }, { "AttackMin", 5 }, { "AttackMax", 6 }, { "AttackSpeed",  200 }
                                                          , { "AttackMana",  35 } },
                special:    new Dictionary<string, int>() { { "Poison Blade",  50 } })

            ,new Item(

                id:         84,
                slug:       "weapon_offhand_dagger_white_death",
                title:      "White Demise",
                type:       "Dagger (off-hand)",
                skill:      "None",
                jobClass:   "Thief",
                price:      250,
                stats:      new Dictionary<string, int>() { { "Stamina", 10 }, { "Wisdom",  0 }
                                                          , { "Intelligence", 0 }, { "Strength",  5 }
                                                          , { "Dexterity", 10 }, { "Speed",  4 }, { "Weight", 35 }, { "AttackMin", 6 }, { "AttackMax", 8 }, { "AttackSpeed", 250 } },
                special:    new Dictionary<string, int>() { { "Bleeding Blade",  50 } })

            ,new Item(

                id:         85,
                slug:       "weapon_offhand_dagger_elite",
                title:      "Elite Dirk",
                type:       "Dagger (off-hand)",
                skill:      "None",
                jobClass:   "Thief",
                price:      250,
                stats:      new Dictionary<string, int>() { { "Stamina", 10 }, { "Wisdom",  0 }
                                                          , { "Intelligence", 0 }, { "Strength",  5 }
                                                          , { "Dexterity", 10 }, { "Speed",  4 }, { "Weight", 35 }, { "AttackMin", 6 }, { "AttackMax", 8 }, { "AttackSpeed", 250 } })

            ,new Item(

                id:         86,
                slug:       "scythe_reaper",
                title:      "Crimson Scythe",
                type:       "Scythe (2H)",
                skill:      "Harvest",
                jobClass:   "Reaper",
                price:      1000,
                stats:      new Dictionary<string, int>() { { "Stamina", 10 }, { "Wisdom",  0 }
                                                          , { "Intelligence", 10 }, { "Strength", 10 }
                                                          , { "Dexterity", 0 }, { "Speed", 3 }, { "Weight", 75 }, { "AttackMin", 10 }, { "AttackMax", 16 }, { "AttackSpeed",    95 }
                                                          , { "AttackMana", 120 } })

            ,new Item(

                id:         87,
                slug:       "helmet_reaper",
                title:      "Crimson Visage",
                type:       "Helmet",
                skill:      "None",
                jobClass:   "Reaper",
                price:      220,
                stats:      new Dictionary<string, int>() { { "Stamina", 10 }, { "Wisdom",  0 }
                                                          , { "Intelligence", 10 }, { "Strength", 10 }
                                                          , { "Dexterity",  0 }, { "Speed",  3 }, { "Weight",  80 } })

            ,new Item(

                id:         88,
                slug:       "shoulders_reaper",
                title:      "Crimson Shoulderguards",
                type:       "Shoulders",
                skill:      "None",
                jobClass:   "Reaper",
                price:      200,
                stats:      new Dictionary<string, int>() { { "Stamina", 6 }, { "Wisdom",  0 }
                                                          , { "Intelligence", 6 }, { "Strength",  6 }
                                                          , { "Dexterity",  0 }, { "Speed", 3 }, { "Weight",  50 } })

            ,new Item(

                id:         89,
                slug:       "hammer_holy",
                title:      "Oathkeeper",
                type:       "Holy Hammer (2H)",
                skill:      "Deliverance",
                jobClass:   "Warpriest",
                price:      1000,
                stats:      new Dictionary<string, int>() { { "Stamina", 10 }, { "Wisdom",  8 }
                                                          , { "Intelligence", 6 }, { "Strength",  8 }
                                                          , { "Dexterity",  6 }, { "Speed",  1 }, { "Weight",  75 }, { "AttackMin", 10 }, { "AttackMax", 14 }, { "AttackSpeed",   70 }
                                                          , { "AttackMana", 100 } })

            ,new Item(

                id:         90,
                slug:       "helmet_holy",
                title:      "Holy Crown",
                type:       "Helmet",
                skill:      "None",
                jobClass:   "Paladin",
                price:      220,
                stats:      new Dictionary<string, int>() { { "Stamina",  7 }, { "Wisdom",  7 }
                                                          , { "Intelligence",  5 }, { "Strength",  7 }
                                                          , { "Dexterity",  5 }, { "Speed",  2 }, { "Weight",  90 } })

            ,new Item(

                id:         91,
                slug:       "shoulders_holy",
                title:      "Holy Mantle",
                type:       "Shoulders",
                skill:      "None",
                jobClass:   "Paladin",
                price:      200,
                stats:      new Dictionary<string, int>() { { "Stamina", 6 }, { "Wisdom",  6 }
                                                          , { "Intelligence",  5 }, { "Strength",  6 }
                                                          , { "Dexterity",  5 }, { "Speed",  1 }, { "Weight",  60 } })

            ,new Item(

                id:         92,
                slug:       "helmet_warlock",
                title:      "Night Hood",
                type:       "Helmet",
                skill:      "None",
                jobClass:   "Warlock",
                price:      280,
                stats:      new Dictionary<string, int>() { { "Stamina",  4 }, { "Wisdom",  4 }
                                                          , { "Intelligence",  9 }, { "Strength",  0 }
                                                          , { "Dexterity",  8 }, { "Speed",  3 }, { "Weight",  10 } })

            ,new Item(

                id:         93,
                slug:       "staff_warlock",
                title:      "Nightstaff",
                type:       "Dark Staff (2H)",
                skill:      "Nightmare",
                jobClass:   "Warlock",
                price:      1000,
                stats:      new Dictionary<string, int>() { { "Stamina", 5 }, { "Wisdom",  5 }
                                                          , { "Intelligence", 12 }, { "Strength",  0 }
                                                          , { "Dexterity", 10 }, { "Speed",  3 }, { "Weight", 100 }, { "AttackMin", 2 }, { "AttackMax", 4 }, { "AttackSpeed", 60 }
                                                          , { "AttackMana", 200 } })

            ,new Item(

                id:         94,
                slug:       "shoulders_warlock",
                title:      "Night Shoulders",
                type:       "Shoulders",
                skill:      "None",
                jobClass:   "Warlock",
                price:      240,
                stats:      new Dictionary<string, int>() { { "Stamina",  3 }, { "Wisdom",  3 }
                                                          , { "Intelligence",  8 }, { "Strength",  0 }
                                                          , { "Dexterity",  6 }, { "Speed", 2 }, { "Weight",  15 } })

            ,new Item(

                id:         95,
                slug:       "helmet_bucket",
                title:      "Bucket",
                type:       "Helmet",
                skill:      "None",
                jobClass:   "All",
                price:      0,
                stats:      new Dictionary<string, int>() { { "Stamina", 0 }, { "Wisdom", 0 }
                                                          , { "Intelligence", 0 }, { "Strength", 0 }
                                                          , { "Dexterity", 0 }, { "Speed", 0 }, { "Weight", 0 } })

            ,new Item(

                id:         96,
                slug:       "shield_holy",
                title:      "Sentry of Heaven",
                type:       "Holy Shield",
                skill:      "Leap of Faith",
                jobClass:   "Paladin",
                price:      1000,
                stats:      new Dictionary<string, int>() { { "Stamina", 25 }, { "Wisdom",  5 }
                                                          , { "Intelligence", 5 }, { "Strength", 5 }
                                                          , { "Dexterity",  5 }, { "Speed",  2 }, { "Weight", 100 }, { "AttackMana", 75 } },
                special:    new Dictionary<string, int>() { { "blockChance", 15 } })

            ,new Item(

                id:         97,
                slug:       "hammer_offhand_holy",
                title:      "Justice",
                type:       "Hammer (1H)",
                skill:      "None",
                jobClass:   "Paladin",
                price:      75,
                stats:      new Dictionary<string, int>() { { "Stamina", 10 }, { "Wisdom",  6 }
                                                          , { "Intelligence", 6 }, { "Strength",  6 }
                                                          , { "Dexterity", 6 }, { "Speed",  4 }, { "Weight", 150 }, { "AttackMin", 10 }, { "AttackMax", 12 }, { "AttackSpeed", 125 } })

            ,new Item(

                id:         98,
                slug:       "helmet_warpriest",
                title:      "Holy Casque",
                type:       "Helmet",
                skill:      "None",
                jobClass:   "Warpriest",
                price:      220,
                stats:      new Dictionary<string, int>() { { "Stamina",  7 }, { "Wisdom",  7 }
                                                          , { "Intelligence",  5 }, { "Strength",  7 }
                                                          , { "Dexterity",  5 }, { "Speed",  2 }, { "Weight",  90 } })

            ,new Item(

                id:         99,
                slug:       "shoulders_warpriest",
                title:      "Holy Spaulders",
                type:       "Shoulders",
                skill:      "None",
                jobClass:   "Warpriest",
                price:      200,
                stats:      new Dictionary<string, int>() { { "Stamina", 6 }, { "Wisdom",  6 }
                                                          , { "Intelligence",  5 }, { "Strength",  6 }
                                                          , { "Dexterity",  5 }, { "Speed",  1 }, { "Weight",  60 } })

            ,new Item(

                id:         100,
                slug:       "cannon_bronze",
                title:      "Bronze Boomstick",
                type:       "Cannon (2H)",
                skill:      "Gas Grenade",
                jobClass:   "Cannoneer",
                price:      1000,
                stats:      new Dictionary<string, int>() { { "Stamina", 12 }, { "Wisdom",  0 }
                                                          , { "Intelligence", 0 }, { "Strength",  0 }
                                                          , { "Dexterity", 15 }, { "Speed",  0 }, { "Weight",  100 }, { "AttackMin", 30 }, { "AttackMax", 45 }, { "AttackSpeed",  150 }
                                                          , { "AttackMana",  100 } })

            ,new Item(

                id:         101,
                slug:       "helmet_cannoneer",
                title:      "Bone Dome",
                type:       "Helmet",
                skill:      "None",
                jobClass:   "Cannoneer",
                price:      150,
                stats:      new Dictionary<string, int>() { { "Stamina", 10 }, { "Wisdom",  3 }
                                                          , { "Intelligence", 0 }, { "Strength",  0 }
                                                          , { "Dexterity", 15 }, { "Speed",  0 }, { "Weight", 40 } })

            ,new Item(

                id:         102,
                slug:       "shoulders_cannoneer",
                title:      "Tailpipe Shoulders",
                type:       "Shoulders",
                skill:      "None",
                jobClass:   "Cannoneer",
                price:      200,
                stats:      new Dictionary<string, int>() { { "Stamina", 8 }, { "Wisdom",  3 }
                                                          , { "Intelligence", 0 }, { "Strength",  0 }
                                                          , { "Dexterity", 12 }, { "Speed",  0 }, { "Weight",  30 } })


            ,new Item(

                id:         103,
                slug:       "helmet_veteran",
                title:      "Veteran Helmet",
                type:       "Helmet",
                skill:      "None",
                jobClass:   "All",
                price:      0,
                stats:      new Dictionary<string, int>() { { "Stamina", 0 }, { "Wisdom", 0 }
                                                          , { "Intelligence", 0 }, { "Strength", 0 }
                                                          , { "Dexterity", 0 }, { "Speed", 0 }, { "Weight", 0 } })

            ,new Item(

                id:         104,
                slug:       "weapon_offhand_hammer_veteran",
                title:      "Veteran Hammer",
                type:       "Hammer (1H)",
                skill:      "None",
                jobClass:   "Knight",
                price:      0,
                stats:      new Dictionary<string, int>() { { "Stamina", 0 }, { "Wisdom", 0 }
                                                          , { "Intelligence", 0 }, { "Strength", 0 }
                                                          , { "Dexterity", 0 }, { "Speed", 0 }, { "Weight", 0 }, { "AttackMin", 8 }, { "AttackMax", 12 }, { "AttackSpeed", 120 } })

            ,new Item(

                id:         105,
                slug:       "banner_courage",
                title:      "Banner of Courage",
                type:       "Banner (2H)",
                skill:      "Encouragement",
                jobClass:   "Supporter",
                price:      180,
                stats:      new Dictionary<string, int>() { { "Stamina", 12 }, { "Wisdom",  5 }
                                                          , { "Intelligence",  0 }, { "Strength",  0 }
                                                          , { "Dexterity",  0 }, { "Speed",  6 }, { "Weight",  100 }, { "AttackMin", 1 }, { "AttackMax", 2 }, { "AttackSpeed",   35 }
                                                          , { "AttackMana",  150 } })

            ,new Item(

                id:         106,
                slug:       "banner_hope",
                title:      "Banner of Hope",
                type:       "Banner (2H)",
                skill:      "Last Stand",
                jobClass:   "Supporter",
                price:      240,
                stats:      new Dictionary<string, int>() { { "Stamina", 20 }, { "Wisdom",  5 }
                                                          , { "Intelligence",  0 }, { "Strength",  0 }
                                                          , { "Dexterity",  0 }, { "Speed",  4 }, { "Weight",  250 }, { "AttackMin", 1 }, { "AttackMax", 2 }, { "AttackSpeed",   50 }
                                                          , { "AttackMana",  300 } })

        };
    }

}
