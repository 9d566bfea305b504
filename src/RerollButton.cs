/*
 * Rerolls the three option cards of the event phase, charging gold and calling each card's
 * EventButton. A reroll from the key or the button first checks whether any card offers an
 * artifact item or a dwarf holding a "Passive" item. If one does and the event prompt setting is
 * "on", a confirmation popout opens instead of rerolling. The price is cached by UpdateRerollCosts
 * and charged by ReduceGoldAndReroll.
 */
using UnityEngine;
using TMPro;
using UnityEngine.SceneManagement;


public class RerollButton : MonoBehaviour
{
    public GameObject optionButton1;
    public GameObject optionButton2;
    public GameObject optionButton3;
    public GameObject rerollPopout;
    public TMP_Text costText;



    /// <summary>
    /// The cached price stays 0 until UpdateRerollCosts runs in Start.
    /// </summary>
    private int _rerollCost;
    

    void Awake()
    {
        _rerollCost = 0;
    }

    void Start()
    {
        UpdateRerollCosts();
    }

    void Update()
    {
        if (Input.GetKeyDown(SaveDataManager.Instance.playerSettings.keybindings["RerollKey"]))
        {
            // The key is ignored while the scene at build index 6 or 2 is loaded.
            if (SceneManager.GetSceneByBuildIndex(6).isLoaded ||  SceneManager.GetSceneByBuildIndex(2).isLoaded)
            {
                return;
            }

            Reroll();
        }
    }

    public void Reroll()
    {
        if (SaveDataManager.Instance.playerSettings.eventPrompt == "on" && CheckRareEvent())
        {
            rerollPopout.SetActive(true);
        }
        else
        {
            ReduceGoldAndReroll();
        }
    }

    private bool CheckRareEvent()
    {
        if (CheckButtonForRareEvent(optionButton1) || CheckButtonForRareEvent(optionButton2) || CheckButtonForRareEvent(optionButton3))
        {
            return true;
        }

        return false;
    }

    private bool CheckButtonForRareEvent(GameObject optionButton)
    {
        ButtonCreator buttonCreator = optionButton.GetComponent<ButtonCreator>();
        if (buttonCreator.uIBuy.isActiveAndEnabled && buttonCreator.uIBuy.item.type == "Artifact")
        {
            return true;
        }
        
        if (buttonCreator.uIRecruit.isActiveAndEnabled && buttonCreator.uIRecruit.dwarf.items.ContainsKey("Passive"))
        {
            return true;
        }

        return false;
    }

    public void ReduceGoldAndReroll()
    {
        
        // Gold is charged only if at least one card can reroll. If none can, or ReduceGold fails,
        // all three cards get CannotClickCard instead.
        if (optionButton1.GetComponent<EventButton>().CanReroll() || optionButton2.GetComponent<EventButton>().CanReroll() || optionButton3.GetComponent<EventButton>().CanReroll())
        {
            if (MainManager.Instance.ReduceGold(_rerollCost))
            {
                SoundManager.Instance.PlaySound("reroll", false);

                // Once gold is paid, RerollCard runs on all three cards, not only on those whose
                // CanReroll returned true.
                optionButton1.GetComponent<EventButton>().RerollCard();
                optionButton2.GetComponent<EventButton>().RerollCard();
                optionButton3.GetComponent<EventButton>().RerollCard();

                optionButton1.GetComponent<ButtonCreator>().CheckHover();
                optionButton2.GetComponent<ButtonCreator>().CheckHover();
                optionButton3.GetComponent<ButtonCreator>().CheckHover();
                return;
            }
        }
        
        optionButton1.GetComponent<EventButton>().CannotClickCard();
        optionButton2.GetComponent<EventButton>().CannotClickCard();
        optionButton3.GetComponent<EventButton>().CannotClickCard();
        
    }

    /// <summary>
    /// Clears the special event on every card, then rerolls each card except the numbered one (1 to
    /// 3). That card gets CheckCardUnlocked instead, and any other number rerolls all three.
    /// </summary>
    public void RerollAfterArtifactEvent(int buttonNumber)
    {
        optionButton1.GetComponent<ButtonCreator>().specialEvent = ButtonCreator.SpecialEvent.None;
        optionButton2.GetComponent<ButtonCreator>().specialEvent = ButtonCreator.SpecialEvent.None;
        optionButton3.GetComponent<ButtonCreator>().specialEvent = ButtonCreator.SpecialEvent.None;

        if (buttonNumber != 1) optionButton1.GetComponent<EventButton>().RerollCard();
        else optionButton1.GetComponent<EventButton>().CheckCardUnlocked();

        if (buttonNumber != 2) optionButton2.GetComponent<EventButton>().RerollCard();
        else optionButton2.GetComponent<EventButton>().CheckCardUnlocked();


        if (buttonNumber != 3) optionButton3.GetComponent<EventButton>().RerollCard();
        else optionButton3.GetComponent<EventButton>().CheckCardUnlocked();
    }

    /// <summary>
    /// A number outside 1 to 3 resets all three cards.
    /// </summary>
    public void ResetAllOtherPositions(int buttonNumber)
    {
        if (buttonNumber != 1)
            optionButton1.GetComponent<EventButton>().ResetPosition();

        if (buttonNumber != 2)
            optionButton2.GetComponent<EventButton>().ResetPosition();

        if (buttonNumber != 3)
            optionButton3.GetComponent<EventButton>().ResetPosition();
    }

    public void UpdateRerollCosts()
    {
        _rerollCost = MainManager.Instance.GetCurrentRerollCosts();
        // Only the first card is checked for an artifact event, and that check wins over the free
        // case. With a base price of 50, an artifact event makes it 500, and three nonzero event
        // numbers make it 0.
        if (optionButton1.GetComponent<ButtonCreator>().isEvent(ButtonCreator.SpecialEvent.Artifact))
        {
            _rerollCost *= 10;
        }
        else if (optionButton1.GetComponent<ButtonCreator>().eventNumber != 0 && optionButton2.GetComponent<ButtonCreator>().eventNumber != 0 &&
            optionButton3.GetComponent<ButtonCreator>().eventNumber != 0)
        {
            _rerollCost = 0;
        }


        costText.text = LocalizationManager.Instance.GetLocalizedString("Battle Preparation", "reroll cost") + ": <color=yellow>" + _rerollCost.ToString() + "</color>";
    }
}
