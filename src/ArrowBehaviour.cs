/*
 * Drives a fired arrow. Start builds the hit payload from the shooter's stats and equipped
 * elemental items. Update then turns the sprite along its velocity until the arrow either drops to
 * a randomised ground height or hits a combat dummy. Both stop paths freeze the body, switch to
 * the shaft animation, move the object to the IgnoreCollision layer and set _hit_obstacle, which
 * ends all further movement and collision work. A ground landing removes the arrow after ten
 * seconds, while a body hit parents it to the target's shoulder or helmet. Receivers read the
 * payload through GetDamageAndEffects.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ArrowBehaviour : Projectile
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
    /// World y at or below which the arrow counts as landed. It is a random value between -1 and
    /// -0.75, or 2 lower for Staggering Shot.
    /// </summary>
    private float _ground;
    private bool _hit_obstacle;
    

    void Start()
    {
        _rb = GetComponent<Rigidbody2D>();
        _animator = GetComponent<Animator>();
        _ground = Random.Range(-.75f, -1f);
        _hit_obstacle = false;
        isStuckInHelmet = false;
        _renderer = GetComponent<SpriteRenderer>();
        if (projectileType == ProjectileType.StaggeringShot)
        {
            // Staggering Shot flies level. Y is frozen and the ground is lowered by 2, to between
            // -3 and -2.75, so checkGroundHit does not trigger and the 2.5 second timer removes
            // the arrow instead.
            _rb.constraints |= RigidbodyConstraints2D.FreezePositionY;
            _ground -= 2f;
            StartCoroutine(DestroyDelayed(2.5f));
        }

        // Without a combatOrigin no payload is built, so GetDamageAndEffects returns null and no
        // element particle system is switched on.
        if (combatOrigin != null)
        {
            DwarfStats stats = combatOrigin.dwarfStats;

            _attackEffects = new DamageAndEffectContainer();
            _attackEffects.dmg = combatOrigin.combatStats.GetBaseAttackAmount();
            if (projectileType == ProjectileType.StaggeringShot)
            {
                _attackEffects.dmg = combatOrigin.combatStats.GetUltimateAmount();
                _attackEffects.ultimate = "Staggering Shot";
            }
            if (projectileType == ProjectileType.Arrowgance)
            {
                _attackEffects.ultimate = "Arrowgance";
            }
            _attackEffects.attacker = combatOrigin;
            
            // Knockback grows by one per dexterity point. Dexterity 5 gives 15, which is flipped
            // to -15 for arrows on the ArrowEnemy layer so it pushes the other way.
            float force = 10f + stats.dexterity * 1f;
            if (gameObject.layer == LayerMask.NameToLayer("ArrowEnemy"))
            {
                force *= -1;
            }
            _attackEffects.impactForce = new Vector2(force, 0);

            // The item checks run in order, and each later match overrides _activePS and
            // damageType. Fire and ice both add magic damage, so owning both ends as Ice with two
            // bonuses. Poison adds no damage and resets the type to Normal.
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
    }

    // Update is called once per frame
    void Update()
    {
        if (!_hit_obstacle)
        {
            trackMovement();
            checkGroundHit();
        }
    }

    bool checkGroundHit()
    {
        // Returns true only on the frame the arrow lands; after that, _hit_obstacle stops Update
        // from calling this again.
        if (transform.position.y <= _ground)
        {
            _rb.velocity = Vector2.zero;
            _rb.isKinematic = true;
            _animator.Play("arrow_shaft");
            gameObject.layer = LayerMask.NameToLayer("IgnoreCollision");
            _hit_obstacle = true;
            if (_activePS != null)
            {
                _activePS.Stop();
            }
            StartCoroutine(DestroyDelayed(10f));

            return true;
        }
        return false;
    }

    public override DamageAndEffectContainer GetDamageAndEffects()
    {
        return _attackEffects;
    }

    void trackMovement()
    {
        Vector2 curVel = _rb.velocity;
        // Atan2 turns the velocity into a heading, so the tip follows the arc; for example, a
        // velocity of (1, 1) gives 45 degrees.
        float rotation = Mathf.Atan2(curVel.y, curVel.x) * Mathf.Rad2Deg;
        transform.rotation = Quaternion.AngleAxis(rotation, Vector3.forward);
    }

    void OnCollisionEnter2D(Collision2D col)
    {
        CombatDummy dummy = col.collider.GetComponent<CombatDummy>();
        if (dummy == null)
        {
            return;
        }

        // Once the arrow has landed or stuck, further contacts do nothing.
        if (!_hit_obstacle)
        {
            // _rb is only assigned in Start, so a contact that arrives before Start has run is
            // skipped.
            if (_rb == null)
                return;

            DwarfCombat dwarfCombat = dummy.GetCombatHandler();

            // Dragon targets are ignored entirely: the arrow is not stopped, not attached and
            // reports no hit.
            if (dwarfCombat.dwarfStats.race == Dwarf.Race.Dragon)
            {
                return;
            }

            // Effect Calculations
            _rb.velocity = Vector2.zero;
            _rb.isKinematic = true;

            // Animation and Sorting
            _animator.Play("arrow_shaft");
            gameObject.layer = LayerMask.NameToLayer("IgnoreCollision");
            // Switching to the target's character sorting layer makes the stuck arrow draw
            // together with that dwarf.
            _renderer.sortingLayerID = SortingLayer.NameToID("Char " + dwarfCombat.GetDrawingLayer());

            // Collision
            ContactPoint2D point2D = col.GetContact(0);
            // Contacts more than 0.05 below the helmet height attach the arrow to the shoulder
            // point. Anything higher sticks in the helmet and sets isStuckInHelmet.
            if (point2D.point.y < dwarfCombat.GetCurrentHelmetPosition() - 0.05f)
            {
                transform.parent = col.collider.transform.Find("dwarf_body/shoulderPoint");
            }
            else
            {
                transform.parent = col.collider.transform.Find("dwarf_body/dwarf_helmet");
                isStuckInHelmet = true;
            }

            dwarfCombat.OnProjectileCollision(gameObject);

            // Cleanup
            _hit_obstacle = true;
            if (_activePS != null)
            {
                _activePS.Stop();
            }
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
            // Unparenting keeps the particle object out of the Destroy call below, which removes
            // child objects along with the arrow.
            _activePS.gameObject.transform.parent = null;
        }
        Destroy(gameObject);
    }
}
