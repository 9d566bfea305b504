/*
 * Drives one shop card on screen: it turns pointer clicks and hovers into calls on the
 * ButtonCreator on the same object, and animates the card with DOTween tweens and flip coroutines.
 * Left clicks buy, recruit or select a battle; right clicks lock or unlock the offer, and a lock
 * is stored in MainManager's per-slot lists so RollEvent keeps showing it. _coroutineAllowed is
 * cleared while a flip runs and blocks clicks, hovers and rerolls until it ends, while
 * _battleSelected and _cardLocked keep a lowered card out of hovers and rerolls.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using TMPro;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;

public class EventButton : MonoBehaviour, IPointerClickHandler, IPointerEnterHandler, IPointerExitHandler
{
    public GameObject cardObjects;

    public Sprite cardSpriteBack;
    public Sprite cardSpriteItem;
    public Sprite cardSpriteBattle;
    public Sprite cardSpriteRecruit;
    public Sprite cardSpriteItemLocked;
    public Sprite cardSpriteBattleSelected;

    private ButtonCreator _buttonCreator;
    private Image _cardImage;
    private CanvasGroup _canvasGroup;
    private Vector3 _posOrig;
    private bool _coroutineAllowed;
    private bool _battleSelected;
    private bool _cardLocked;
    private RerollButton _rerollButton;
    private RectTransform _rectTransform;
    private int _buttonNumber;

    void Awake()
    {
        _buttonCreator = GetComponent<ButtonCreator>();
        _cardImage = GetComponent<Image>();
        _canvasGroup = GetComponent<CanvasGroup>();
        _posOrig = transform.position;
        _rectTransform = (RectTransform)transform;
        _buttonNumber = _buttonCreator.buttonNumber;
    }

    /// <summary>
    /// Start runs after every Awake, so the ButtonCreator has already found its reroll button; a
    /// slot holding a locked offer is shown locked at once instead of being dealt with a flip.
    /// </summary>
    void Start()
    {
        _rerollButton = _buttonCreator.rerollButton;
        _coroutineAllowed = true;
        _battleSelected = false;
        _cardLocked = false;

        if (!CheckCardUnlocked()) {
            return;
        }

        StartCoroutine(GetNewCard(0f, false));
    }

    /// <summary>
    /// Returns false for a slot holding a locked item or recruit, after rolling the event so the
    /// card shows the locked offer and then locking the card. _cardLocked is cleared first because
    /// LockCard toggles it. Artifact events ignore locks.
    /// </summary>
    public bool CheckCardUnlocked()
    {
        if (_buttonCreator.specialEvent != ButtonCreator.SpecialEvent.Artifact)
        {
            if (MainManager.Instance.lockedItems[_buttonNumber] != null)
            {
                _buttonCreator.RollEvent();
                _cardLocked = false;
                LockCard();
                return false;
            }

            if (MainManager.Instance.lockedRecruits[_buttonNumber] != null)
            {
                _buttonCreator.RollEvent();
                _cardLocked = false;
                LockCard();
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// On a battle card, a left click selects the card if needed and opens build index 2, and a
    /// right click toggles the selection. On other cards, a right click or any click on a locked
    /// card toggles the lock (artifact cards cannot be locked); a left click buys or recruits if
    /// CanClick allows it, and otherwise the card shakes.
    /// </summary>
    public void OnPointerClick(PointerEventData eventData)
    {
        if (_buttonCreator.eventNumber == 0)
        {
            if (eventData.button == PointerEventData.InputButton.Left)
            {
                if (!_battleSelected)
                {
                    BattleCardClicked();
                }
                SceneManager.LoadSceneAsync(2, LoadSceneMode.Additive);
            }
            else
            {
                BattleCardClicked();
            }
        }
        else
        {
            if (eventData.button == PointerEventData.InputButton.Right || _cardLocked)
            {

                if (_buttonCreator.eventNumber != 3)
                {
                    LockCard();
                }
            }
            else
            {
                if (!_buttonCreator.CanClick())
                {
                    CannotClickCard();
                }
                else
                {
                    BuyOrRecruitCardClicked();
                }
            }
        }
    }

    public void CannotClickCard() {
        // shake card a bit
        _rectTransform.DOShakePosition(0.25f, 5f, 50, 90, false, true);
    }

    /// <summary>
    /// The flag flips first so that ResetPosition, which ignores locked cards, moves the card back
    /// on unlock. Locking lowers the card by 12 and stores the shown item or dwarf in this slot;
    /// unlocking clears both entries.
    /// </summary>
    private void LockCard()
    {
        _cardLocked = !_cardLocked;

        if (_cardLocked)
        {
            _rectTransform.DOAnchorPos((Vector3)new Vector2(_posOrig.x, _posOrig.y - 12f), 0.5f).SetEase(Ease.InOutQuint);
            _cardImage.sprite = cardSpriteItemLocked;

            if (_buttonCreator.eventNumber == 1)
            {
                MainManager.Instance.lockedItems[_buttonNumber] = _buttonCreator.uIBuy.item;
            }

            if (_buttonCreator.eventNumber == 2)
            {
                MainManager.Instance.lockedRecruits[_buttonNumber] = _buttonCreator.uIRecruit.dwarf;
            }
        }
        else
        {
            ResetPosition();
            MainManager.Instance.lockedItems[_buttonNumber] = null;
            MainManager.Instance.lockedRecruits[_buttonNumber] = null;
            _cardImage.sprite = _buttonCreator.eventNumber == 2 ? cardSpriteRecruit : cardSpriteItem;
        }
    }

    private void BuyOrRecruitCardClicked()
    {
        // A click while the card flies out or flips in is ignored, so each card is dealt once.
        if (!_coroutineAllowed) return;
        // The card flies up and fades over 0.5 seconds, and GetNewCard then makes the deal while
        // the card is hidden; if the deal fails, no new roll happens and the same offer flips back
        // in.
        SoundManager.Instance.PlaySound("buy");
        _rectTransform.DOAnchorPos(new Vector3(_posOrig.x, 500f, _posOrig.z), 0.5f).SetEase(Ease.InOutQuint);
        _canvasGroup.DOFade(0f, 0.5f);
        StartCoroutine(GetNewCard(0.5f, true));
    }

    /// <summary>
    /// Selecting lowers the card, has the reroll button reset the other slots, and lets ButtonClick
    /// build the enemy list. Deselecting goes through ResetPosition, which clears _battleSelected,
    /// and withdraws battleChosen.
    /// </summary>
    private void BattleCardClicked()
    {
        if (_battleSelected)
        {
            ResetPosition();
            MainManager.Instance.battleChosen = false;
        }
        else
        {
            SoundManager.Instance.PlaySound("drum");
            _rectTransform.DOAnchorPos((Vector3)new Vector2(_posOrig.x, _posOrig.y - 12f), 0.5f).SetEase(Ease.InOutQuint);
            _cardImage.sprite = cardSpriteBattleSelected;
            _battleSelected = true;
            _rerollButton.ResetAllOtherPositions(_buttonCreator.buttonNumber);
            _buttonCreator.ButtonClick();
        }
    }

    /// <summary>
    /// Locked cards stay lowered; a battle card also gets its plain sprite back and loses its
    /// selected state.
    /// </summary>
    public void ResetPosition()
    {
        if (_cardLocked) {
            return;
        }

        _rectTransform.DOAnchorPos(_posOrig, 0.5f).SetEase(Ease.InBack);
        _cardImage.color = Color.white;

        if (_buttonCreator.eventNumber == 0)
        {
            _cardImage.sprite = cardSpriteBattle;
            _battleSelected = false;
        }
    }

    private IEnumerator PressButtonWithDelay(float delay)
    {
        yield return new WaitForSeconds(delay);
        _buttonCreator.ButtonClick();
    }

    /// <summary>
    /// Selected, locked or animating cards are skipped; CheckCardUnlocked may lock the card instead
    /// of flipping it.
    /// </summary>
    public void RerollCard()
    {
        if (_battleSelected) {
            return;
        }

        if (_cardLocked) {
            return;
        }

        if (_coroutineAllowed && CheckCardUnlocked())
        {
            StartCoroutine(RotateCard());
        }
    }

    public bool CanReroll()
    {
        return !_cardLocked && !_battleSelected;
    }

    /// <summary>
    /// Deals a card face down: after the delay the card is reset, turned to its back at 180
    /// degrees, and the deal or roll happens while it is hidden. The loop then turns it to 360 in
    /// steps of 10. The values are whole numbers, so the test for 270 (edge-on) matches exactly,
    /// and the face appears there. Each step waits at least one frame.
    /// </summary>
    private IEnumerator GetNewCard(float delay, bool buttonClicked)
    {
        _coroutineAllowed = false;
        yield return new WaitForSeconds(delay);
        _canvasGroup.alpha = 1f;
        transform.position = _posOrig;
        transform.rotation = Quaternion.Euler(0, 180, 0);

        cardObjects.SetActive(false);
        _cardImage.sprite = cardSpriteBack;

        if (buttonClicked)
        {
            _buttonCreator.ButtonClick();
        }
        else
        {
            _buttonCreator.RollEvent();
        }

        for (float i = 180; i <= 360; i += 10)
        {
            transform.rotation = Quaternion.Euler(0, i, 0);

            if (i == 270)
            {
                cardObjects.SetActive(true);

                // A locked card keeps the locked sprite that LockCard set.
                if (!_cardLocked)
                {
                    if (_buttonCreator.eventNumber == 0)
                    {
                        _cardImage.sprite = cardSpriteBattle;
                    }
                    else if (_buttonCreator.eventNumber == 2)
                    {
                        _cardImage.sprite = cardSpriteRecruit;
                    }
                    else
                    {
                        _cardImage.sprite = cardSpriteItem;
                    }
                }
            }
            yield return new WaitForSeconds(0.01f);
        }
        _coroutineAllowed = true;
    }

    /// <summary>
    /// A full turn in 37 steps: the face is hidden at 90 when the card is edge-on, the new event is
    /// rolled at 180 while the back shows, and the new face appears at 270.
    /// </summary>
    private IEnumerator RotateCard()
    {
        _coroutineAllowed = false;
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
                _buttonCreator.RollEvent();
            }

            if (i == 270)
            {
                cardObjects.SetActive(true);

                if (_buttonCreator.eventNumber == 0)
                {
                    _cardImage.sprite = cardSpriteBattle;
                }
                else if (_buttonCreator.eventNumber == 2)
                {
                    _cardImage.sprite = cardSpriteRecruit;
                }
                else
                {
                    _cardImage.sprite = cardSpriteItem;
                }
            }
            yield return new WaitForSeconds(0.01f);
        }
        _coroutineAllowed = true;
    }

    /// <summary>
    /// Hover lifts the card by 8 only when it is idle, unselected and unlocked, so it does not
    /// disturb a flip or a lowered card.
    /// </summary>
    public void OnPointerEnter(PointerEventData eventData)
    {
        if (!_coroutineAllowed) {
            return;
        }

        if (_battleSelected) {
            return;
        }

        if (_cardLocked) {
            return;
        }

        _rectTransform.DOAnchorPos(new Vector3(_posOrig.x, _posOrig.y + 8f, _posOrig.z), 0.25f).SetEase(Ease.InOutQuint);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        if (!_coroutineAllowed) {
            return;
        }

        if (_battleSelected) {
            return;
        }

        if (_cardLocked) {
            return;
        }

        // fullyExited is false when the pointer only moves onto a child of the card, so the card
        // stays raised until the pointer really leaves.
        if (!eventData.fullyExited) {
            return;
        }

        _rectTransform.DOAnchorPos(_posOrig, 0.25f).SetEase(Ease.InBack);
    }
}
