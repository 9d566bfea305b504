using UnityEngine;
using System.Collections.Generic;
using OPS.AntiCheat.Field;

/// <summary>
/// One piece of equipment, an artifact or a passive: a plain object built from a catalogue entry
/// and copied wherever it changes hands, so lists find and remove items by reference. Its stats are
/// covered by a checksum, so any change to them must be followed by UpdateChecksum, or
/// CompareChecksum will return false. Rarity, special stats, stat modifiers, description and
/// inventory position are not covered, since the forge and the artifact builder change them in place.
/// </summary>
public class Item
{
    public int id;
    public string title;
    // The slot label, e.g. "Helmet", "Shield", "Axe (2H)", "Dagger (off-hand)", "Artifact" or
    // "Passive".
    public string type;
    public string rarity = "normal";
    // "All" means no class restriction; any other value names a single class.
    public string profession;
    // The skill name; "None" means no ultimate.
    public string ultimate;
    public int price;
    public Dictionary<string, int> stats;
    public Dictionary<string, int> specialStats;
    // Forge bonuses by identifier; repeated picks of the same one stack.
    public Dictionary<string, int> statModifiers = new Dictionary<string, int>();
    // Artifacts only: "NORMAL" or "UNIQUE" followed by the specialStats keys of their text.
    public string description = "";
    // Slot in the inventory or storage; -1 means not placed.
    public int inventoryPosition = -1;
    // The catalogue slug: the sprite under Sprites/Items/ and the animator state name.
    public string iconName;
    // Not saved: every constructor loads it again from iconName.
    [System.NonSerialized]
    public Sprite icon;
    public ProtectedInt32 checksum;

    /// <summary>
    /// Catalogue entry (ItemDatabase, ItemOrcDatabase, ItemPassiveDatabase). It takes the caller's
    /// stats dictionary by reference. An item without an AttackMana stat gets 100, the mana cost of
    /// an ultimate with nothing equipped, since Dwarf.getMaxMana reads it with the indexer.
    /// </summary>
    public Item(int id, string slug, string title, string type, string skill, string jobClass, int price,
                Dictionary<string, int> stats, Dictionary<string, int> special = null)
    {
        this.id = id;
        this.iconName = slug;
        this.title = title;
        this.type = type;
        this.ultimate = skill;
        this.profession = jobClass;
        this.price = price;
        this.stats = stats;
        this.specialStats = special ?? new Dictionary<string, int>();

        if (!this.stats.ContainsKey("AttackMana"))
        {
            this.stats.Add("AttackMana", 100);
        }

        icon = Resources.Load<Sprite>("Sprites/Items/" + iconName);
        UpdateChecksum();
    }

    /// <summary>
    /// Artifact template: no stats and no ultimate, usable by every class. ArtifactDatabase gives a
    /// copy its rarity, special stats and description.
    /// </summary>
    public Item(int id, string slug, string title, string type, int price)
    {
        this.id = id;
        this.iconName = slug;
        this.title = title;
        this.type = type;
        this.ultimate = "None";
        this.profession = "All";
        this.price = price;
        this.stats = new Dictionary<string, int>();
        this.specialStats = new Dictionary<string, int>();

        icon = Resources.Load<Sprite>("Sprites/Items/" + iconName);
        UpdateChecksum();
    }

    /// <summary>
    /// Copy constructor. The dictionaries are copied, so edits to the copy do not reach the source,
    /// and rolled or forged values (rarity, stats, special stats, modifiers, description) and the
    /// inventory position are kept. The icon is loaded again and the checksum sealed afresh, which
    /// makes a loaded item whole.
    /// </summary>
    public Item(Item item)
    {
        this.id = item.id;
        this.iconName = item.iconName;
        this.title = item.title;
        this.type = item.type;
        this.rarity = item.rarity;
        this.profession = item.profession;
        this.ultimate = item.ultimate;
        this.price = item.price;
        this.stats = new Dictionary<string, int>(item.stats);
        this.specialStats = new Dictionary<string, int>(item.specialStats);
        this.statModifiers = new Dictionary<string, int>(item.statModifiers);
        this.description = item.description;
        this.inventoryPosition = item.inventoryPosition;

        icon = Resources.Load<Sprite>("Sprites/Items/" + iconName);
        UpdateChecksum();
    }

    /// <summary>
    /// The checksum is the fixed seed plus the sum of all stat values, as for Dwarf.
    /// </summary>
    private ProtectedInt32 CalculateChecksum()
    {
        ProtectedInt32 checksum = new ProtectedInt32(260890);
        foreach (KeyValuePair<string, int> element in stats)
        {
            checksum += element.Value;
        }

        return checksum;
    }

    public void UpdateChecksum()
    {
        checksum = CalculateChecksum();
    }

    public bool CompareChecksum()
    {
        ProtectedInt32 newChecksum = CalculateChecksum();
        if (checksum != newChecksum)
        {
            return false;
        }
        else
        {
            return true;
        }
    }
}
