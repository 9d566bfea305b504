using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Persistent singleton that holds the passive templates a shiny recruit is born with, kept in the
/// dwarf's "Passive" slot. The title is the passive's name, and specialStats holds it with its
/// number (Quick Learner: percent more exp; Berserker: percent more damage per kill).
/// </summary>
public class ItemPassiveDatabase : MonoBehaviour
{
    public static ItemPassiveDatabase Instance;
    public List<Item> passives = new();

    private void Awake()
    {
        // A second copy from a reloaded scene destroys itself so only the first instance and its
        // list remain.
        if (Instance != null)
        {
            Destroy(gameObject);
            return;
        }
        Instance = this;
        DontDestroyOnLoad(gameObject);
        BuildDatabase();
    }

    /// <summary>
    /// A copy of a random template, so the recruit owns its passive. Its profession is "All", so
    /// equipping class gear never strips it.
    /// </summary>
    public Item GetRandomPassivItem()
    {
        int idx = Random.Range(0, passives.Count);
        return new Item(passives[idx]);
    }

    void BuildDatabase()
    {
        passives = new()
        {
            new Item(
                id:         2000,
                slug:       "passive_quick_learner",
                title:      "Quick Learner",
                type:       "Passive",
                skill:      "None",
                jobClass:   "All",
                price:      0,
                stats:      new Dictionary<string, int>(),
                special:    new Dictionary<string, int>() { { "Quick Learner", 20 } }),
            new Item(
                id:         2001,
                slug:       "passive_berserker",
                title:      "Berserker",
                type:       "Passive",
                skill:      "None",
                jobClass:   "All",
                price:      0,
                stats:      new Dictionary<string, int>(),
                special:    new Dictionary<string, int>() { { "Berserker", 5 } })
        };
    }
}
