/*
 * Shows this sprite while the linked unit's health is below 25% and hides it otherwise, switching
 * its color between white and clear every frame.
 */
using UnityEngine;

public class IndicatorHealth : MonoBehaviour {
    public DwarfStats characterStats;
    private SpriteRenderer _renderer;
    private Animator _animator;

    void Awake() {
        _renderer = this.gameObject.GetComponent<SpriteRenderer>();
        _animator = this.gameObject.GetComponent<Animator>();

        // Stays hidden until the first Update check.
        this._renderer.color = Color.clear;
    }

    // Update is called once per frame
    void Update()
    {
        if (this.characterStats.getHealthPerc() < .25f) {
            this._renderer.color = Color.white;
        } else {
            this._renderer.color = Color.clear;
        }
    }
}
