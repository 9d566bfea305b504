/*
 * Hides this button at start whenever the scene with build index 0 is already loaded.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class HallsButtonSkills : MonoBehaviour
{
    void Start()
    {
        if (SceneManager.GetSceneByBuildIndex(0).isLoaded) gameObject.SetActive(false);
    }

    void Update()
    {
        
    }
}
