/*
 * Spins a thrown axe while it flies. On its first hit against a combat dummy it stops, sticks to
 * the target's shoulder or helmet, turns off the throw effect and reports to the dummy's combat
 * handler, while dragons destroy it on contact. Its damage package for the ultimate, with bleeding
 * and a stronger push, is built in Start or on the first collision if that comes earlier.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Assertions;

public class ThrowingAxeBehaviour : Projectile
{
	private Rigidbody2D _rb;
	private Animator _animatorAxe;
	public Animator _animatorThrowEffect;
	public SpriteRenderer _rendererThrowEffect;
	private SpriteRenderer _renderer;

	private DamageAndEffectContainer _attackEffects;

	private bool _hit_obstacle;

	private void Awake() {
		_rb = GetComponent<Rigidbody2D>();
		_animatorAxe = GetComponent<Animator>();
		_hit_obstacle = false;
		_renderer = GetComponent<SpriteRenderer>();
		projectileType = ProjectileType.ThrowingAxe;
	}

	private void Start() {
		InitAttackEffects();
	}

	private void InitAttackEffects()
	{
		DwarfStats origin_stats = combatOrigin.dwarfStats;

		_attackEffects = new DamageAndEffectContainer();

		_attackEffects.dmg = combatOrigin.combatStats.GetUltimateAmount();
		_attackEffects.ultimate = "Axe Throw";
		_attackEffects.attacker = combatOrigin;
		_attackEffects.damageType = DamageAndEffectContainer.DamageType.Normal;
		_attackEffects.debuffs.Add(StatusHandler.Debuff.Bleeding, new List<float> { 1f, 20f });

		Vector2 impactForce = origin_stats.getImpactForce();
		// Horizontal knockback is 1.5 times the shooter's, so an impact of (4, 2) becomes (6, 2).
		impactForce.x *= 1.5f;
		_attackEffects.impactForce = impactForce;
	}

	private void Update() {
		if (!_hit_obstacle) {
			float sign_x = Mathf.Sign(_rb.velocity.x);
			// Spins at 730 degrees per second, clockwise while moving right and counter-clockwise
			// while moving left.
			transform.Rotate(Vector3.forward * -730 * sign_x * Time.deltaTime);
		}
	}

	public override DamageAndEffectContainer GetDamageAndEffects()
	{
		return _attackEffects;
	}

	private void OnCollisionEnter2D(Collision2D col) {
		if (_attackEffects == null) {
			InitAttackEffects();
		}

		CombatDummy dummy = col.collider.GetComponent<CombatDummy>();

		if (dummy == null) {
			return;
		}

		DwarfCombat enemy = dummy.GetCombatHandler();

		if (enemy.dwarfStats.race == Dwarf.Race.Dragon) {
			Destroy(gameObject);
			return;
		}

		if (!_hit_obstacle) {
			if (_rb == null) {
				return;
			}
			_rb.velocity = Vector2.zero;
			_rb.SetRotation(-Random.Range(10, 170));
			_rb.isKinematic = true;
			_animatorAxe.Play("axe_stuck", 0);
			_rendererThrowEffect.enabled = false;
			_animatorThrowEffect.enabled = false;
			gameObject.layer = LayerMask.NameToLayer("IgnoreCollision");
			// Puts the stuck axe on the sorting layer named after the target's drawing layer, so
			// it renders together with that character.
			_renderer.sortingLayerID = SortingLayer.NameToID("Char " + enemy.GetDrawingLayer().ToString());

			// Hits more than 0.05 below the helmet position attach to the shoulder, and all other
			// hits attach to the helmet and set isStuckInHelmet.
			if (col.GetContact(0).point.y < enemy.GetCurrentHelmetPosition() - 0.05f)
				transform.parent = col.collider.transform.Find("dwarf_body/shoulderPoint");
			else {
				transform.parent = col.collider.transform.Find("dwarf_body/dwarf_helmet");
				isStuckInHelmet = true;
			}

			enemy.OnProjectileCollision(gameObject);
			_hit_obstacle = true;
		}
	}
}
