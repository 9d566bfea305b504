/*
 * Builds one results panel per player dwarf and applies the battle outcome to each dwarf. It
 * records deaths, tries revives, checks each dwarf's data, grants exp, artifact gold and stat
 * growth, and then draws the panel. The order inside the loop matters, because later steps read
 * keys that earlier steps add to the stats.
 */
using System.Collections.Generic;
using UnityEngine;

public class LayoutCreator : MonoBehaviour
{
    public GameObject dwarfPanelPrefab;

    void Awake()
    {
        List<Dwarf> dwarfs = MainManager.Instance.playerDwarfs;
        bool isGameOver = MainManager.Instance.isGameOver();
        foreach (var dwarf in dwarfs)
        {
            GameObject entry = Instantiate(dwarfPanelPrefab);
            entry.transform.SetParent(transform);
            entry.transform.localScale = new Vector3(1, 1, 1);
            DwarfItem di = entry.GetComponentInChildren<DwarfItem>();
            // The panel shares this dictionary object with MainManager, so the keys added below
            // land in MainManager's entry too.
            di.battleStats = MainManager.Instance.battleStats[dwarf.id];

            if (dwarf.hasFallen)
            {
                SteamManagerDwarves.UpdateSteamStats("deathsDwarves", 1);
            }

            // A revive is tried only when the run is not over. A success records a Phoenix Feather
            // key, which DwarfItem turns into an icon; Dictionary.Add throws if that key already
            // exists.
            if (!isGameOver && dwarf.Revive())
            {
                di.battleStats.Add("Phoenix Feather", 1);
            }

            if (!dwarf.CompareChecksum())
            {
                Debug.Log("Data manipulation detected for dwarf: " + dwarf.name);
                SaveDataManager.Instance.CheatDetected();
            }

            // levelUps must be in battleStats before UpdateDwarf runs, because it drives the
            // level-up effect and the tooltip's "(+n)".
            int levelUps = dwarf.GainExpBattle(MainManager.Instance.totalBattleStats["exp"]);
            di.battleStats.Add("levelUps", levelUps);
            GrantGoldFromArtifact(dwarf.items["Artifact1"], dwarf, levelUps);
            GrantGoldFromArtifact(dwarf.items["Artifact2"], dwarf, levelUps);
            dwarf.UpdateBattleStats(di.battleStats);

            // reassign stats and update profession ranked stats
            dwarf.GrantStatGrowth(DwarfHelpers.Instance.GetStatIncreaseFromLastBattle(dwarf, di.battleStats));

            // update new dwarf item object
            di.UpdateDwarf(dwarf);
        }
    }

    private void GrantGoldFromArtifact(Item item, Dwarf dwarf, int levelUps)
    {
        if (item == null)
        {
            return;
        }

        if (item.specialStats.ContainsKey("lvlUpGoldPerLvl"))
        {
            // Pays the artifact's rate times each level passed through. For example, going from
            // level 3 to 5 with a rate of 10 adds 3×10 + 4×10 = 70 gold.
            int levelBeforeBattle = dwarf.level - levelUps;
            Debug.Log("stats: " + levelBeforeBattle + " " + dwarf.level + " " + levelUps);
            for (int i = levelBeforeBattle; i < dwarf.level; i++) {
                Debug.Log("Adding gold: " + (i * item.specialStats["lvlUpGoldPerLvl"]));
                MainManager.Instance.gold += i * item.specialStats["lvlUpGoldPerLvl"];
            }
        }

    }

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
