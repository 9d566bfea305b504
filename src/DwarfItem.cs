/*
 * Shows one dwarf's portrait on the battle results screen. It tints the layered sprites by whether
 * the dwarf fell or was revived, shows up to two icons for artifacts named in its battle stats,
 * and switches on a level-up effect. Awake caches the tooltip and child images and blanks the
 * portrait. LayoutCreator then assigns battleStats before calling UpdateDwarf, because both the
 * artifact and level-up checks read that dictionary. Hovering fills the shared stats tooltip from
 * this item, and leaving hides it.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections.Generic;

public class DwarfItem : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    public Dwarf dwarf;
    public Image artifactImage1;
    public Image artifactImage2;
    public int id;
    public GameObject levelUpEffect;
    /// <summary>
    /// Every Image under this object, the artifact icons included; CheckSprite decides what to do
    /// with each one by matching its name text.
    /// </summary>
    Image[] spriteImages;
    /// <summary>
    /// Starts white in Awake. Once it is set to red or green it is never reset, so the tint carries
    /// over to any later UpdateDwarf call.
    /// </summary>
    public Color renderColor;
    /// <summary>
    /// Per-battle counters keyed by name; LayoutCreator also adds artifact names and "levelUps" to
    /// it.
    /// </summary>
    public Dictionary<string, int> battleStats;

    TooltipStats tooltip;

    void Awake()
    {
        tooltip = GameObject.Find("TooltipStats").GetComponent<TooltipStats>();
        spriteImages = GetComponentsInChildren<Image>();
        renderColor = Color.white;
        levelUpEffect.SetActive(false);
        // With a null dwarf every image is made clear. Both checks below then do nothing, because
        // battleStats is still null at this point.
        UpdateDwarf(null);
    }

    // Start is called before the first frame update
    void Start()
    {
    }

    public void UpdateDwarf(Dwarf dwarf)
    {
        this.dwarf = dwarf;

        // update sprites
        foreach (var spriteImage in spriteImages)
        {
            if (this.dwarf == null)
                spriteImage.color = Color.clear;
            else
            {
                // Revived is checked after fallen, so a dwarf with both flags ends up tinted
                // green.
                if (this.dwarf.hasFallen)
                {
                    renderColor = Color.red;
                }

                if (this.dwarf.wasRevived)
                {
                    renderColor = Color.green;
                }

                // Every image is tested against all nine slot names. "Offhand" also matches a
                // "WeaponOffhand" image, so the later WeaponOffhand call overwrites it and the
                // longer name wins; Mainhand and WeaponMainhand work the same way.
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

        CheckArtifactUsage();
        CheckLevelUp();
    }

    private void CheckLevelUp()
    {
        // Indexing "levelUps" needs that key whenever battleStats is set, and LayoutCreator adds
        // it before calling UpdateDwarf. The effect is only ever switched on here, never off.
        if(battleStats != null && battleStats["levelUps"] > 0)
        {
            levelUpEffect.SetActive(true);
        }
    }

    private void CheckArtifactUsage()
    {
        if (battleStats == null)
            return;

        // Artifacts are collected in the fixed order below, and only the first two get icons. For
        // example, Bock Beer plus Phoenix Feather shows the beer icon first and the feather
        // second.
        List<Sprite> usedArtifacts = new List<Sprite>();

        if (battleStats.ContainsKey("Bock Beer"))
        {
            usedArtifacts.Add(Resources.Load<Sprite>("Sprites/Items/strong_beer"));
        }

        if (battleStats.ContainsKey("Ashbringer"))
        {
            usedArtifacts.Add(Resources.Load<Sprite>("Sprites/Items/ring_dragon"));
        }

        if (battleStats.ContainsKey("Frostbringer"))
        {
            usedArtifacts.Add(Resources.Load<Sprite>("Sprites/Items/ring_dragon_ice"));
        }

        if (battleStats.ContainsKey("Stormbringer"))
        {
            usedArtifacts.Add(Resources.Load<Sprite>("Sprites/Items/ring_dragon_storm"));
        }

        if (battleStats.ContainsKey("Archangel Figurine"))
        {
            usedArtifacts.Add(Resources.Load<Sprite>("Sprites/Items/figurine_archangel"));
        }

        if (battleStats.ContainsKey("Warding Amulet"))
        {
            usedArtifacts.Add(Resources.Load<Sprite>("Sprites/Items/amulet_warding"));
        }

        if (battleStats.ContainsKey("Phoenix Feather"))
        {
            usedArtifacts.Add(Resources.Load<Sprite>("Sprites/Items/phoenix_feather"));
        }

        // Icons are only activated here, never hidden, so an unused slot keeps the active state it
        // had in the prefab.
        if (usedArtifacts.Count > 0)
        {
            artifactImage1.gameObject.SetActive(true);
            artifactImage1.sprite = usedArtifacts[0];
        }

        if (usedArtifacts.Count > 1)
        {
            artifactImage2.gameObject.SetActive(true);
            artifactImage2.sprite = usedArtifacts[1];
        }
    }

    void CheckSprite(Image spriteImage, string name)
    {
        // Image.ToString includes the game object name, so this substring test ties each slot to a
        // child's name.
        if (spriteImage.ToString().Contains(name))
        {
            // When the dwarf has no sprite for this slot, the image is made clear instead of
            // showing the previous sprite.
            if (dwarf.GetSpriteFromName(name) != null)
            {
                spriteImage.color = renderColor;
                spriteImage.sprite = dwarf.GetSpriteFromName(name);
            }
            else
                spriteImage.color = Color.clear;
        }
        else if (spriteImage.ToString().Contains("RecruitCost"))
            spriteImage.color = Color.white;
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        tooltip.GenerateDwarfTooltip(this);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        tooltip.gameObject.SetActive(false);
    }
}
