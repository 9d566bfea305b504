using UnityEngine;

public class ManaBar : MonoBehaviour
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
        // The starting y scale is taken as a full bar. NaN from a fighter with 0 max mana would
        // make the scale NaN.
        _maxValue = _barScale.y;
        _renderer = this.transform.Find("Bar/BarSprite").GetComponent<SpriteRenderer>();
        
        Vector2 pos = this.transform.position;
        pos.y = -1.15f; // adjust for spriteRend pivot but no sprite pixel unit change
        this.transform.position = pos;
    }

    // Update is called once per frame
    void Update() {
        float manaPerc = characterStats.getManaPerc();

        _barScale.y = _maxValue * manaPerc;

        _bar.localScale = _barScale;
    }
}
