/*
 * Hides its own object on Awake unless MainManager says a battle has been chosen.
 */
using UnityEngine;

public class ButtonToWarInventory : MonoBehaviour
{
    void Awake()
    {
        if (!MainManager.Instance.battleChosen)
        {
            gameObject.SetActive(false);
        }
    }

    void Start()
    {
        
    }

    void Update()
    {
        
    }
}
