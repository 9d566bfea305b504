/*
 * Hover target for one bonus formation entry: entering shows the tooltip for its formation and
 * exiting hides it. BonusFormationGroup fills in its fields.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class BonusFormationScript : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    public Image background;
    public Image symbol;
    public bool isInEffect;
    public ClanHelpers.Formation formation;

    public TooltipInfoFormation tooltip;

    public void OnPointerEnter(PointerEventData eventData)
    {
        tooltip.GenerateBonusFormationTooltip(formation);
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
