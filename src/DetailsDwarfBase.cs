/*
 * Shows a dwarf's layered sprites on the child Images, with a base-stats tooltip on hover.
 * UpdateDwarf stores the dwarf and then handles each child Image. When the dwarf is null it makes
 * the Image transparent. Otherwise it refreshes the body animation and checks the Image against a
 * series of slot names, using the dwarf's sprite for a match or clearing the Image when there is
 * none. Awake calls UpdateDwarf(null), so the figure starts hidden.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class DetailsDwarfBase : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    public Dwarf dwarf;
    private Image[] spriteImages;
    private TooltipBaseStats tooltip;
    private DwarfItemBodyAnimation _dwarfBodyAnimation;

    void Awake()
    {
        // GetComponentsInChildren also returns an Image on this object itself, and it is handled
        // like the others.
        spriteImages = GetComponentsInChildren<Image>();
        tooltip = GameObject.Find("TooltipBaseStats").GetComponent<TooltipBaseStats>();
        _dwarfBodyAnimation = GetComponentInChildren<DwarfItemBodyAnimation>();
        UpdateDwarf(null);
    }

    public void UpdateDwarf(Dwarf dwarf)
    {
        this.dwarf = dwarf;
        foreach (Image spriteImage in spriteImages)
        {
            if (this.dwarf == null)
            {
                spriteImage.color = Color.clear;
            }
            else
            {
                _dwarfBodyAnimation.UpdateDwarfBody(dwarf);

                CheckSprite(spriteImage, "Offhand");
                CheckSprite(spriteImage, "WeaponOffhand");

                CheckSprite(spriteImage, "Body");
                CheckSprite(spriteImage, "Face");
                CheckSprite(spriteImage, "Helmet");

                CheckSprite(spriteImage, "Mainhand");
                CheckSprite(spriteImage, "WeaponMainhand");
                
                CheckSprite(spriteImage, "Shoulders");
                CheckSprite(spriteImage, "Shield");
            }
        }
    }

    private void CheckSprite(Image spriteImage, string name)
    {
        // Matching is by substring of Image.ToString(), which includes the GameObject name. An
        // object named "WeaponMainhand" matches both "Mainhand" and "WeaponMainhand", and the
        // later check wins.
        if (spriteImage.ToString().Contains(name))
        {
            if (dwarf.GetSpriteFromName(name) != null)
            {
                spriteImage.color = Color.white;
                spriteImage.sprite = dwarf.GetSpriteFromName(name);
            }
            else
            {
                spriteImage.color = Color.clear;
            }
        }
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        // With no dwarf shown, hovering produces no tooltip, but exit still hides it.
        if (dwarf != null)
        {
            tooltip.GenerateTooltip(dwarf);
        }
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        tooltip.gameObject.SetActive(false);
    }
}
