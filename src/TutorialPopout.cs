/*
 * Shows a popout for a save slot and, on either choice, records whether the tutorial should run
 * before loading the map scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class TutorialPopout : MonoBehaviour
{
    private int _slotID;

    public void Show(int slotID)
    {
        _slotID = slotID;
        gameObject.SetActive(true);
    }

    public void ConfirmTutorial()
    {
        MainManager.Instance.showTutorial = true;
        SceneManager.LoadScene((int)MainManager.Scenes.MAP);
    }

    public void DeclineTutorial()
    {
        MainManager.Instance.showTutorial = false;
        SceneManager.LoadScene((int)MainManager.Scenes.MAP);
    }
}
