/*
 * Reroll button for the three modifier cards: it charges the hammer cost and rerolls every
 * unlocked card, or shakes all three cards when every card is locked or the gold can't be paid.
 */
using UnityEngine;

public class ReforgeButton : MonoBehaviour
{
    public ModifierCard modCard1;
    public ModifierCard modCard2;
    public ModifierCard modCard3;

    void Start()
    {
        
    }

    void Update()
    {
        
    }

    public void ButtonClicked()
    {
        if (modCard1.CanReroll() || modCard2.CanReroll() || modCard3.CanReroll())
        {
            // Gold is charged once per press, however many cards are unlocked.
            if (MainManager.Instance.ReduceGold(ForgeManager.Instance.hammerCost))
            {
                modCard1.RerollCard();
                modCard2.RerollCard();
                modCard3.RerollCard();
                ForgeManager.Instance.UpdateGoldText();
                return;
            }
        }

        modCard1.CannotClickCard();
        modCard2.CannotClickCard();
        modCard3.CannotClickCard();
    }
}
