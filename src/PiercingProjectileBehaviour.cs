/*
 * Sends a phoenix through up to numTargets combat dummies. Each hit carries Fire damage and a
 * Burning debuff, and damage drops by a fifth after every hit. When the last hit is spent, it
 * plays its explosion, stops colliding, gets a small push against its direction of travel and is
 * destroyed 0.4 seconds later; otherwise it disappears after 1.5 seconds.
 */
using System.Collections.Generic;
using UnityEngine;

public class PiercingProjectileBehaviour : Projectile
{
    private Rigidbody2D _rb;
    private Animator _animator;
    private SpriteRenderer _renderer;
    private DamageAndEffectContainer _attackEffects;
    private int _life;
    private void Awake()
    {
        projectileType = ProjectileType.Phoenix;
    }
    void Start()
    {
        _rb = GetComponent<Rigidbody2D>();
        _animator = GetComponent<Animator>();
        _renderer = GetComponent<SpriteRenderer>();
        Destroy(gameObject, 1.5f);

        if (combatOrigin != null)
        {
            DwarfStats stats = combatOrigin.dwarfStats;
            _life = stats.numTargets;
            _attackEffects = new DamageAndEffectContainer();
            _attackEffects.ultimate = "Phoenix";
            _attackEffects.dmg = combatOrigin.combatStats.GetUltimateAmount();
            _attackEffects.attacker = combatOrigin;
            _attackEffects.damageType = DamageAndEffectContainer.DamageType.Fire;
            _attackEffects.debuffs.Add(StatusHandler.Debuff.Burning, new List<float> { 0.5f, 10f });
        }
    }

    // Update is called once per frame
    void Update()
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
        if (_life <= 0)
        {
            return;
        }
        // The hit is reported before the damage drop, so an ultimate amount of 100 lands as 100,
        // then 80, then 64.
        dwarfCombat.OnProjectileCollision(gameObject);
        _life -= 1;
        _attackEffects.dmg *= 0.8f;

        if (_life == 0)
        {
           _animator.Play("phoenix_explosion");
            gameObject.layer = LayerMask.NameToLayer("IgnoreCollision");

            // The push points opposite the x velocity, for example -10 while flying right.
            Vector2 force = new Vector2(10, 0);
            if (_rb.velocity.x > 0)
            {
                force.x *= -1;
            }
            _rb.AddForce(force);
            Destroy(gameObject, 0.4f);
        }
    }
}
