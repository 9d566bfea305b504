/*
 * Handles the inventory screen's buttons: leaving the screen, starting a chosen battle, and
 * opening the skill tree, menu, forge and storage scenes, mostly by build index. Awake finds the
 * headline text and the selected dwarf. Start then sets the headline to the localized "prepare for
 * battle" or "inventory" string, depending on MainManager.battleChosen.
 */
using UnityEngine;
using TMPro;
using System.Collections;
using UnityEngine.SceneManagement;

public class ButtonsInventory : MonoBehaviour
{
    public GameObject extraPanel;
    private TMP_Text _headlineText;
    private UIDwarf _selectedDwarf;


    public void UnloadScene()
    {
        // If build index 3 is loaded, only the inventory scene at index 2 is unloaded. Otherwise
        // the map is loaded in single mode, which replaces every open scene.
        if (SceneManager.GetSceneByBuildIndex(3).isLoaded)
        {
            SceneManager.UnloadSceneAsync(2); // Unload the inventory scene
        }
        else
        {
            Debug.Log("Scene 3 was not loaded!");
            SceneManager.LoadScene((int)MainManager.Scenes.MAP);
        }
    }

    public void ButtonBack()
    {
        // When LoadLastScene returns false, the inventory scene at index 2 is unloaded instead.
        if (!SceneControlManager.Instance.LoadLastScene())
        {
            SceneManager.UnloadSceneAsync(2);
        }
    }

    public void ButtonToWar()
    {
        if (MainManager.Instance.battleChosen)
        {
            // Clearing the flag first means a second press fails the check above and cannot start
            // the battle again.
            MainManager.Instance.battleChosen = false;

            // The check is on the battle type, so an Orc battle skips the retreat charge increase.
            if (MainManager.Instance.battleType != MainManager.BattleType.Orc)
            {
                // Battles of any type other than Orc add 5 retreat charges.
                MainManager.Instance.IncreaseRetreatCharges(5);
            }

            SaveDataManager.Instance.DeserterCounter(1);

            StartCoroutine(LoadBattleAsync());
        }
    }

    /// <summary>
    /// Only waits for the battle scene at build index 1 to finish loading; nothing runs after it
    /// completes.
    /// </summary>
    private IEnumerator LoadBattleAsync()
    {
        // Start loading the battle scene asynchronously
        AsyncOperation asyncLoad = SceneManager.LoadSceneAsync(1);

        // Wait until the battle scene has finished loading
        while (!asyncLoad.isDone)
        {
            yield return null;
        }
    }

    public void LoadSkillScene()
    {
        extraPanel.SetActive(false);
        // Loaded additively, so the inventory scene stays open underneath; the extra panel is
        // hidden first.
        SceneManager.LoadScene((int)MainManager.Scenes.SKILLTREE, LoadSceneMode.Additive);
    }

    public void LoadMenuScene()
    {
        extraPanel.SetActive(false);
        // Same pattern as the skill tree, using build index 6.
        SceneManager.LoadScene(6, LoadSceneMode.Additive);
    }

    public void LoadForgeScene()
    {
        SceneControlManager.Instance.UnloadAndLoadScene(2, 10);
    }

    public void LoadStorageScene()
    {
        SceneControlManager.Instance.UnloadAndLoadScene(2, 8);
    }

    private void Awake()
    {
        _headlineText = GameObject.Find("Headline (TMP)").GetComponent<TMP_Text>();
        _selectedDwarf = GameObject.Find("SelectedDwarf").GetComponentInChildren<UIDwarf>();
    }

    private void Start()
    {
        if (MainManager.Instance.battleChosen)
        {
            _headlineText.text = LocalizationManager.Instance.GetLocalizedString("Battle Preparation", "prepare for battle");
        }
        else
        {
            _headlineText.text = LocalizationManager.Instance.GetLocalizedString("Battle Preparation", "inventory");
        }
    }
}
