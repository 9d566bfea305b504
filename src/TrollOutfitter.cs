/*
 * Sets up a troll's layered sprite animators from its Dwarf data and hides them all on death.
 * CreateTrollFromData walks every child Animator once, puts its renderer on the troll's character
 * sorting layer and caches animators whose names contain known markers. Burn, freeze, shock and
 * charge effects start disabled, and heal and ultimate effects move to the "Ultimate" layer. Body,
 * hand, shoulder and weapon parts are then passed to the base class's CheckAnimator helpers with
 * one shared random value.
 */
using System;
using UnityEngine;

public class TrollOutfitter : DwarfOutfitter
{
	public void CreateTrollFromData(Dwarf dwarfData)
	{
		this._dwarfData = dwarfData;
		Animator[] animators = base.GetComponentsInChildren<Animator>();
		this.originalMaterial = base.GetComponentInChildren<SpriteRenderer>().material;
		this.poisonEffectPS.GetComponent<ParticleSystemRenderer>().sortingLayerID = SortingLayer.NameToID("Char " + this._drawingLayer);
		// Drawn once, so every part's CheckAnimator call gets the same value.
		float randomFrame = UnityEngine.Random.Range(0f, 1f);
		foreach (Animator animator in animators)
		{
			animator.enabled = true;
			SpriteRenderer spriteRenderer = animator.GetComponent<SpriteRenderer>();
			spriteRenderer.enabled = true;
			spriteRenderer.sortingLayerID = SortingLayer.NameToID("Char " + this._drawingLayer);
			// Matches on Animator.ToString(). The checks are independent, so one animator whose
			// name contains several markers is cached under each of them.
			if (animator.ToString().Contains("HitEffect"))
			{
				this._hitAnimator = animator;
			}
			if (animator.ToString().Contains("AttackEffect"))
			{
				this._attackAnimator = animator;
			}
			if (animator.ToString().Contains("HealEffect"))
			{
				this._healEffectAnimator = animator;
				spriteRenderer.sortingLayerID = SortingLayer.NameToID("Ultimate");
			}
			if (animator.ToString().Contains("UltimateEffect"))
			{
				this._ultimateAnimator = animator;
				spriteRenderer.sortingLayerID = SortingLayer.NameToID("Ultimate");
			}
			if (animator.ToString().Contains("BurnEffect"))
			{
				this._burnAnimator = animator;
				Color color = spriteRenderer.color;
				color.a = 0.7f;
				spriteRenderer.color = color;
				animator.enabled = false;
			}
			if (animator.ToString().Contains("FreezeEffect"))
			{
				this._freezeAnimator = animator;
				animator.enabled = false;
			}
			if (animator.ToString().Contains("ShockEffect"))
			{
				this._shockAnimator = animator;
				animator.enabled = false;
			}
			if (animator.ToString().Contains("ChargeEffect"))
			{
				this._chargeAnimator = animator;
				animator.enabled = false;
			}
			if (animator.ToString().Contains("dwarf_weapon_mainhand"))
			{
				this._weaponAnimator = animator;
			}
			if (animator.ToString().Contains("dwarf_body"))
			{
				this._bodyAnimator = animator;
			}
			base.CheckAnimatorString(animator, "dwarf_body", dwarfData.GetBodyName(), randomFrame);
			base.CheckAnimatorString(animator, "dwarf_hand", dwarfData.GetMainhandName(), randomFrame);
			base.CheckAnimatorItem(animator, "dwarf_shoulder", dwarfData.items["Shoulders"], randomFrame);
			base.CheckAnimatorItem(animator, "dwarf_weapon_mainhand", dwarfData.items["WeaponMainhand"], randomFrame);
			base.CheckAnimatorItem(animator, "dwarf_weapon_offhand", dwarfData.items["WeaponOffhand"], randomFrame);
			// Hides the renderer of any animator left disabled, whether above or by the base
			// helpers.
			if (!animator.enabled)
			{
				spriteRenderer.enabled = false;
			}
		}
	}

	/// <summary>
	/// Disables every child animator and sprite renderer, so no part of the troll is drawn.
	/// </summary>
	public override void Death()
	{
		Animator[] animators = base.GetComponentsInChildren<Animator>();
		for (int i = 0; i < animators.Length; i++)
		{
			animators[i].enabled = false;
		}
		SpriteRenderer[] renderers = base.GetComponentsInChildren<SpriteRenderer>();
		for (int i = 0; i < renderers.Length; i++)
		{
			renderers[i].enabled = false;
		}
	}
}
