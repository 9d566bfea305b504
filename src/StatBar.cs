using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Scales a dwarf's bar to its share of the battle total for one stat and shows a breakdown tooltip
/// on hover. Start takes the bar's editor scale as full width and shrinks it to the dwarf's
/// fraction.
/// </summary>
public class StatBar : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    private Vector3 _barScale;
    private float _maxValue;
    private SpriteRenderer _renderer;
    public string statToDisplay = "damageDealt";
    public DwarfItem dwarfItem;
    private TooltipStats _tooltip;

    private void Awake()
    {
        _tooltip = GameObject.Find("TooltipBar").GetComponent<TooltipStats>();
    }

    // Start is called before the first frame update
    void Start()
    {
        _barScale = transform.Find("Bar").localScale;
        _maxValue = _barScale.x;
        _renderer = transform.Find("Bar/BarSprite").GetComponent<SpriteRenderer>();

        // set bar percentage
        int totalDamage = MainManager.Instance.totalBattleStats[statToDisplay];
        // A zero total becomes 1 so the division cannot fail; the bar width is then the raw value
        // times full width.
        if (totalDamage == 0) totalDamage = 1;
        // Multiplying by 1f forces float division: a value of 250 out of 1000 gives 0.25, a
        // quarter of full width.
        float f = 1f * dwarfItem.battleStats[statToDisplay] / totalDamage;
        _barScale.x = _maxValue * f;
        transform.Find("Bar").localScale = _barScale;
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        _tooltip.GenerateBarTooltip(statToDisplay, dwarfItem);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        if (!eventData.fullyExited) // pointerEnter and pointerExit events are sometimes called incorrectly with child objects
        {
            return;
        }

        _tooltip.gameObject.SetActive(false);
    }
}
