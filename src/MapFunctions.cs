/*
 * Drives the navigation bar of the hall scenes. On Start it builds a table of unlocked halls:
 * skills starts open, and formation, storage and forge start locked unless the global save lists
 * them. It then colours the current scene's button green and greys out locked halls. Each button
 * handler refuses to reload the scene it is already in or to open a locked hall; otherwise it asks
 * the scene controller to unload the current scene and load the target. The panel fades in each
 * time it is enabled.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using TMPro;

[RequireComponent(typeof(ObjectFadeInOutAnimations))]
public class MapFunctions : MonoBehaviour
{
    public TMP_Text entranceButtonText;
    public TMP_Text inventoryButtonText;
    public TMP_Text skillsButtonText;
    public TMP_Text storageButtonText;
    public TMP_Text forgeButtonText;
    public TMP_Text formationButtonText;
    public TMP_Text menuButtonText;
    /// <summary>
    /// Holds the four default halls, plus any extra names that the save lists.
    /// </summary>
    public Dictionary<string, bool> unlockedHalls = new Dictionary<string, bool>();
    /// <summary>
    /// Stays -1 until Start reads the build index of this object's own scene.
    /// </summary>
    private int _currentBuildIndex = -1;

    void Start()
    {
        // Uses this object's own scene rather than the active one, because other scenes such as
        // the menu are loaded additively.
        _currentBuildIndex = gameObject.scene.buildIndex;

        unlockedHalls.Add("skills", true);
        unlockedHalls.Add("formation", false);
        unlockedHalls.Add("storage", false);
        unlockedHalls.Add("forge", false);

        foreach (string hall in SaveDataManager.Instance.globalData.unlockedHalls)
        {
            // Assigning through the indexer both overrides the defaults and adds halls that have
            // no default, such as "raid".
            unlockedHalls[hall] = true;
        }

        Color highlightedTextColor = Color.green;

        // The build indices match the handlers below: 2 inventory, 8 storage, 10 forge, 11
        // formation; skills uses 5 here.
        switch(_currentBuildIndex)
        {
            case 2:
                inventoryButtonText.color = highlightedTextColor;
                break;

            case 5:
                skillsButtonText.color = highlightedTextColor;
                break;

            case 8:
                storageButtonText.color = highlightedTextColor;
                break;

            case 10:
                forgeButtonText.color = highlightedTextColor;
                break;

            case 11:
                formationButtonText.color = highlightedTextColor;
                break;

            default:
                break;
        }

        // These checks run after the green highlight, so a locked hall's button stays grey even
        // when it is the current scene.
        if (!unlockedHalls["skills"])
        {
            skillsButtonText.color = Color.gray;
        }

        if (!unlockedHalls["formation"])
        {
            formationButtonText.color = Color.gray;
        }
        
        if (!unlockedHalls["storage"])
        {
            storageButtonText.color = Color.gray;
        }
        
        if (!unlockedHalls["forge"])
        {
            forgeButtonText.color = Color.gray;
        }
    }

    public void ButtonEntrance()
    {
        // Only this hall scene is unloaded; IDs are reset first so the entrance starts fresh.
        SceneControlManager.Instance.ResetIDs();
        SceneManager.UnloadSceneAsync(_currentBuildIndex);
    }

    public void ButtonMenu()
    {
        // Loads scene 6 additively on top of the hall, so nothing is unloaded.
        SceneManager.LoadScene(6, LoadSceneMode.Additive);
    }

    public void ButtonSkills()
    {
        // Skills is the one hall compared through the MainManager.Scenes enum instead of a literal
        // index.
        if (_currentBuildIndex == (int)MainManager.Scenes.SKILLTREE || !unlockedHalls["skills"])
        {
            return;
        }

        SceneControlManager.Instance.UnloadAndLoadScene(_currentBuildIndex, (int)MainManager.Scenes.SKILLTREE);
    }

    public void ButtonFormation()
    {
        if (_currentBuildIndex == 11 || !unlockedHalls["formation"])
        {
            return;
        }

        SceneControlManager.Instance.UnloadAndLoadScene(_currentBuildIndex, 11);
    }

        /// <summary>
        /// Inventory has no unlock entry and is always reachable from another hall.
        /// </summary>
        public void ButtonInventory()
    {
        if (_currentBuildIndex == 2)
        {
            return;
        }

        SceneControlManager.Instance.UnloadAndLoadScene(_currentBuildIndex, 2);
    }

    public void ButtonForge()
    {
        if (_currentBuildIndex == 10 || !unlockedHalls["forge"])
        {
            return;
        }

        SceneControlManager.Instance.UnloadAndLoadScene(_currentBuildIndex, 10);
    }

    public void ButtonStorage()
    {
        if (_currentBuildIndex == 8 || !unlockedHalls["storage"])
        {
            return;
        }

        SceneControlManager.Instance.UnloadAndLoadScene(_currentBuildIndex, 8);
    }

    public void ButtonRaid()
    {
        // The raid hall has no default entry; it exists once a save unlocks it.
        if (!unlockedHalls.ContainsKey("raid"))
        {
            return;
        }

        // The raid screen goes back straight to the map, so no history is kept.
        SceneControlManager.Instance.UnloadAndLoadScene(_currentBuildIndex, 7);
        SceneControlManager.Instance.ResetIDs();
    }

    private void OnEnable()
    {
        // The RequireComponent attribute guarantees this fade component exists on the same
        // GameObject.
        GetComponent<ObjectFadeInOutAnimations>().PanelFadeIn();
    }
}
