using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using TMPro;

public class ButtonsRaid : MonoBehaviour
{
    void Start()
    {
        

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void BackButton()
    {
        // Closes the raid screen, which is the additive scene at build index 7.
        SceneManager.UnloadSceneAsync(7);
    }
}
