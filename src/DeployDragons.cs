/*
 * Spawns one dragon for each entry in MainManager.Instance.enemyDragons when the scene starts.
 * Each dragon is parented to the scene object named "Orcs" and placed right of x = 30 by its
 * position index. Nothing spawns when the manager instance is null.
 */
using UnityEngine;

public class DeployDragons : MonoBehaviour {
    public GameObject DragonPrefab;

    private int _dragonAmount;

    private void Start() {
        if (MainManager.Instance != null) {
            // The count is stored before spawning because SpawnDragon divides by it; the loop only
            // runs when it is non-zero.
            _dragonAmount = MainManager.Instance.enemyDragons.Count;
            foreach (Dwarf dragon in MainManager.Instance.enemyDragons) {
                SpawnDragon(dragon);
            }
        }
    }

    private void SpawnDragon(Dwarf dragonData) {
        var dragonObject = Instantiate(DragonPrefab);
        var orcsParent = GameObject.Find("Orcs");
        dragonObject.transform.parent = orcsParent.transform;
        // Later positions sit slightly lower: with 4 dragons, position 2 gets -0.4 - 0.1 * 2 / 4 =
        // -0.45.
        var ground = -0.4f - 0.1f * dragonData.position / _dragonAmount;
        dragonObject.transform.position = new Vector2(30f + 0.8f * dragonData.position, ground);
        var dwarfStats = dragonObject.GetComponent<DwarfStats>();
        dwarfStats.SetFromData(dragonData, false);
        dwarfStats.setGround(ground);
        var outfitter = dragonObject.GetComponent<DragonOutfitter>();
        // Position 0 draws on layer 1.
        outfitter.SetDrawingLayer(dragonData.position + 1);
        outfitter.CreateDragonFromData(dragonData);
    }
}
