/*
 * Shows a recruit slot: UpdateDwarf paints each child Image whose name contains a body-part key
 * with the dwarf's sprite for that key, or makes every image transparent when the dwarf is null.
 * With a dwarf present, it also fetches the current recruit cost from MainManager and shows it in
 * yellow. Hovering shows the dwarf tooltip, and CheckHover rebuilds it when the pointer is already
 * over the slot.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using TMPro;

public class UIRecruit : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    public Dwarf dwarf;
    public int id;
    private Image[] spriteImages;
    private TooltipDwarf tooltip;
    public int recruitCost;
    private TMP_Text recruitCostText;
    public Color renderColor;

    void Awake()
    {
        spriteImages = GetComponentsInChildren<Image>();
        // The tooltip is found by the scene object name "TooltipDwarf", so that object must exist
        // when Awake runs.
        tooltip = GameObject.Find("TooltipDwarf").GetComponent<TooltipDwarf>();
        renderColor = Color.white;
        recruitCostText = GetComponentInChildren<TMP_Text>();

        UpdateDwarf(null);
    }

    void Start()
    {
        
    }

    public void UpdateDwarf(Dwarf dwarf)
    {
        this.dwarf = dwarf;

        foreach (Image spriteImage in spriteImages)
        {
            // A null dwarf also hides the cost icon, since every child Image is cleared.
            if (this.dwarf == null)
            {
                spriteImage.color = Color.clear;   
            }
            else
            {
                // An image name can contain several keys, and the last matching call wins; an
                // image named for WeaponOffhand also matches Offhand but ends with the
                // WeaponOffhand sprite.
                CheckSprite(spriteImage, "Offhand");
                CheckSprite(spriteImage, "WeaponOffhand");
                CheckSprite(spriteImage, "Body");
                CheckSprite(spriteImage, "Face");
                CheckSprite(spriteImage, "Helmet");
                CheckSprite(spriteImage, "Mainhand");
                CheckSprite(spriteImage, "WeaponMainhand");
                CheckSprite(spriteImage, "Shoulders");
                CheckSprite(spriteImage, "Shield");

                // The cost is set inside the image loop, so it updates only when a dwarf is
                // present and the slot has at least one Image.
                recruitCost = MainManager.Instance.GetNewDwarfCost();
                recruitCostText.text = "<color=yellow>" + recruitCost.ToString() + "</color>";
            }
        }
    }

    private void CheckSprite(Image spriteImage, string name)
    {
        if (spriteImage.ToString().Contains(name))
        {
            if (dwarf.GetSpriteFromName(name) != null)
            {
                spriteImage.color = renderColor;
                spriteImage.sprite = dwarf.GetSpriteFromName(name);
            }
            else
            {
                spriteImage.color = Color.clear;
            }
        }
        else if (spriteImage.ToString().Contains("RecruitCost"))
        {
            spriteImage.color = Color.white;
        }
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        if (dwarf != null)
        {
            // Hovering passes true to GenerateTooltip, while CheckHover passes false.
            tooltip.GenerateTooltip(dwarf, true);
        }
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        tooltip.gameObject.SetActive(false);
    }

    public void CheckHover()
    {
        // Inactive slots never raise a tooltip.
        if (!gameObject.activeSelf)
        {
            return;
        }

        RectTransform rectTransform = gameObject.GetComponent<RectTransform>();
        // Converts the screen mouse position into the slot's local space to test whether the
        // pointer is inside its rect.
        Vector2 localMousePosition = rectTransform.InverseTransformPoint(Input.mousePosition);
        if (rectTransform.rect.Contains(localMousePosition) && dwarf != null)
        {
            tooltip.GenerateTooltip(dwarf, false);
        }
    }
}
