using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Persistent singleton that swaps the additive hall scenes and remembers the scene left, so a Back
/// button can return to it. The history is one step deep.
/// </summary>
public class SceneControlManager : MonoBehaviour
{
    public static SceneControlManager Instance;

    private int _lastSceneID = -1;
    private int _currentSceneID = -1;

    private void Awake()
    {
        if (Instance != null)
        {
            Destroy(gameObject);
            return;
        }
        Instance = this;
        DontDestroyOnLoad(gameObject);
        SceneManager.sceneLoaded += OnSceneLoaded;
    }

    public void UnloadAndLoadScene(int unloadSceneID, int loadSceneID)
    {
        _lastSceneID = unloadSceneID;
        _currentSceneID = loadSceneID;
        SceneManager.UnloadSceneAsync(unloadSceneID);
        SceneManager.LoadScene(loadSceneID, LoadSceneMode.Additive);
    }

    /// <summary>
    /// Closes the current scene and reopens the one left before it. Returns false and does nothing
    /// when there is no scene to return to.
    /// </summary>
    public bool LoadLastScene()
    {
        if (_lastSceneID < 0)
        {
            return false;
        }
        SceneManager.UnloadSceneAsync(_currentSceneID);
        SceneManager.LoadScene(_lastSceneID, LoadSceneMode.Additive);
        ResetIDs();
        return true;
    }

    public void ResetIDs()
    {
        _lastSceneID = -1;
        _currentSceneID = -1;
    }

    // A single load replaces every hall, so the history no longer applies. Neither does it to a
    // skill tree opened on top of a hall, whose Back only closes itself.
    private void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        if (mode == LoadSceneMode.Single
            || scene.buildIndex == (int)MainManager.Scenes.SKILLTREE && _currentSceneID != scene.buildIndex)
        {
            ResetIDs();
        }
    }
}
