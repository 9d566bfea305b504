/*
 * Sets up and drives the sprite rig of a dragon-form character, reusing the dwarf outfitter's
 * animator slots, flash coroutine and materials. CreateDragonFromData must run first: it finds
 * child animators by name, stores them in fields, and picks ice or storm clips from the raid
 * level. The outline, tint, flash and death methods then act on those fields. While the outline is
 * active, flashes are blocked so the outline material is not swapped away.
 */
using UnityEngine;

public class DragonOutfitter : DwarfOutfitter
{
    /// <summary>
    /// Child objects that are deactivated outright when the dragon dies, apart from its renderers
    /// being disabled.
    /// </summary>
    public GameObject dragonHead;
    public GameObject dragonWing;

    /// <summary>
    /// Filled by CreateDragonFromData from the "dwarf_helmet" and "dwarf_shoulder" animators, so
    /// they are hidden in the inspector.
    /// </summary>
    [HideInInspector]
    public Animator dragonHeadAnimator;
    [HideInInspector]
    public Animator dragonWingAnimator;

    /// <summary>
    /// Set by ActivateOutline and cleared by DeactivateOutline; while it is true, Flash does
    /// nothing.
    /// </summary>
    protected bool dragonOutlineActive = false;

    /// <summary>
    /// Like CreateDwarfFromData, but names are matched with independent ifs. An animator whose name
    /// contains several keys fills every matching field, and the last matching sorting-layer write
    /// wins. Raid level 3 plays the ice clips on body, head and wing, and level 5 plays the storm
    /// clips. Any other level leaves those animators in their current state.
    /// </summary>
    public void CreateDragonFromData(Dwarf dwarfData)
    {
        _dwarfData = dwarfData;
        Animator[] anims = GetComponentsInChildren<Animator>();
        originalMaterial = GetComponentInChildren<SpriteRenderer>().material;
        poisonEffectPS.GetComponent<ParticleSystemRenderer>().sortingLayerID = SortingLayer.NameToID("Char " + _drawingLayer.ToString());
        // Every part of this character shares one normalized start time, so body, head and wing
        // clips stay in step; each call draws a new value.
        float random_frame = Random.Range(0f, 1f);
        int raidLevel = (int)MainManager.Instance.raidLevel;
        Debug.Log("Raid Level: " + raidLevel.ToString());
        foreach (Animator anim in anims)
        {
            anim.enabled = true;
            SpriteRenderer anim_renderer = anim.GetComponent<SpriteRenderer>();
            anim_renderer.enabled = true;
            anim_renderer.sortingLayerID = SortingLayer.NameToID("Char " + _drawingLayer.ToString());
            if (anim.ToString().Contains("HitEffect"))
            {
                _hitAnimator = anim;
            }
            if (anim.ToString().Contains("AttackEffect"))
            {
                _attackAnimator = anim;
            }
            if (anim.ToString().Contains("HealEffect"))
            {
                _healEffectAnimator = anim;
                anim_renderer.sortingLayerID = SortingLayer.NameToID("Ultimate");
            }
            if (anim.ToString().Contains("UltimateEffect"))
            {
                _ultimateAnimator = anim;
                anim_renderer.sortingLayerID = SortingLayer.NameToID("Ultimate");
            }
            if (anim.ToString().Contains("BurnEffect"))
            {
                _burnAnimator = anim;
                Color temp_color = anim_renderer.color;
                temp_color.a = 0.7f;
                anim_renderer.color = temp_color;
                // Status effects start with their animator off, so the check at the end of the
                // loop hides their sprite as well.
                anim.enabled = false;
            }
            if (anim.ToString().Contains("FreezeEffect"))
            {
                _freezeAnimator = anim;
                anim.enabled = false;
            }
            if (anim.ToString().Contains("ShockEffect"))
            {
                _shockAnimator = anim;
                anim.enabled = false;
            }
            if (anim.ToString().Contains("ChargeEffect"))
            {
                _chargeAnimator = anim;
                anim.enabled = false;
            }

            if (anim.ToString().Contains("dwarf_weapon_mainhand"))
            {
                _weaponAnimator = anim;
            }
            if (anim.ToString().Contains("dwarf_body"))
            {
                _bodyAnimator = anim;
                if(raidLevel == 3)
                {
                    anim.Play("dragon_body_ice", 0, random_frame);
                }
                if (raidLevel == 5)
                {
                    anim.Play("dragon_body_storm", 0, random_frame);
                }
            }
            if (anim.ToString().Contains("dwarf_helmet"))
            {
                dragonHeadAnimator = anim;
                if (raidLevel == 3)
                {
                    anim.Play("dragon_head_ice", 0, random_frame);
                }
                if (raidLevel == 5)
                {
                    anim.Play("dragon_head_storm", 0, random_frame);
                }
            }
            if (anim.ToString().Contains("dwarf_shoulder"))
            {
                dragonWingAnimator = anim;
                if (raidLevel == 3)
                {
                    anim.Play("dragon_wing_ice", 0, random_frame);
                }
                if (raidLevel == 5)
                {
                    anim.Play("dragon_wing_storm", 0, random_frame);
                }

            }
            // Any animator left disabled above also has its sprite hidden.
            if (!anim.enabled)
            {
                anim_renderer.enabled = false;
            }
        }
    }
    /// <summary>
    /// Tints only the three dragon parts; effect sprites keep their colour.
    /// </summary>
    public override void SetRendererColor(Color color)
    {
        foreach (SpriteRenderer sprite in GetComponentsInChildren<SpriteRenderer>())
        {
            if(sprite.ToString().Contains("dwarf_body") || sprite.ToString().Contains("dwarf_helmet") || sprite.ToString().Contains("dwarf_shoulder"))
            {
                sprite.color = color;
            }
        }
    }
    /// <summary>
    /// Puts the outline material on body, head and wing; this relies on CreateDragonFromData having
    /// assigned all three animators.
    /// </summary>
    public void ActivateOutline()
    {
        dragonOutlineActive = true;
        _bodyAnimator.GetComponent<Renderer>().material = ultimateOutlineMaterial;
        dragonHeadAnimator.GetComponent<Renderer>().material = ultimateOutlineMaterial;
        dragonWingAnimator.GetComponent<Renderer>().material = ultimateOutlineMaterial;
    }
    /// <summary>
    /// Restores the material captured at creation, which was read from the first child
    /// SpriteRenderer.
    /// </summary>
    public void DeactivateOutline()
    {
        dragonOutlineActive = false;
        _bodyAnimator.GetComponent<Renderer>().material = originalMaterial;
        dragonHeadAnimator.GetComponent<Renderer>().material = originalMaterial;
        dragonWingAnimator.GetComponent<Renderer>().material = originalMaterial;
    }
    public override void Flash(Color color)
    {
        // FlashRoutine would put flashMaterial on these "dwarf_" renderers and then
        // originalMaterial, dropping the outline, so flashes are skipped while the outline is
        // active.
        if (dragonOutlineActive)
        {
            return;
        }
        if(_flashRoutine != null)
        {
            StopCoroutine(_flashRoutine);
        }
        _flashRoutine = StartCoroutine(FlashRoutine(color));
    }
    public override void Death()
    {
        // Unlike the base Death, no part is left visible: the head and wing objects are
        // deactivated and every child animator and sprite is turned off.
        dragonHead.SetActive(false);
        dragonWing.SetActive(false);
        foreach (Animator anim in GetComponentsInChildren<Animator>())
        {
            anim.enabled = false;
        }
        foreach (Renderer renderer in GetComponentsInChildren<SpriteRenderer>())
        {
            renderer.enabled = false;
        }
    }
}
