/*
 * Shows a raid passive's tooltip while the pointer hovers over it, passing this object's text key
 * and numbers to a shared tooltip.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using TMPro;

public class RaidPassive : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    public string passiveString;
    public List<int> scalingNumbers;

    private TooltipRaidInfo _tooltip;

    private void Awake()
    {
        // An object named TooltipInfo carrying this component must exist when this wakes.
        _tooltip = GameObject.Find("TooltipInfo").GetComponent<TooltipRaidInfo>();
    }

    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        // The scaling numbers go to the tooltip along with the text key.
        _tooltip.GenerateTooltip(passiveString, scalingNumbers);
    }
    public void OnPointerExit(PointerEventData eventData)
    {
        _tooltip.gameObject.SetActive(false);
    }
}
