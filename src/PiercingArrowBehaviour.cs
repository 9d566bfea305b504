/*
 * Fires a piercing ultimate arrow that passes through combat dummies. It reports a hit to each one
 * until the shooter's numTargets count is used up, then removes itself, and it also disappears
 * after 0.75 seconds regardless. Start builds the payload from the ultimate amount and the same
 * elemental item rules as the normal arrow, with an upward push added to the knockback.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PiercingArrowBehaviour : Projectile
{
    public ParticleSystem poisonPS;
    public ParticleSystem firePS;
    public ParticleSystem icePS;
    private ParticleSystem _activePS;
    private Rigidbody2D _rb;
    private Animator _animator;
    private SpriteRenderer _renderer;
    private DamageAndEffectContainer _attackEffects;
    /// <summary>
    /// Counts the hits left. It starts at numTargets and stays 0 when combatOrigin is missing,
    /// which turns every trigger into a no-op.
    /// </summary>
    private int _life;

    private void Awake()
    {
        projectileType = ProjectileType.PiercingArrow;
    }

    void Start()
    {
        _rb = GetComponent<Rigidbody2D>();
        _animator = GetComponent<Animator>();
        _renderer = GetComponent<SpriteRenderer>();
        StartCoroutine(DestroyDelayed(.75f));

        if (combatOrigin != null)
        {
            DwarfStats stats = combatOrigin.dwarfStats;

            _life = stats.numTargets;

            _attackEffects = new DamageAndEffectContainer();
            _attackEffects.dmg = combatOrigin.combatStats.GetUltimateAmount();
            _attackEffects.attacker = combatOrigin;
            _attackEffects.ultimate = "Piercing Arrow";

            // Dexterity 4 gives a force of 56 (or -56 on the ArrowEnemy layer), paired with a
            // fixed vertical component of 40.
            float force = 50f + stats.dexterity * 1.5f;
            if (gameObject.layer == LayerMask.NameToLayer("ArrowEnemy"))
            {
                force *= -1;
            }
            _attackEffects.impactForce = new Vector2(force, 40);

            // Later matches override the active particle system and damage type, while fire and
            // ice both add magic damage.
            if (stats.specialItems.Contains("Fire Arrows"))
            {
                firePS.gameObject.SetActive(true);
                _attackEffects.dmg += combatOrigin.combatStats.GetMagicDamage();
                _activePS = firePS;
                _attackEffects.damageType = DamageAndEffectContainer.DamageType.Fire;
            }
            if (stats.specialItems.Contains("Ice Arrows"))
            {
                icePS.gameObject.SetActive(true);
                _attackEffects.dmg += combatOrigin.combatStats.GetMagicDamage();
                _activePS = icePS;
                _attackEffects.damageType = DamageAndEffectContainer.DamageType.Ice;
            }
            if (stats.specialItems.Contains("Poison Arrows"))
            {
                poisonPS.gameObject.SetActive(true);
                _activePS = poisonPS;
                _attackEffects.damageType = DamageAndEffectContainer.DamageType.Normal;
            }
        } 
        else
        {
            Debug.LogError("No combatOrigin found for projectile: " + projectileType);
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
        // The count drops before the hit is reported. With numTargets 3, the third dummy is still
        // hit and the arrow is then destroyed at once. Every hit carries the same damage.
        _life -= 1;
        dwarfCombat.OnProjectileCollision(gameObject);

        if (_life == 0)
        {
            DestroyGracefully();
        }
    }

    IEnumerator DestroyDelayed(float delaySeconds)
    {
        yield return new WaitForSeconds(delaySeconds);
        DestroyGracefully();
    }
    /// <summary>
    /// This destroy method makes sure the particle system is done emitting, before destroying everything
    /// </summary>
    public override void DestroyGracefully()
    {
        if (_activePS != null)
        {
            _activePS.Stop();
            _activePS.gameObject.transform.parent = null;
        }
        Destroy(gameObject);
    }
}
