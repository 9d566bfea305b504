/*
 * Spawns floating number and text popups at a position shifted sideways by the direction passed to
 * Init. Init must run before any display call, because it loads the prefabs. Damage and heal
 * popups each keep a 0.75 second window counted from when they were created. Calls inside that
 * window feed the existing popup through UpdateNumber instead of spawning another, and those calls
 * do not extend the window.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UIElements;

public class PopupHandler : ScriptableObject
{
    private GameObject _popupNumber;
    private GameObject _popupText;

    private NumberPopup _lastDamagePopup;
    private NumberPopup _lastHealPopup;

    private float _damageTimer;
    private float _healTimer;

    private int _direction;

    public void Init(int direction)
    {
        _popupNumber = Resources.Load("Prefabs/NumberPopupLeft") as GameObject;
        _popupText   = Resources.Load("Prefabs/TextPopup") as GameObject;

        _direction = direction;

        _damageTimer = Time.time;
        _healTimer   = Time.time;
    }

    public void DisplayDoT(Vector2 pos, float dmg, bool isPlayer)
    {
        // Damage over time always gets its own popup, never marked as crit, and ignores the merge
        // window.
        int damage = (int)dmg;
        pos.x -= 0.25f * _direction;

        GameObject numberPopup = Instantiate(_popupNumber, pos, Quaternion.identity);
        NumberPopup numberPopupComp = numberPopup.GetComponent<NumberPopup>();
        numberPopupComp.SetupDamage(damage, false, isPlayer);
    }

    /// <summary>
    /// Returns UpdateNumber's result when the damage is merged, or 1 when a new popup is created.
    /// </summary>
    public int DisplayDamage(Vector2 pos, float dmg, bool isCrit, bool isPlayer)
    {
        int damage = (int)dmg;
        if (_damageTimer > Time.time)
        {
            return _lastDamagePopup.UpdateNumber(damage, isCrit);
        }

        // Direction 1 moves the popup 0.25 to the left, and -1 moves it 0.25 to the right.
        pos.x -= 0.25f * _direction;

        GameObject numberPopup = Instantiate(_popupNumber, pos, Quaternion.identity);
        _lastDamagePopup = numberPopup.GetComponent<NumberPopup>();
        _lastDamagePopup.SetupDamage(damage, isCrit, isPlayer);
        _damageTimer = Time.time + 0.75f;
        return 1;
    }

    public void DisplayHealing(Vector2 pos, float amount, bool isCrit)
    {
        int heal = (int)amount;
        if (_healTimer > Time.time)
        {
            _lastHealPopup.UpdateNumber(heal, isCrit);
            return;
        }

        pos.x -= 0.25f * _direction;

        GameObject numberPopup = Instantiate(_popupNumber, pos, Quaternion.identity);
        _lastHealPopup = numberPopup.GetComponent<NumberPopup>();
        _lastHealPopup.SetupHeal(heal, isCrit);
        _healTimer = Time.time + 0.75f;
    }

    public void DisplayText(Vector2 pos, string displayText, Color textColor)
    {
        pos.x -= 0.25f * _direction;

        GameObject textPopup = Instantiate(_popupText, pos, Quaternion.identity);
        NumberPopup numberPopupComp = textPopup.GetComponent<NumberPopup>();
        // displayText is treated as a key and looked up in the Battlefield localization table
        // before display.
        string localizedText = LocalizationManager.Instance.GetLocalizedString("Battlefield", displayText);
        numberPopupComp.SetupText(localizedText, textColor);
    }
}
