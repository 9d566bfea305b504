/*
 * Handles the pause menu: closing the options scene by key or button, going back to scene 0,
 * retiring the current clan, quitting, and opening the store page.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using TMPro;
using UnityEngine.UI;
using Steamworks;

public class PauseMenu : MonoBehaviour
{
    void Update()
    {
        // The pause key comes from the player's saved keybindings, not a fixed key.
        if (Input.GetKeyDown(SaveDataManager.Instance.playerSettings.keybindings["PauseKey"]))
        {
            // The key is ignored while the player is typing, so typing it into a text field does
            // not close the menu.
            if (SceneManager.GetSceneByBuildIndex(6).isLoaded && !MainManager.Instance.userIsTyping)
            {
                SceneManager.UnloadSceneAsync(6);
            }
        }
    }

    public void ResumeButton()
    {
        SceneManager.UnloadSceneAsync(6);
    }
    public void ReturnToMainButton()
    {
        // A non-additive load replaces every loaded scene with scene 0.
        SceneManager.LoadScene(0);
    }

    public void RetireClan()
    {
        // Highscores are saved before the slot is reset, so the run still counts after its save
        // data is cleared.
        SaveDataManager.Instance.SaveHighscores(false);
        SaveDataManager.Instance.Reset(MainManager.Instance.saveSlotID);
        SceneManager.LoadScene(0);
    }

   public void QuitGame()
    {
        Application.Quit();
    }

    public void OpenSteamURL()
    {
        if (SteamManager.Initialized)
        {
            SteamFriends.ActivateGameOverlayToWebPage(
            "https://store.steampowered.com/app/STEAM_APP_ID?utm_source=demo&utm_medium=overlay",
            EActivateGameOverlayToWebPageMode.k_EActivateGameOverlayToWebPageMode_Default);
        }
        else
        {
            Application.OpenURL("https://store.steampowered.com/app/STEAM_APP_ID?utm_source=demo&utm_medium=menu");
        }
        
    }
}
