using UnityEngine;

public class HealthBar : MonoBehaviour
{
    
    private Vector3 _barScale;
    private Transform _bar;
    private float _maxValue;
    private SpriteRenderer _renderer;

    public DwarfStats characterStats;

    // Start is called before the first frame update
    void Start() {
        _bar = this.transform.Find("Bar");
        _barScale = _bar.localScale;
        // The prefab's starting y scale is taken as the full bar, and current health scales it
        // down from there.
        _maxValue = _barScale.y;
        _renderer = this.transform.Find("Bar/BarSprite").GetComponent<SpriteRenderer>();

        Vector2 pos = this.transform.position;
        pos.y = -1.15f; // adjust for spriteRend pivot but no sprite pixel unit change
        this.transform.position = pos;
    }

    // Update is called once per frame
    void Update() {
        float hpPerc = characterStats.getHealthPerc();

        _barScale.y = _maxValue * hpPerc;

        _bar.localScale = _barScale;
    }
}
