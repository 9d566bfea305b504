/*
 * Exposes a back-button handler that calls SceneControlManager.Instance.LoadLastScene; Start and
 * Update are empty.
 */
using Unity.Collections;
using Unity.Jobs;
using UnityEngine;
using UnityEngine.UI;

public class ButtonsStorage : MonoBehaviour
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
