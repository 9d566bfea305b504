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
        var gameObject = Instantiate(TrollPrefab);
        var gameObject2 = GameObject.Find("Orcs");
        gameObject.transform.parent = gameObject2.transform;
        // Trolls stand 0.3 higher than orcs, and depth falls as position grows; the positions
        // should run below the troll count.
        var num = -0.2f - 0.1f * trollData.position / _trollAmount;
        gameObject.transform.position = new Vector2(30f + 0.8f * trollData.position, num);
        var component = gameObject.GetComponent<DwarfStats>();
        component.SetFromData(trollData, false);
        component.setGround(num);
        var component2 = gameObject.GetComponent<TrollOutfitter>();
        component2.SetDrawingLayer(trollData.position + 1);
        component2.CreateTrollFromData(trollData);
    }
}
