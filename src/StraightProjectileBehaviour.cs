/*
 * Pushes a fire projectile along x with a constant force every physics step. On its first
 * collision with a combat dummy it freezes, plays the explosion, moves to a non-colliding layer
 * and hands itself to the dummy's combat handler, and it is destroyed once the explosion ends.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Assertions;

public class StraightProjectileBehaviour : Projectile
{
	private Rigidbody2D _rb;
	private Animator _animator;
	private SpriteRenderer _renderer;
	private Vector2 _forceVector;
	private DamageAndEffectContainer _attackEffects;

	private float _ground;
	private bool _hit_obstacle;

	private void Awake() {
		projectileType = ProjectileType.Fireball;
		_forceVector = new Vector2(0.1f, 0);
	}

	private void Start() {
		_rb = GetComponent<Rigidbody2D>();
		_animator = GetComponent<Animator>();
		_ground = Random.Range(-0.55f, -0.7f);
		_hit_obstacle = false;
		_renderer = GetComponent<SpriteRenderer>();

		if (gameObject.layer == LayerMask.NameToLayer("ArrowEnemy")) {
			// Enemy shots are pushed toward negative x.
			_forceVector *= -1;
		}

		// Without a shooter the damage package stays null, so GetDamageAndEffects returns null.
		if (combatOrigin != null) {
			DwarfStats origin_stats = combatOrigin.dwarfStats;

			_attackEffects = new DamageAndEffectContainer();

			_attackEffects.dmg = combatOrigin.combatStats.GetBaseAttackAmount();
			_attackEffects.attacker = combatOrigin;
			_attackEffects.damageType = DamageAndEffectContainer.DamageType.Fire;
			_attackEffects.debuffs.Add(StatusHandler.Debuff.Burning, new List<float> { 0.1f, 10f });
		}
	}

	void FixedUpdate() {
		_rb.AddForce(_forceVector);
	}

	public override DamageAndEffectContainer GetDamageAndEffects()
	{
		return _attackEffects;
	}

	private void OnCollisionEnter2D(Collision2D col) {
		CombatDummy dummy = col.collider.GetComponent<CombatDummy>();

		if (dummy == null) {
			return;
		}

		DwarfCombat enemy = dummy.GetCombatHandler();

		// _hit_obstacle lets only the first qualifying hit explode and report damage.
		if (!_hit_obstacle && enemy != null) {
			if (_rb == null) {
				return;
			}

			// Stopping the body and making it kinematic keeps the explosion where the hit
			// happened.
			_rb.velocity = Vector2.zero;
			_rb.isKinematic = true;
			_animator.Play("explosion", 0);
			// Updating at once makes the explosion the current state, so its length times the destroy.
			_animator.Update(0f);
			gameObject.layer = LayerMask.NameToLayer("IgnoreCollision");
			_hit_obstacle = true;

			enemy.OnProjectileCollision(gameObject);

			Destroy(gameObject, _animator.GetCurrentAnimatorStateInfo(0).length);
		}
	}
}
