/*
 * Loads build index 2 additively, quits the application, and opens build index 6 when the pause
 * key is pressed.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class CheckButton : MonoBehaviour
{
    public void CheckDwarves()
    {
        SceneManager.LoadScene(2, LoadSceneMode.Additive);
    }

    public void Exit()
    {
        Application.Quit();
    }

    void Awake()
    {
    }
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(SaveDataManager.Instance.playerSettings.keybindings["PauseKey"]))
        {
            // Checking isLoaded first keeps repeated presses from stacking copies of that scene.
            if (!SceneManager.GetSceneByBuildIndex(6).isLoaded)
            {
                SceneManager.LoadScene(6, LoadSceneMode.Additive);
            }
        }
    }
}
