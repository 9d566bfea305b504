/*
 * Upgrade-panel button that rolls a random stat modifier for the anvil item each time it is
 * enabled and labels itself with the value and the localized stat name. Pressing it passes the
 * stored roll to ForgeManager.AddStatModifier.
 */
using UnityEngine;
using TMPro;

public class ModifierUpgradeButton : MonoBehaviour
{
    private TMP_Text _buttonText;
    private string _modIdentifier;
    private int _modValue;

    void Awake()
    {
        _buttonText = GetComponentInChildren<TMP_Text>();
    }

    void OnEnable()
    {
        (_modIdentifier, _modValue) = ItemHelpers.Instance.GetRandomStatModifier(ForgeManager.Instance.anvilItem.item);

        string modDisplayName = _modIdentifier;

        if (ItemHelpers.statModifierOptionsToDisplay.ContainsKey(modDisplayName))
        {
            modDisplayName = ItemHelpers.statModifierOptionsToDisplay[modDisplayName];
        }

        // Crit stats are labelled as percentages, for example "+5% "; all other stats get a plain
        // plus sign.
        if (modDisplayName.Contains("Crit Chance") || modDisplayName.Contains("Crit Damage"))
        {
            _buttonText.text = "+" + _modValue.ToString() + "% ";
        }
        else
        {
            _buttonText.text = "+" + _modValue.ToString() + " ";
        }
        
        _buttonText.text += LocalizationManager.Instance.GetLocalizedString("Classes and Stats", modDisplayName);
    }

    public void ButtonPressed()
    {
        // Applies the roll shown on the label, not a new one.
        ForgeManager.Instance.AddStatModifier(_modIdentifier, _modValue);
    }

    void Start()
    {
        
    }

    void Update()
    {
        
    }
}
