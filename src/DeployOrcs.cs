/*
 * Spawns enemy orcs from MainManager.Instance.enemyOrcs under the "Orcs" scene object, from x = 4
 * rightwards by position. Orcs reuse the dwarf outfitter. Their drawing layer wraps every 50
 * positions, and their ground depth follows that layer.
 */
using UnityEngine;

public class DeployOrcs : MonoBehaviour {
    public GameObject OrcPrefab;

    private int _orcAmount = 1;

    private void Start() {
        if (MainManager.Instance != null) {
            _orcAmount = MainManager.Instance.enemyOrcs.Count;
            foreach (Dwarf orc in MainManager.Instance.enemyOrcs) {
                SpawnOrc(orc);
            }
        }
    }

    private void SpawnOrc(Dwarf orcData) {
        var orcObject = Instantiate(OrcPrefab);
        var orcsParent = GameObject.Find("Orcs");
        orcObject.transform.parent = orcsParent.transform;
        // Layers run from 1 to 50 and wrap: position 49 gets 50, and position 50 gets 1 again.
        var drawingLayer = orcData.position % 50 + 1;
        // With 10 orcs, position 3 gets layer 4 and ground -0.53 - 0.1 * 4 / 10 = -0.57; with 50
        // or more orcs the divisor stays 50, so the ground never drops below -0.63.
        var depthDivisor = Mathf.Min(50, _orcAmount);
        var ground = -0.53f - 0.1f * drawingLayer / depthDivisor;
        orcObject.transform.position = new Vector2(4f + 0.8f * orcData.position, ground);
        var dwarfStats = orcObject.GetComponent<DwarfStats>();
        dwarfStats.SetFromData(orcData, false);
        dwarfStats.setGround(ground);
        var outfitter = orcObject.GetComponent<DwarfOutfitter>();
        outfitter.SetDrawingLayer(drawingLayer);
        outfitter.CreateDwarfFromData(orcData);
    }
}
