/*
 * Shows an enemy preview slot. UpdateDwarf stores a dwarf, writes the enemy count as "x" plus the
 * amount, and paints each child Image whose name contains a body-part key with the dwarf's sprite
 * for that key; a null dwarf makes every image transparent. High ids switch on a coloured 2D
 * light. Hovering shows the enemy tooltip, and leaving hides it.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Rendering.Universal;

public class UIEnemy : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    public Dwarf dwarf;
    public int id;
    public Color renderColor;
    private Image[] _spriteImages;
    private TooltipEnemy _tooltip;
    public int enemyAmount;
    private TMP_Text _enemyCounter;
    private Light2D _lightSource;

    void Awake()
    {
        _lightSource = GetComponentInChildren<Light2D>();
        _enemyCounter = GetComponentInChildren<TMP_Text>();
        // The tooltip is found by the scene object name "TooltipEnemy", so that object must exist
        // when Awake runs.
        _tooltip = GameObject.Find("TooltipEnemy").GetComponent<TooltipEnemy>();
        _spriteImages = GetComponentsInChildren<Image>();
        _lightSource.enabled = false;
        renderColor = Color.white;

        UpdateDwarf(null);
    }

    void Start()
    {
        
    }

    public void UpdateDwarf(Dwarf dwarf)
    {
        this.dwarf = dwarf;
        // The counter uses the current enemyAmount, so that value must be set before this call; it
        // is written even when the dwarf is null.
        _enemyCounter.text = "x" + enemyAmount.ToString();

        foreach (Image spriteImage in _spriteImages)
        {
            if (this.dwarf == null)
            {
                spriteImage.color = Color.clear;   
            }
            else
            {
                // An image name can contain several keys, and the last matching call wins; an
                // image named for WeaponMainhand also matches Mainhand but ends with the
                // WeaponMainhand sprite.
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

        // The checks run in rising order, so later ones override earlier ones: id 120 ends red,
        // 180 ends cyan and 250 ends yellow.
        if (dwarf != null && dwarf.id >= 100)
        {
            _lightSource.color = Color.red;
            _lightSource.enabled = true;
        }

        if (dwarf != null && dwarf.id > 150)
        {
            _lightSource.color = Color.cyan;
            _lightSource.enabled = true;
        }

        if (dwarf != null && dwarf.id > 200)
        {
            _lightSource.color = Color.yellow;
            _lightSource.enabled = true;
        }
    }

    private void CheckSprite(Image spriteImage, string name)
    {
        // Image.ToString includes the GameObject name, so the match is a substring test on that
        // name.
        if (spriteImage.ToString().Contains(name))
        {
            // A part with no sprite is made transparent rather than keeping an old sprite.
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
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        if (dwarf != null)
        {
            _tooltip.GenerateTooltip(dwarf);
        }
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        _tooltip.gameObject.SetActive(false);
    }
}
