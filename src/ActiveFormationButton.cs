/*
 * Runs a pointer-driven button for choosing the active formation. On Awake it finds the shared
 * formation tooltip and its parent group, registers itself with that group, and asks the group to
 * select it if its formation equals the one stored on MainManager. Clicks, enters and exits go to
 * the group, which handles all sprite changes. Enter and exit also show or hide the tooltip.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

[RequireComponent(typeof(Image))]
public class ActiveFormationButton : MonoBehaviour, IPointerEnterHandler, IPointerClickHandler, IPointerExitHandler
{
    [HideInInspector]
    public ActiveFormationGroup formationGroup;
    [HideInInspector]
    public Image background;
    public Image symbol;
    public MainManager.ActiveFormation activeFormation;

    private TooltipInfoFormation _tooltip;

    private void Awake()
    {
        _tooltip = GameObject.Find("TooltipInfoFormation").GetComponent<TooltipInfoFormation>();
        formationGroup = GetComponentInParent<ActiveFormationGroup>();
        background = GetComponent<Image>();
        // Subscribing comes before OnButtonSelected because selection runs ResetButtons over the
        // group's list, which this call creates if it is null.
        formationGroup.Subscribe(this);

        if (activeFormation == MainManager.Instance.activeFormation)
        {
            formationGroup.OnButtonSelected(this);
        }
    }

    private void Start()
    {

    }

    public void OnPointerClick(PointerEventData eventData)
    {
        formationGroup.OnButtonSelected(this);
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        formationGroup.OnButtonEnter(this);
        _tooltip.GenerateActiveFormationTooltip(activeFormation);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        formationGroup.OnButtonExit(this);
        _tooltip.gameObject.SetActive(false);
    }
}
