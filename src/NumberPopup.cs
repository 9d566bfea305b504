/*
 * Floating combat text. One of the Setup methods fills in a damage, heal or free-text label with
 * its size and color. Update then drifts the label upward, grows it for the first quarter second,
 * shrinks it for the next three quarters, and finally fades and destroys it. UpdateNumber lets
 * repeated hits merge into an existing damage popup, adding to the shown total and delaying the
 * fade. A static counter shared by all popups raises each new popup's sorting order so the latest
 * draws on top.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class NumberPopup : MonoBehaviour {

    private const float DISAPPEAR_TIMER_MAX = 1f;

    private TextMeshPro _textMesh;
    private int _currentNumber = 0;
    private int _numberCounter = 0;
    private float _disappearTimer;
    /// <summary>
    /// Extra lifetime from merged hits; only SetupDamage resets it.
    /// </summary>
    private float _overTime = 0f;
    private float moveYSpeed = 0.5f;
    private Color textColor;
    private static int sortingOrder;

    private void Awake() {
        _textMesh = transform.GetComponent<TextMeshPro>();
    }

    /// <summary>
    /// Yellow by default, orange for crits, and red whenever isPlayer, which overrides the crit
    /// color. Crits also start at font size 1.25 instead of 1.
    /// </summary>
    public void SetupDamage(int damageAmount, bool isCrit, bool isPlayer) {
        this._currentNumber = damageAmount;
        this._numberCounter = 1;
        this._overTime = 0f;

        // <cspace=-0.1em> is for charspace = -0.1em
        // this reduces the spacing between characters vs using no_rag and having a space
        _textMesh.SetText("<cspace=-0.1em>" + damageAmount.ToString());
        moveYSpeed = Random.Range(0.4f, 0.8f);
        _disappearTimer = DISAPPEAR_TIMER_MAX;

        _textMesh.fontSize = 1;

        textColor = Color.yellow;

        if (isCrit) {
            _textMesh.fontSize += 0.25f;
            textColor = new Color(1f, 0.5f, 0);
        }

        if (isPlayer) {
            textColor = Color.red;
        }

        _textMesh.color = textColor;

        sortingOrder++;
        _textMesh.sortingOrder = sortingOrder;
    }

    /// <summary>
    /// Adds to the running total and returns how many hits the popup now shows. Each merge grows
    /// the font by 0.25, or 0.4 on a crit, capped at 5, and adds 0.25 s before fading. A popup
    /// merged three times starts fading after 1.75 s instead of 1 s.
    /// </summary>
    public int UpdateNumber(int amount, bool isCrit) {
        this._currentNumber += amount;
        this._numberCounter++;
        this._overTime += 0.25f;

        _textMesh.SetText("<cspace=-0.1em>" + this._currentNumber.ToString());

        float newFontSize = _textMesh.fontSize;
        newFontSize += 0.25f;

        if (isCrit) {
            newFontSize += 0.15f;
        }

        if (newFontSize > 5) {
            newFontSize = 5;
        }

        _textMesh.fontSize = newFontSize;
        return this._numberCounter;
    }

    /// <summary>
    /// Heals are always green; a crit only enlarges the font.
    /// </summary>
    public void SetupHeal(int healAmount, bool isCrit) {
        // <cspace=-0.1em> is for charspace = -0.1em
        // this reduces the spacing between characters vs using no_rag and having a space
        _textMesh.SetText("<cspace=-0.1em>" + healAmount.ToString());
        moveYSpeed = Random.Range(0.4f, 0.8f);
        _disappearTimer = DISAPPEAR_TIMER_MAX;

        _textMesh.fontSize = 1;

        if (isCrit) {
            _textMesh.fontSize += 0.25f;
        }

        textColor = Color.green;

        _textMesh.color = textColor;

        sortingOrder++;
        _textMesh.sortingOrder = sortingOrder;
    }

    public void SetupText(string displayText, Color textColor) {
        // <cspace=-0.1em> is for charspace = -0.1em
        // this reduces the spacing between characters vs using no_rag and having a space
        _textMesh.SetText("<cspace=-0.1em>" + displayText);
        moveYSpeed = Random.Range(0.4f, 0.8f);
        _disappearTimer = DISAPPEAR_TIMER_MAX;

        _textMesh.fontSize = 1;

        this.textColor = textColor;
        _textMesh.color = textColor;

        sortingOrder++;
        _textMesh.sortingOrder = sortingOrder;
    }

    private void Update() {
        transform.position += new Vector3(0, moveYSpeed * Time.deltaTime);

        // With a 1 s lifetime, the popup grows while the timer is above 0.75 and shrinks while it
        // is above 0. Scale therefore rises by 0.5 and then falls by 0.75.
        if (_disappearTimer > DISAPPEAR_TIMER_MAX * .75f) {
            // first 25% of lifetime

            float increaseScaleAmount = 2f;
            transform.localScale += Vector3.one * increaseScaleAmount * Time.deltaTime;
        } else if (_disappearTimer > 0f) {
            // remaining 75% of lifetime

            float decreaseScaleAmount = 1f;
            transform.localScale -= Vector3.one * decreaseScaleAmount * Time.deltaTime;
        }

        _disappearTimer -= Time.deltaTime;
        // Fading waits out the extra merge time. Alpha drops by 3 per second, so a fully opaque
        // popup is gone after about a third of a second.
        if (_disappearTimer + _overTime < 0f) {
            // start disappearing
            float disappearSpeed = 3f;
            textColor.a -= disappearSpeed * Time.deltaTime;
            _textMesh.color = textColor;
            if (textColor.a < 0f) {
                Destroy(gameObject);
            }
        }
    }
}
