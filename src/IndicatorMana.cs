using UnityEngine;

public class IndicatorMana : MonoBehaviour
{
    public DwarfStats characterStats;
    private SpriteRenderer _renderer;
    private Animator _animator;

    void Awake() {
        _renderer = this.gameObject.GetComponent<SpriteRenderer>();
        _animator = this.gameObject.GetComponent<Animator>();

        this._renderer.color = Color.clear;
    }

    // Update is called once per frame
    void Update() {
        // bell should ring if
        // 1. mana is above 75%
        // 2. dwarf has an ultimate
        if (this.characterStats.getManaPerc() > .75f && this.characterStats.ultimate != "None") {
            this._renderer.color = Color.white;
        } else {
            this._renderer.color = Color.clear;
        }
    }
}
