/*
 * Steps through the first-level tutorial of the event scene, showing one info panel at a time and
 * unhiding buttons as the shared tutorialNumber advances. Start increments the counter and hides
 * the shop info, reroll, dwarf and base buttons. Update reacts to the values 2, 11, 13 and 15 by
 * swapping panels, then bumps the counter itself so each step runs once. Other code must advance
 * the counter between those values.
 */
using UnityEngine;
using TMPro;



public class TutorialManagerEventScene : MonoBehaviour
{
    public GameObject shopInfoButton;
    public GameObject rerollButton;
    public GameObject baseButton;
    public GameObject dwarfButton;

    public GameObject infoPanelDwarves;
    public GameObject infoPanelEventPhase;
    public GameObject infoPanelRecruit;
    public GameObject infoPanelReroll;
    public GameObject infoPanelBattle;

    private void Awake()
    {
        // The object is disabled unless the tutorial is on and the level is exactly 1, and a
        // disabled object gets no Start or Update calls.
        if (!MainManager.Instance.showTutorial || MainManager.Instance.level != 1) this.gameObject.SetActive(false);
    }

    void Start()
    {
        MainManager.Instance.tutorialNumber++;
        
        shopInfoButton.SetActive(false);
        rerollButton.SetActive(false);
        dwarfButton.SetActive(false);
        baseButton.SetActive(false);

        infoPanelEventPhase.SetActive(true);
    }

    // Update is called once per frame
    void Update()
    {
        if (MainManager.Instance.tutorialNumber == 2)
        {
            infoPanelEventPhase.SetActive(false);
            infoPanelDwarves.SetActive(true);
            dwarfButton.SetActive(true);
            MainManager.Instance.tutorialNumber += 1;
        }

        if (MainManager.Instance.tutorialNumber == 11)
        {
            infoPanelDwarves.SetActive(false);
            infoPanelRecruit.SetActive(true);
            dwarfButton.SetActive(false);
            MainManager.Instance.tutorialNumber += 1;
        }

        if (MainManager.Instance.tutorialNumber == 13)
        {
            infoPanelRecruit.SetActive(false);
            infoPanelReroll.SetActive(true);
            rerollButton.SetActive(true);
            MainManager.Instance.tutorialNumber += 1;
        }


        if (MainManager.Instance.tutorialNumber == 15)
        {
            infoPanelReroll.SetActive(false);
            infoPanelBattle.SetActive(true);
            MainManager.Instance.tutorialNumber += 1;
        }

        // The battle panel only hides once the counter passes 16, so at exactly 16 it stays
        // visible.
        if (MainManager.Instance.tutorialNumber > 16)
        {
            infoPanelBattle.SetActive(false);
        }
    }
}
