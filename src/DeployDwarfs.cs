using UnityEngine;

public class DeployDwarfs : MonoBehaviour {
    public GameObject DwarfPrefab;

    private int _dwarfAmount;

    /// <summary>
    /// The counter follows list order rather than the stored position, and sets depth and drawing
    /// layer.
    /// </summary>
    private void Start() {
        if (MainManager.Instance != null) {
            var num = 0;
            _dwarfAmount = MainManager.Instance.playerDwarfs.Count;
            foreach (Dwarf dwarf in MainManager.Instance.playerDwarfs) {
                SpawnDwarf(dwarf, num);
                num++;
            }
        }
    }

    private void SpawnDwarf(Dwarf dwarfData, int counter) {
        var gameObject = Instantiate(DwarfPrefab);
        var gameObject2 = GameObject.Find("Dwarfs");
        gameObject.transform.parent = gameObject2.transform;
        // Float division spreads depths from -0.53 down toward -0.63; the first dwarf gets exactly
        // -0.53.
        var num = -0.53f - 0.1f * counter / _dwarfAmount;
        var num2 = dwarfData.position;
        // A negative position falls back to 11, placing the dwarf at x = -6.
        if (num2 < 0) {
            Debug.Log("position was not set for dwarf: " + dwarfData.name);
            num2 = 11;
        }
        // Dwarfs stand left of the origin, half a unit per position: position 0 sits at -0.5.
        gameObject.transform.position = new Vector2(-0.5f * (num2 + 1), num);
        var component = gameObject.GetComponent<DwarfStats>();
        component.SetFromData(dwarfData, true);
        component.setGround(num);
        var component2 = gameObject.GetComponent<DwarfOutfitter>();
        component2.SetDrawingLayer(counter + 1);
        component2.CreateDwarfFromData(dwarfData);
    }

    private void Update() { }
}
