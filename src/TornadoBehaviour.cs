/*
 * Spawns a tornado that lasts 1.5 seconds and reports itself to the combat handler of every dummy
 * entering or staying in its trigger. It carries a knockback built from the caster's intelligence
 * and deals damage only when the caster is a dragon.
 */
using UnityEngine;
using UnityEngine.Assertions;

public class TornadoBehaviour : Projectile
{
	private Rigidbody2D _rb;
	private Animator _animator;
	private SpriteRenderer _renderer;

	private DamageAndEffectContainer _attackEffects;

	private void Awake() {
		
	}

	private void Start() {
		_rb = GetComponent<Rigidbody2D>();
		_animator = GetComponent<Animator>();
		_renderer = GetComponent<SpriteRenderer>();
		
		Destroy(gameObject, 1.5f);

		InitAttackEffects();
	}

	private void Update() {
		
	}

	void InitAttackEffects() {
		projectileType = ProjectileType.Tornado;
		DwarfStats origin_stats = combatOrigin.dwarfStats;
		
		_attackEffects = new DamageAndEffectContainer();
		_attackEffects.ultimate = "Tornado";
		_attackEffects.dmg = 0;
		if (combatOrigin.dwarfStats.race == Dwarf.Race.Dragon) {
			// For example, a dragon with intelligence 50 gives a damage value of 5.
			_attackEffects.dmg = combatOrigin.dwarfStats.intelligence * 0.1f;
		}

		_attackEffects.attacker = combatOrigin;
		_attackEffects.impactForce = new Vector2();
		
		
		// Intelligence 50 gives a push of (300, 150), mirrored on x for enemy tornadoes.
		float x_force = 200 + origin_stats.intelligence * 2;
		if (gameObject.layer == LayerMask.NameToLayer("ArrowEnemy")) {
			x_force *= -1;
		}
		_attackEffects.impactForce = new(x_force, 100 + origin_stats.intelligence);

		_attackEffects.damageType = DamageAndEffectContainer.DamageType.Normal;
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

		// This covers a trigger that arrives before Start has built the package.
		if (_attackEffects == null) {
			InitAttackEffects();
		}
		
		enemy.OnProjectileCollision(gameObject);
	}

	private void OnTriggerStay2D(Collider2D collider) {
		CombatDummy dummy = collider.GetComponent<CombatDummy>();

		if (dummy == null) {
			return;
			}
		
		// Reports again on every physics step while the dummy stays inside, in addition to the
		// report on entry.
		dummy.GetCombatHandler().OnProjectileCollision(gameObject);
		
		
	}
}
