using UnityEngine;

public class DeployOrcs : MonoBehaviour {
    public GameObject OrcPrefab;

    /// <summary>
    /// Starts at 1 so the depth formula never divides by zero before Start sets the count.
    /// </summary>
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
        var gameObject = Instantiate(OrcPrefab);
        var gameObject2 = GameObject.Find("Orcs");
        gameObject.transform.parent = gameObject2.transform;
        // Position wraps every 50 and shifts by 1 so layers run 1 to 50; position 53 gets layer 4.
        var num = orcData.position % 50 + 1;
        // Caps the divisor at 50 to match the wrap, so depth stays between -0.53 and -0.63 for
        // large hordes.
        var num2 = Mathf.Min(50, _orcAmount);
        var num3 = -0.53f - 0.1f * num / num2;
        gameObject.transform.position = new Vector2(4f + 0.8f * orcData.position, num3);
        var component = gameObject.GetComponent<DwarfStats>();
        component.SetFromData(orcData, false);
        component.setGround(num3);
        var component2 = gameObject.GetComponent<DwarfOutfitter>();
        component2.SetDrawingLayer(num);
        component2.CreateDwarfFromData(orcData);
    }
}
