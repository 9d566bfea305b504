/*
 * Spawns enemy trolls from MainManager.Instance.enemyTrolls under the "Orcs" scene object, placed
 * right of x = 30 by position. Each troll gets its stats and troll outfit from the same data.
 * Nothing spawns without a manager instance.
 */
using UnityEngine;

public class DeployTrolls : MonoBehaviour {
    public GameObject TrollPrefab;

    private int _trollAmount;

    private void Start() {
        if (MainManager.Instance != null) {
            _trollAmount = MainManager.Instance.enemyTrolls.Count;
            foreach (Dwarf troll in MainManager.Instance.enemyTrolls) {
                SpawnTroll(troll);
            }
        }
    }

    private void SpawnTroll(Dwarf trollData) {
        var trollObject = Instantiate(TrollPrefab);
        var orcsParent = GameObject.Find("Orcs");
        trollObject.transform.parent = orcsParent.transform;
        // With 2 trolls, position 1 gets ground -0.2 - 0.1 * 1 / 2 = -0.25 and x = 30 + 0.8 =
        // 30.8.
        var ground = -0.2f - 0.1f * trollData.position / _trollAmount;
        trollObject.transform.position = new Vector2(30f + 0.8f * trollData.position, ground);
        var dwarfStats = trollObject.GetComponent<DwarfStats>();
        dwarfStats.SetFromData(trollData, false);
        dwarfStats.setGround(ground);
        var outfitter = trollObject.GetComponent<TrollOutfitter>();
        outfitter.SetDrawingLayer(trollData.position + 1);
        outfitter.CreateTrollFromData(trollData);
    }
}
