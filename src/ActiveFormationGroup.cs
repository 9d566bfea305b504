/*
 * Keeps one selection among the subscribed formation buttons and paints them. The selected button
 * gets the active sprite and a white symbol, a hovered unselected button gets the hover sprite,
 * and every other button gets the idle sprite and a black symbol. Selecting also writes the
 * button's formation into MainManager.
 */
using UnityEngine;
using System.Collections.Generic;

public class ActiveFormationGroup : MonoBehaviour
{
    public List<ActiveFormationButton> formationButtons;
    public Sprite buttonIdle;
    public Sprite buttonHover;
    public Sprite buttonActive;

    public ActiveFormationButton selectedButton;

    private void Start()
    {
        ResetButtons();
    }

    public void Subscribe(ActiveFormationButton button)
    {
        if (formationButtons == null)
        {
            formationButtons = new List<ActiveFormationButton>();
        }
        formationButtons.Add(button);
    }

    public void OnButtonEnter(ActiveFormationButton button)
    {
        ResetButtons();
        // Hovering the selected button leaves its active sprite in place.
        if (selectedButton == null || button != selectedButton)
        {
            button.background.sprite = buttonHover;
        }
    }

    public void OnButtonExit(ActiveFormationButton button)
    {
        ResetButtons();
    }

    public void OnButtonSelected(ActiveFormationButton button)
    {
        selectedButton = button;
        // The reset runs after selectedButton is replaced, so the previously selected button is no
        // longer skipped and returns to idle.
        ResetButtons();
        button.background.sprite = buttonActive;
        button.symbol.color = Color.white;
        MainManager.Instance.activeFormation = button.activeFormation;
    }

    public void ResetButtons()
    {
        foreach (ActiveFormationButton button in formationButtons)
        {
            // The selected button is skipped so it keeps its active look. With no selection, every
            // button goes idle.
            if (selectedButton == null || selectedButton != button)
            {
                button.background.sprite = buttonIdle;
                button.symbol.color = Color.black;
            }
        }
    }
}
