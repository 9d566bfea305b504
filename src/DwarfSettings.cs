/*
 * At start, turns the indicator objects off and the health and mana bars on when the saved
 * healthbars setting is "on"; otherwise changes nothing.
 */
using UnityEngine;

public class DwarfSettings : MonoBehaviour
{
    public GameObject HealthBar, ManaBar, IndicatorHealth, IndicatorMana;

    void Start()
    {
        if (SaveDataManager.Instance.playerSettings.healthbars == "on") //healthbars ON
        {
            IndicatorHealth.SetActive(false);
            IndicatorMana.SetActive(false);
            HealthBar.SetActive(true);
            ManaBar.SetActive(true);
        }
    }

    void Update()
    {

    }
}
