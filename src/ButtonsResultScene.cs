using UnityEngine;
using UnityEngine.SceneManagement;

public class ButtonsResultScene : MonoBehaviour
{
    public void OkButton()
    {
        // Leaving is blocked while the tutorial is shown.
        if (MainManager.Instance.showTutorial)
        {
            return;
        }

        SoundManager.Instance.PlayMenuTheme();

        // A cleared battle goes to base with one more retreat charge and the loot added to the
        // inventory; otherwise the run is reset and the main menu opens.
        if (MainManager.Instance.BattleClear())
        {
            MainManager.Instance.IncreaseRetreatCharges(1);

            MainManager.Instance.AddLootToInventory();
            SceneManager.LoadScene((int)MainManager.Scenes.MAP); //gotobaseScene
        }
        else
        {
            MainManager.Instance.Reset();
            SceneManager.LoadScene(0); //gotoMainMenu
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(SaveDataManager.Instance.playerSettings.keybindings["PauseKey"]))
        {
            if (MainManager.Instance.tutorialNumber == 19) // Modify tutorial step to skip Battle Results tutorial while visiting Guide
            {
                MainManager.Instance.tutorialNumber++;
            }

            // Scene 6 is loaded additively over the results, and only once, so repeated key
            // presses do not stack copies.
            if (!SceneManager.GetSceneByBuildIndex(6).isLoaded)
            {
                SceneManager.LoadScene(6, LoadSceneMode.Additive);
            }
        }
    }
}
