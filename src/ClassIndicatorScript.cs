/*
 * Display slot for one class count, filled in by ClassIndicatorGroup. Pointer enter does nothing,
 * and pointer exit hides the shared formation tooltip.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using TMPro;

public class ClassIndicatorScript : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    public Image background;
    public Image symbol;
    public TMP_Text amountText;
    public TooltipInfoFormation tooltip;

    public void OnPointerEnter(PointerEventData eventData)
    {
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        tooltip.gameObject.SetActive(false);
    }

    void Start()
    {
        
    }
    void Update()
    {
        
    }
}
