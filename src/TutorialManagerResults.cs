/*
 * Runs the results-screen step of the tutorial. The object disables itself unless the tutorial is
 * on and the level is 1. Start moves the counter to step 19 and shows the panel. Once the counter
 * reaches 20, Update hides the panel and turns the tutorial off.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class TutorialManagerResults : MonoBehaviour
{
    public GameObject infoPanelResults;

    private void Awake()
    {
        if (!MainManager.Instance.showTutorial || MainManager.Instance.level != 1)
            gameObject.SetActive(false);
    }

    private void Start()
    {
        // A counter already past 19 is left alone, and the panel is not opened.
        if (MainManager.Instance.tutorialNumber <= 19)
        {
            MainManager.Instance.tutorialNumber = 19;
            infoPanelResults.SetActive(true);
        }
    }

    private void Update()
    {
        if (MainManager.Instance.tutorialNumber == 20)
        {
            MainManager.Instance.tutorialNumber++;
            infoPanelResults.SetActive(false);
            MainManager.Instance.showTutorial = false;
            MainManager.Instance.tutorialNumber = 0;
        }
    }
}
