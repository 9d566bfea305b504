/*
 * Handles the forge's back button by asking the scene controller to load the previous scene.
 */
using UnityEngine;

public class ButtonsForge : MonoBehaviour
{
    void Start()
    {
        
    }

    void Update()
    {
        
    }

    public void BackButton()
    {
        SceneControlManager.Instance.LoadLastScene();
    }
}
