using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Hides itself when the title scene (index 0) is loaded, so a clan can only be retired from inside
/// a game.
/// </summary>
public class RetireButton : MonoBehaviour
{
    void Start()
    {
        if (SceneManager.GetSceneByBuildIndex(0).isLoaded)
        {
            gameObject.SetActive(false);
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
