/*
 * Moves a dark-damage projectile sideways with a push that grows every physics step. It hands
 * itself to the combat handler of any dummy its trigger touches, and that handler reads the damage
 * package that Start builds from the shooter.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Assertions;

public class RavenProjectileBehaviour : Projectile
{
	private Rigidbody2D _rb;
	private Animator _animator;
	private SpriteRenderer _renderer;

	private DamageAndEffectContainer _attackEffects;

	private Vector2 _forceVector;
	private float _timer;

	private void Awake() {
		projectileType = ProjectileType.Raven;
		_forceVector = new Vector2(0.1f, 0);
	}

	private void Start() {
		_timer = 0;
		_rb = GetComponent<Rigidbody2D>();
		_animator = GetComponent<Animator>();
		_renderer = GetComponent<SpriteRenderer>();

		// The projectile is removed after 10 seconds whether or not it hits anything.
		Destroy(gameObject, 10);

		if (gameObject.layer == LayerMask.NameToLayer("ArrowEnemy")) {
			// Enemy shots are pushed toward negative x.
			_forceVector *= -1;
		}

		if (combatOrigin != null) {
			DwarfStats origin_stats = combatOrigin.dwarfStats;

			_attackEffects = new DamageAndEffectContainer();

			_attackEffects.dmg = combatOrigin.combatStats.GetBaseAttackAmount();
			_attackEffects.attacker = combatOrigin;
			_attackEffects.damageType = DamageAndEffectContainer.DamageType.Dark;
			_attackEffects.debuffs.Add(StatusHandler.Debuff.Fear, new List<float> { 1f, 10f });
		}
	}

	private void FixedUpdate() {
		_timer += Time.fixedDeltaTime;
		// The force grows linearly with elapsed time, for example 0.1 on x after 1 second and 0.2
		// after 2 seconds, so the projectile speeds up faster and faster.
		_rb.AddForce(_forceVector * _timer);
	}

	public override DamageAndEffectContainer GetDamageAndEffects()
	{
		return _attackEffects;
	}

	private void OnTriggerEnter2D(Collider2D collider) {
		CombatDummy dummy = collider.GetComponent<CombatDummy>();

		if (dummy == null) {
			return;
		}

		DwarfCombat enemy = dummy.GetCombatHandler();

		enemy.OnProjectileCollision(gameObject);
	}
}
