using System;
using UnityEngine;

public class TrollOutfitter : DwarfOutfitter
{
	/// <summary>
	/// Animators are recognised by substrings of their names, and each one that matches an effect
	/// name is kept for later use.
	/// </summary>
	public void CreateTrollFromData(Dwarf dwarfData)
	{
		this._dwarfData = dwarfData;
		Animator[] componentsInChildren = base.GetComponentsInChildren<Animator>();
		this.originalMaterial = base.GetComponentInChildren<SpriteRenderer>().material;
		this.poisonEffectPS.GetComponent<ParticleSystemRenderer>().sortingLayerID = SortingLayer.NameToID("Char " + this._drawingLayer);
		// One random value drawn per troll is passed to every item check, so all parts use the
		// same roll.
		float index = UnityEngine.Random.Range(0f, 1f);
		foreach (Animator animator in componentsInChildren)
		{
			animator.enabled = true;
			SpriteRenderer component = animator.GetComponent<SpriteRenderer>();
			component.enabled = true;
			component.sortingLayerID = SortingLayer.NameToID("Char " + this._drawingLayer);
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
				component.sortingLayerID = SortingLayer.NameToID("Ultimate");
			}
			if (animator.ToString().Contains("UltimateEffect"))
			{
				this._ultimateAnimator = animator;
				component.sortingLayerID = SortingLayer.NameToID("Ultimate");
			}
			if (animator.ToString().Contains("BurnEffect"))
			{
				this._burnAnimator = animator;
				Color color = component.color;
				color.a = 0.7f;
				component.color = color;
				// Status effects start disabled, and the loop end hides their sprites as well
				// until they are turned on.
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
			base.CheckAnimatorString(animator, "dwarf_body", dwarfData.GetBodyName(), index);
			base.CheckAnimatorString(animator, "dwarf_hand", dwarfData.GetMainhandName(), index);
			// These item keys must be present in dwarfData.items, or the indexer throws.
			base.CheckAnimatorItem(animator, "dwarf_shoulder", dwarfData.items["Shoulders"], index);
			base.CheckAnimatorItem(animator, "dwarf_weapon_mainhand", dwarfData.items["WeaponMainhand"], index);
			base.CheckAnimatorItem(animator, "dwarf_weapon_offhand", dwarfData.items["WeaponOffhand"], index);
			// Any animator left disabled here also has its sprite hidden.
			if (!animator.enabled)
			{
				component.enabled = false;
			}
		}
	}

	public override void Death()
	{
		Animator[] componentsInChildren = base.GetComponentsInChildren<Animator>();
		for (int i = 0; i < componentsInChildren.Length; i++)
		{
			componentsInChildren[i].enabled = false;
		}
		SpriteRenderer[] componentsInChildren2 = base.GetComponentsInChildren<SpriteRenderer>();
		for (int i = 0; i < componentsInChildren2.Length; i++)
		{
			componentsInChildren2[i].enabled = false;
		}
	}
}
