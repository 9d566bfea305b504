/*
 * Shows a reforge card on the upgrade panel. Each time it is enabled, it flips in from its back
 * while rolling a random stat modifier for the anvil item, then shows the modifier text and a
 * preview of the item with that modifier applied. Left-clicking an unlocked card sends it upward
 * as it fades, then applies the stored modifier through ForgeManager. Right-clicking toggles a
 * lock that lowers the card and shields it from rerolls. _coroutineAllowed blocks hover movement
 * and rerolls while a flip coroutine runs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using TMPro;
using UnityEngine.EventSystems;

public class ModifierCard : MonoBehaviour, IPointerClickHandler, IPointerEnterHandler, IPointerExitHandler
{
    public GameObject cardObjects;
    public Sprite cardSpriteBack;
    public Sprite cardSpriteItem;
    public Sprite cardSpriteItemLocked;
    public TMP_Text modifierText;

    private Image _cardImage;
    private CanvasGroup _canvasGroup;
    private RectTransform _rectTransform;

    /// <summary>
    /// Position captured in Awake; every tween and reset returns the card to it.
    /// </summary>
    private Vector3 _posOrig;
    /// <summary>
    /// False while GetNewCard or RotateCard is flipping the card.
    /// </summary>
    private bool _coroutineAllowed;
    private bool _cardLocked;
    private RerollButton _rerollButton;

    /// <summary>
    /// The current roll, kept so a click applies exactly what the card shows.
    /// </summary>
    private string _modIdentifier;
    private int _modValue;

    private UIBuy _uIBuy;

    private void Awake()
    {
        _cardImage = GetComponent<Image>();
        _canvasGroup = GetComponent<CanvasGroup>();
        _posOrig = transform.position;
        _rectTransform = (RectTransform)transform;
        // Child slot that previews the anvil item with this card's modifier added.
        _uIBuy = GetComponentInChildren<UIBuy>();
    }
    private void OnEnable()
    {
        _coroutineAllowed = true;
        // Re-enabling always clears the lock and rolls a fresh modifier.
        _cardLocked = false;
        StartCoroutine(GetNewCard(0f, false));
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        // A left click on a locked card unlocks it rather than buying it.
        if (eventData.button == PointerEventData.InputButton.Right || _cardLocked)
        {
            LockCard();
        }
        else
        {
            SoundManager.Instance.PlaySound("buy");

            // Rises to y 500 over 0.5 seconds, which matches the delay passed to GetNewCard, so
            // the card resets only once the tween ends.
            _rectTransform.DOAnchorPos(new Vector3(_posOrig.x, 500, _posOrig.z), 0.5f, false).SetEase(Ease.InOutQuint);
            _canvasGroup.DOFade(0, 0.5f);

            StartCoroutine(GetNewCard(0.5f, true));
        }
    }

    public void CannotClickCard()
    {
        // Shake of 0.25 seconds with strength 5 and vibrato 50, used when a reroll is refused.
        _rectTransform.DOShakePosition(0.25f, 5f, 50, 90f, false, true);
    }

    private void LockCard()
    {
        _cardLocked = !_cardLocked;

        if (_cardLocked)
        {
            // A locked card rests 12 units below its normal position and shows the locked sprite.
            _rectTransform.DOAnchorPos(new Vector3(_posOrig.x, _posOrig.y - 12f, _posOrig.z), 0.5f, false).SetEase(Ease.InOutQuint);
            _cardImage.sprite = cardSpriteItemLocked;
        }
        else
        {
            ResetPosition();
            _cardImage.sprite = cardSpriteItem;
        }
    }

    public void ResetPosition()
    {
        // A locked card keeps its lowered position and is not moved back.
        if (_cardLocked)
        {
            return;
        }

        _rectTransform.DOAnchorPos(_posOrig, 0.5f, false).SetEase(Ease.InBack);
        _cardImage.color = Color.white;
    }

    public void RerollCard()
    {
        if (_cardLocked)
        {
            return;
        }
        
        // A reroll requested during a flip is dropped, not queued.
        if (_coroutineAllowed)
        {
            StartCoroutine(RotateCard());
        }
    }

    public bool CanReroll()
    {
        return !_cardLocked;
    }

    private IEnumerator GetNewCard(float delay, bool buttonClicked)
    {
        _coroutineAllowed = false;
        yield return new WaitForSeconds(delay);
        _canvasGroup.alpha = 1;
        transform.position = _posOrig;
        transform.rotation = Quaternion.Euler(0, 180, 0);
        cardObjects.SetActive(false);
        _cardImage.sprite = cardSpriteBack;

        // On the click path no new roll is made; the stored modifier is applied to the anvil item
        // instead.
        if (buttonClicked)
        {
            ForgeManager.Instance.AddStatModifier(_modIdentifier, _modValue);
        }
        else
        {
            RollNewStatModifier();
        }

        // Turns from 180 to 360 degrees in steps of 10, which is 19 frames of about 0.01 seconds
        // each, and swaps to the face at 270 while the card is edge-on.
        for (float i = 180; i <= 360; i += 10)
        {
            transform.rotation = Quaternion.Euler(0, i, 0);
            if (i == 270)
            {
                cardObjects.SetActive(true);
                _cardImage.sprite = cardSpriteItem;
            }
            yield return new WaitForSeconds(0.01f);
        }

        _coroutineAllowed = true;
    }


    private IEnumerator RotateCard()
    {
        _coroutineAllowed = false;

        // A full turn of 37 steps: the back appears at 90, the new roll happens at 180 while the
        // back is showing, and the face returns at 270.
        for (float i = 0; i <= 360; i += 10)
        {
            transform.rotation = Quaternion.Euler(0, i, 0);
            if (i == 90)
            {
                cardObjects.SetActive(false);            
                _cardImage.sprite = cardSpriteBack;
            }
            if (i == 180)
            {
                RollNewStatModifier();
            }
            if (i == 270)
            {
                cardObjects.SetActive(true);
                _cardImage.sprite = cardSpriteItem;
            }
            yield return new WaitForSeconds(0.01f);
        }

        _coroutineAllowed = true;
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        if (!_coroutineAllowed)
        {
            return;
        }

        if (_cardLocked)
        {
            return;
        }

        // Hovering lifts an unlocked, idle card by 8 units.
        _rectTransform.DOAnchorPos(new Vector3(_posOrig.x, _posOrig.y + 8, _posOrig.z), 0.25f).SetEase(Ease.InOutQuint);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        if (!_coroutineAllowed)
        {
            return;
        }

        if (_cardLocked)
        {
            return;
        }

        // fullyExited is false when the pointer only moves onto a child element, so the card does
        // not drop while over its own text.
        if (!eventData.fullyExited)
        {
            return;
        }

        _rectTransform.DOAnchorPos(_posOrig, 0.25f).SetEase(Ease.InBack);
    }


    public void RollNewStatModifier()
    {
        (_modIdentifier, _modValue) = ItemHelpers.Instance.GetRandomStatModifier(ForgeManager.Instance.anvilItem.item);

        string modDisplayName = _modIdentifier;

        // Falls back to the raw identifier when the display table has no entry for it.
        if (ItemHelpers.statModifierOptionsToDisplay.ContainsKey(modDisplayName))
        {
            modDisplayName = ItemHelpers.statModifierOptionsToDisplay[modDisplayName];
        }

        // Crit stats show a percent sign, so a value of 5 for Crit Chance reads "+5% " followed by
        // the localized name.
        if (modDisplayName.Contains("Crit Chance") || modDisplayName.Contains("Crit Damage"))
        {
            modifierText.text = "+" + _modValue.ToString() + "% ";
        }
        else
        {
            modifierText.text = "+" + _modValue.ToString() + " ";
        }
        
        
        
        modifierText.text += LocalizationManager.Instance.GetLocalizedString("Classes and Stats", modDisplayName);
        
        Item modifiedItem = new Item(ForgeManager.Instance.anvilItem.item);

        // The preview item gets the same add-or-create merge as ForgeManager.AddStatModifier, so
        // its cost and tooltip show the result of picking this card.
        if (modifiedItem.statModifiers.ContainsKey(_modIdentifier))
        {
            modifiedItem.statModifiers[_modIdentifier] += _modValue;
        }
        else
        {
            modifiedItem.statModifiers.Add(_modIdentifier, _modValue);
        }


        _uIBuy.UpdateItem(modifiedItem);
    }
}
