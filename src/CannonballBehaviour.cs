/*
 * Launches a cannonball with a normal-damage payload. It is destroyed on the first combat dummy
 * its trigger touches, or after five seconds if it hits nothing.
 */
using UnityEngine;

public class CannonballBehaviour : Projectile
{
    private Rigidbody2D _rb;
    private Animator _animator;
    private SpriteRenderer _renderer;
    private DamageAndEffectContainer _attackEffects;
    private void Awake()
    {
        projectileType = ProjectileType.Cannonball;
    }

    void Start()
    {
        _rb = GetComponent<Rigidbody2D>();
        _animator = GetComponent<Animator>();
        _renderer = GetComponent<SpriteRenderer>();
        Destroy(gameObject, 5f);
        InitAttackEffects();
    }

    /// <summary>
    /// Requires combatOrigin to be set before this runs, because stats are read without a null
    /// check. Knockback is 100 plus 2 per dexterity point, so dexterity 5 gives 110, negated on the
    /// ArrowEnemy layer.
    /// </summary>
    void InitAttackEffects()
    {
        DwarfStats stats = combatOrigin.dwarfStats;
        _attackEffects = new DamageAndEffectContainer();
        _attackEffects.dmg = combatOrigin.combatStats.GetBaseAttackAmount();
        _attackEffects.attacker = combatOrigin;

        _attackEffects.damageType = DamageAndEffectContainer.DamageType.Normal;

        float force = 100f + stats.dexterity * 2f;
        if (gameObject.layer == LayerMask.NameToLayer("ArrowEnemy"))
        {
            force *= -1;
        }
        _attackEffects.impactForce = new Vector2(force, 0);
    }

    void FixedUpdate()
    {
    }

    public override DamageAndEffectContainer GetDamageAndEffects()
    {
        return _attackEffects;
    }

    void OnTriggerEnter2D(Collider2D collider)
    {
        CombatDummy dummy = collider.GetComponent<CombatDummy>();
        if (dummy == null)
        {
            return;
        }

        DwarfCombat dwarfCombat = dummy.GetCombatHandler();
        // Builds the payload here when the trigger fires before Start has done so.
        if (_attackEffects == null)
        {
            InitAttackEffects();
        }
        dwarfCombat.OnProjectileCollision(gameObject);

        // Cleanup
        Destroy(gameObject);
    }
}
