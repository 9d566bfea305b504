/*
 * Spawns the player's dwarfs from MainManager.Instance.playerDwarfs under the scene object named
 * "Dwarfs" when the scene starts. List order, held in the counter, sets each dwarf's ground depth
 * and drawing layer. Each dwarf's stored position sets its horizontal spot, spreading the dwarfs
 * left of the origin.
 */
using UnityEngine;

public class DeployDwarfs : MonoBehaviour {
    public GameObject DwarfPrefab;

    private int _dwarfAmount;

    private void Start() {
        if (MainManager.Instance != null) {
            var counter = 0;
            _dwarfAmount = MainManager.Instance.playerDwarfs.Count;
            foreach (Dwarf dwarf in MainManager.Instance.playerDwarfs) {
                SpawnDwarf(dwarf, counter);
                counter++;
            }
        }
    }

    private void SpawnDwarf(Dwarf dwarfData, int counter) {
        var dwarfObject = Instantiate(DwarfPrefab);
        var dwarfsParent = GameObject.Find("Dwarfs");
        dwarfObject.transform.parent = dwarfsParent.transform;
        // Depth follows list order: with 3 dwarfs, the second (counter 1) gets -0.53 - 0.1 * 1 / 3
        // ≈ -0.563.
        var ground = -0.53f - 0.1f * counter / _dwarfAmount;
        var position = dwarfData.position;
        // A negative position is treated as unset: it is logged and replaced with slot 11.
        if (position < 0) {
            Debug.Log("position was not set for dwarf: " + dwarfData.name);
            position = 11;
        }
        // Slots step 0.5 to the left: position 0 lands at x = -0.5 and slot 11 at x = -6.
        dwarfObject.transform.position = new Vector2(-0.5f * (position + 1), ground);
        var dwarfStats = dwarfObject.GetComponent<DwarfStats>();
        dwarfStats.SetFromData(dwarfData, true);
        dwarfStats.setGround(ground);
        var outfitter = dwarfObject.GetComponent<DwarfOutfitter>();
        // The layer comes from spawn order, not from the stored position.
        outfitter.SetDrawingLayer(counter + 1);
        outfitter.CreateDwarfFromData(dwarfData);
    }

    private void Update() { }
}
