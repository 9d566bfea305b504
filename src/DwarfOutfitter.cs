/*
 * Builds a dwarf's layered sprite rig from its data and then acts as the visual controller that
 * other code calls. CreateDwarfFromData walks every child Animator and stores the effect and
 * body-part animators by name. It sets their sorting layer and plays the clip that matches each
 * body part or piece of equipment, switching off any part that is absent. The stored animators
 * back the getters, Freeze and the outline methods. The originalMaterial captured there is what
 * Flash and RemoveOutlineMaterial restore. SetDrawingLayer must be called before creation for its
 * layer to apply.
 */
using System.Collections;
using UnityEngine;

public class DwarfOutfitter : MonoBehaviour
{
    /// <summary>
    /// FlashRoutine overwrites the colour of flashMaterial on every flash, so all renderers showing
    /// it at the same time share one colour.
    /// </summary>
    [SerializeField]
    protected ParticleSystem poisonEffectPS;
    [SerializeField]
    protected Material flashMaterial;
    [SerializeField]
    protected Material ultimateOutlineMaterial;

    /// <summary>
    /// Read from the first child SpriteRenderer at creation; every renderer that is flashed or
    /// un-outlined is set back to this one material.
    /// </summary>
    protected Material originalMaterial;
    protected Animator _hitAnimator;
    protected Animator _chargeAnimator;
    protected Animator _burnAnimator;
    protected Animator _freezeAnimator;
    protected Animator _shockAnimator;
    protected Animator _healEffectAnimator;
    protected Animator _attackAnimator;
    protected Animator _ultimateAnimator;
    protected Animator _weaponAnimator;
    protected Animator _bodyAnimator;
    protected Animator _faceAnimator;
    protected Animator _shieldAnimator;

    protected Dwarf _dwarfData;
    /// <summary>
    /// Forms part of the sorting layer name: the default 21 gives "Char 21".
    /// </summary>
    protected int _drawingLayer = 21;
    protected float _flashDuration = 0.1f;
    protected Coroutine _flashRoutine;
    /// <summary>
    /// True between ActivateOutlineMaterial and RemoveOutlineMaterial; while it is true,
    /// FlashRoutine leaves the weapon and shield materials alone.
    /// </summary>
    protected bool _isOutlineMaterialActive;

    private void Start()
    {
    }

    /// <summary>
    /// The else-if chain stores each animator in at most one field, taking the first key its name
    /// contains. The CheckAnimator calls below still run for every animator, playing the clip named
    /// by the dwarf's data or disabling the part.
    /// </summary>
    public void CreateDwarfFromData(Dwarf dwarfData)
    {
        _dwarfData = dwarfData;
        Animator[] anims = GetComponentsInChildren<Animator>();
        originalMaterial = GetComponentInChildren<SpriteRenderer>().material;
        poisonEffectPS.GetComponent<ParticleSystemRenderer>().sortingLayerID = SortingLayer.NameToID("Char " + _drawingLayer.ToString());
        // One shared normalized start time keeps all parts of this dwarf in step while starting
        // them at a random point.
        float random_frame = Random.Range(0f, 1f);

        foreach(Animator anim in anims)
        {
            anim.enabled = true;
            SpriteRenderer anim_renderer = anim.GetComponent<SpriteRenderer>();
            anim_renderer.enabled = true;
            // Every part first goes on the layer "Char " plus the drawing layer. Heal and ultimate
            // effects are then moved to "Ultimate", so this assignment must come before those.
            anim_renderer.sortingLayerID = SortingLayer.NameToID("Char " + _drawingLayer.ToString());
            if(anim.ToString().Contains("HitEffect"))
            {
                _hitAnimator = anim;
            }
            else if (anim.ToString().Contains("AttackEffect"))
            {
                _attackAnimator = anim;
            }
            else if (anim.ToString().Contains("HealEffect"))
            {
                _healEffectAnimator = anim;
                anim_renderer.sortingLayerID = SortingLayer.NameToID("Ultimate");
            }
            else if (anim.ToString().Contains("UltimateEffect")){
                _ultimateAnimator = anim;
                anim_renderer.sortingLayerID = SortingLayer.NameToID("Ultimate");
            }
            else if (anim.ToString().Contains("BurnEffect"))
            {
                _burnAnimator = anim;
                // The burn sprite is made 70% opaque and, like the other status effects, starts
                // with its animator off.
                Color temp_color = anim_renderer.color;
                temp_color.a = 0.7f;
                anim_renderer.color = temp_color;
                anim.enabled = false;
            }
            else if (anim.ToString().Contains("FreezeEffect"))
            {
                _freezeAnimator = anim;
                anim.enabled = false;
            }
            else if (anim.ToString().Contains("ShockEffect"))
            {
                _shockAnimator = anim;
                anim.enabled = false;
            }
            else if (anim.ToString().Contains("ChargeEffect"))
            {
                _chargeAnimator = anim;
                anim.enabled = false;
            }

            else if (anim.ToString().Contains("dwarf_weapon_mainhand"))
            {
                _weaponAnimator = anim;
            }
            else if (anim.ToString().Contains("dwarf_shield"))
            {
                _shieldAnimator = anim;
            }
            else if (anim.ToString().Contains("dwarf_body"))
            {
                _bodyAnimator = anim;
            }
            else if (anim.ToString().Contains("dwarf_face"))
            {
                _faceAnimator = anim;
            }

            // Substring matching means "dwarf_hand" also catches names such as "dwarf_hand_main".
            CheckAnimatorString(anim, "dwarf_body", dwarfData.GetBodyName(), random_frame);
            CheckAnimatorString(anim, "dwarf_face", dwarfData.GetFaceName(), random_frame);
            CheckAnimatorString(anim, "dwarf_hand", dwarfData.GetMainhandName(), random_frame);
            CheckAnimatorString(anim, "dwarf_offhand", dwarfData.GetOffhandName(), random_frame);

            // An empty equipment slot (a null item) disables the part; otherwise the animator
            // plays the state named by the item's iconName.
            CheckAnimatorItem(anim, "dwarf_helmet", dwarfData.items["Helmet"], random_frame);
            CheckAnimatorItem(anim, "dwarf_shoulder", dwarfData.items["Shoulders"], random_frame);
            CheckAnimatorItem(anim, "dwarf_weapon_mainhand", dwarfData.items["WeaponMainhand"], random_frame);
            CheckAnimatorItem(anim, "dwarf_weapon_offhand", dwarfData.items["WeaponOffhand"], random_frame);
            CheckAnimatorItem(anim, "dwarf_shield", dwarfData.items["Shield"], random_frame);

            // Parts disabled above, whether for missing gear, "none" models or idle status
            // effects, also have their renderer turned off.
            if (!anim.enabled)
            {
                anim_renderer.enabled = false;
            }

        }
    }
    /// <summary>
    /// Affects only later CreateDwarfFromData calls, which use this layer to build the sorting
    /// layer names.
    /// </summary>
    public void SetDrawingLayer(int drawingLayer)
    {
        _drawingLayer = drawingLayer;
    }
    public int GetDrawingLayer()
    {
        return _drawingLayer;
    }
    public Animator GetHitAnimator()
    {
        return _hitAnimator;
    }
    public Animator GetHealEffectAnimator()
    {
        return _healEffectAnimator;
    }
    public Animator GetChargeAnimator()
    {
        return _chargeAnimator;
    }
    public Animator GetUltimateAnimator()
    {
        return _ultimateAnimator;
    }
    public Animator GetBurnAnimator()
    {
        return _burnAnimator;
    }
    public Animator GetFreezeAnimator()
    {
        return _freezeAnimator;
    }
    public Animator GetShockAnimator()
    {
        return _shockAnimator;
    }
    public Animator GetAttackAnimator()
    {
        return _attackAnimator;
    }
    public ParticleSystem GetPoisonEffectPS()
    {
        return poisonEffectPS;
    }
    /// <summary>
    /// A model name of exactly "none" switches the part's animator off. Any other name is played as
    /// a state on layer 0 starting at random_frame; for example, 0.25 starts it a quarter of the
    /// way through.
    /// </summary>
    protected void CheckAnimatorString(Animator anim, string id_string, string model_name, float random_frame)
    {
        if (anim.ToString().Contains(id_string))
        {
            if(model_name == "none")
            {
                anim.enabled = false;
            }
            else
            {
                anim.Play(model_name, 0, random_frame);
            }
        }
    }
    protected void CheckAnimatorItem(Animator anim, string id_string, Item item, float random_frame)
    {
        if (anim.ToString().Contains(id_string))
        {
            if (item != null)
            {
                anim.Play(item.iconName, 0, random_frame);
            }
            else
            {
                anim.enabled = false;
            }
        }
    }

    private void Update()
    {
    }
    /// <summary>
    /// Hides everything except the helmet sprite. Arrows and throwing axes flagged as stuck in the
    /// helmet are turned back on after the first check has turned them off.
    /// </summary>
    public virtual void Death()
    {
        foreach (Animator anim in GetComponentsInChildren<Animator>())
        {
            anim.enabled = false;
        }
        foreach (SpriteRenderer renderer in GetComponentsInChildren<SpriteRenderer>())
        {
            if (!renderer.ToString().Contains("dwarf_helmet"))
            {
                renderer.enabled = false;
            }
            // This expects every renderer whose name contains "Arrow" to carry an ArrowBehaviour,
            // and likewise "ThrowingAxe" below.
            if (renderer.ToString().Contains("Arrow") && renderer.GetComponent<ArrowBehaviour>().isStuckInHelmet)
            {
                renderer.enabled = true;
            }
            if (renderer.ToString().Contains("ThrowingAxe") && renderer.GetComponent<ThrowingAxeBehaviour>().isStuckInHelmet)
            {
                renderer.enabled = true;
            }
        }
    }
    public virtual void Flash(Color color)
    {
        // Stopping the running flash first means only one routine changes the materials at a time;
        // the newer one restores originalMaterial when it ends.
        if (_flashRoutine != null)
        {
            StopCoroutine(_flashRoutine);
        }
        _flashRoutine = StartCoroutine(FlashRoutine(color));
    }
    /// <summary>
    /// Swaps every "dwarf_" sprite to flashMaterial, waits _flashDuration (0.1 s by default), then
    /// swaps back. While the outline is active, names containing "weapon_mainhand" or "shield" are
    /// skipped both ways, so they keep the outline material.
    /// </summary>
    protected IEnumerator FlashRoutine(Color color)
    {
        SpriteRenderer[] renderers = GetComponentsInChildren<SpriteRenderer>();
        foreach (SpriteRenderer renderer in renderers)
        {
            if (renderer.ToString().Contains("dwarf_"))
            {
                if(!_isOutlineMaterialActive || (!renderer.ToString().Contains("weapon_mainhand") && !renderer.ToString().Contains("shield")))
                {
                    renderer.material = flashMaterial;
                }
            }
        }
        // The colour is set after the swap but before the yield, so the tint is in place when the
        // frame renders.
        flashMaterial.color = color;
        yield return new WaitForSeconds(_flashDuration);
        foreach (SpriteRenderer renderer in renderers)
        {
            if (renderer.ToString().Contains("dwarf_"))
            {
                if (!_isOutlineMaterialActive || (!renderer.ToString().Contains("weapon_mainhand") && !renderer.ToString().Contains("shield")))
                {
                    renderer.material = originalMaterial;
                }
            }
        }
        // Cleared so that a later Flash does not try to stop a routine that has already finished.
        _flashRoutine = null;
    }
    /// <summary>
    /// Tints the body, face and hand sprites; equipment and effect sprites keep their colour.
    /// </summary>
    public virtual void SetRendererColor(Color color)
    {
        foreach (SpriteRenderer sprite in GetComponentsInChildren<SpriteRenderer>())
        {
            if (sprite.ToString().Contains("dwarf_body") 
                || sprite.ToString().Contains("dwarf_face")
                || sprite.ToString().Contains("dwarf_offhand")
                || sprite.ToString().Contains("dwarf_hand_main"))
            {
                sprite.color = color;
            }
        }
    }
    public void FlipAllRenderers(bool flip)
    {
        foreach (SpriteRenderer renderer in GetComponentsInChildren<SpriteRenderer>())
        {
            renderer.flipX = flip;
        }
    }
    /// <summary>
    /// Stops or resumes only the body and face animators; this needs both to have been set by
    /// CreateDwarfFromData.
    /// </summary>
    public void Freeze(bool isFrozen)
    {
        _bodyAnimator.enabled = !isFrozen;
        _faceAnimator.enabled = !isFrozen;
    }
    /// <summary>
    /// The weapon and shield get the outline material if their animators were found at creation;
    /// the flag keeps FlashRoutine from replacing it.
    /// </summary>
    public void ActivateOutlineMaterial()
    {
        _isOutlineMaterialActive = true;
        if (_weaponAnimator != null)
        {
            _weaponAnimator.GetComponent<Renderer>().material = ultimateOutlineMaterial;
        }
        if(_shieldAnimator != null)
        {
            _shieldAnimator.GetComponent<Renderer>().material = ultimateOutlineMaterial;
        }
    }
    /// <summary>
    /// Clears the flag and puts originalMaterial back on the weapon and shield.
    /// </summary>
    public void RemoveOutlineMaterial()
    {
        _isOutlineMaterialActive = false;
        if (_weaponAnimator != null)
        {
            _weaponAnimator.GetComponent<Renderer>().material = originalMaterial;
        }
        if (_shieldAnimator != null)
        {
            _shieldAnimator.GetComponent<Renderer>().material = originalMaterial;
        }
    }
}
