/*
 * Flies a gas grenade that turns along its velocity until it reaches a random ground height, then
 * explodes. On landing it stops upright, plays the gas animation and sound, and reports a hit to
 * every combat dummy of the opposing side within 0.8 units. Contacts in flight do nothing, so all
 * damage comes from the landing explosion. The payload uses the thrower's dexterity as damage and
 * adds a Poisoned debuff. The object is destroyed 1.2 seconds after landing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GrenadeBehaviour : Projectile
{
    public ParticleSystem poisonPS;
    public ParticleSystem firePS;
    public ParticleSystem icePS;
    private ParticleSystem _activePS;
    private Rigidbody2D _rb;
    private Animator _animator;
    private SpriteRenderer _renderer;
    private DamageAndEffectContainer _attackEffects;
    private AudioSource _audioSource;
    private AudioClip _clipExplosion;
    private float _ground;
    private bool _hit_obstacle;
    private bool _isPlayer;

    void Awake()
    {
        _audioSource = GetComponent<AudioSource>();
        // Volume is read once here, so later changes to the sound setting do not reach a grenade
        // already in flight.
        _audioSource.volume = SoundManager.Instance.soundVolume;
        _clipExplosion = Resources.Load("Sounds/grenade_gas") as AudioClip;
    }

    void Start()
    {
        _rb = GetComponent<Rigidbody2D>();
        _animator = GetComponent<Animator>();
        _ground = Random.Range(-.8f, -.95f);
        _hit_obstacle = false;
        _renderer = GetComponent<SpriteRenderer>();
        projectileType = ProjectileType.Grenade;
        // The side is decided by layer: anything not on the ArrowEnemy layer counts as thrown by
        // the player.
        _isPlayer = true;
        if (gameObject.layer == LayerMask.NameToLayer("ArrowEnemy"))
        {
            _isPlayer = false;
        }

        if (combatOrigin != null)
        {
            _attackEffects = new DamageAndEffectContainer();
            // Damage equals dexterity rather than the base attack, and crit is always false; the
            // debuff list is added as given.
            _attackEffects.dmg = combatOrigin.dwarfStats.dexterity;
            _attackEffects.ultimate = "Gas Grenade";
            _attackEffects.crit = false;
            _attackEffects.attacker = combatOrigin;

            poisonPS.gameObject.SetActive(true);
            _activePS = poisonPS;
            _attackEffects.damageType = DamageAndEffectContainer.DamageType.Normal;
            _attackEffects.debuffs.Add(StatusHandler.Debuff.Poisoned, new List<float> { 1f, 10f});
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
        if (transform.position.y <= _ground)
        {
            _rb.velocity = Vector2.zero;
            _rb.isKinematic = true;
            _rb.freezeRotation = true;
            transform.rotation = Quaternion.identity;
            Vector2 pos = transform.position;
            // The grenade is raised 0.32 before the explosion animation and the overlap check, so
            // the blast circle is centred 0.32 above the landing point.
            pos.y += 0.32f;
            transform.position = pos;
            _animator.Play("explosion_gas");
            gameObject.layer = LayerMask.NameToLayer("IgnoreCollision");
            _hit_obstacle = true;
            if (_activePS != null)
            {
                _activePS.Stop();
            }

            Explosion();

            StartCoroutine(DestroyDelayed(1.2f));

            return true;
        }
        return false;
    }

    void Explosion()
    {
        _audioSource.clip = _clipExplosion;
        _audioSource.Play();

        // Only opposing sides are hit: player grenades hit non-player dwarves, and enemy grenades
        // hit player dwarves. Same-side dwarves inside the circle are skipped.
        Collider2D[] hitColliders = Physics2D.OverlapCircleAll(transform.position, 0.8f);
        foreach(Collider2D collider in hitColliders)
        {
            CombatDummy dummy = collider.GetComponent<CombatDummy>();
            if (dummy == null)
            {
                continue;
            }

            DwarfCombat dwarfCombat = dummy.GetCombatHandler();
            bool otherIsPlayer = dwarfCombat.isPlayer;

            // Player damaging enemy
            if (_isPlayer && !otherIsPlayer)
            {
                dwarfCombat.OnProjectileCollision(gameObject);
            }

            // Enemy damaging ally
            if (!_isPlayer & otherIsPlayer)
            {
                dwarfCombat.OnProjectileCollision(gameObject);
            }
        }
    }

    public override DamageAndEffectContainer GetDamageAndEffects()
    {
        return _attackEffects;
    }

    void trackMovement()
    {
        Vector2 curVel = _rb.velocity;
        float rotation = Mathf.Atan2(curVel.y, curVel.x) * Mathf.Rad2Deg;
        transform.rotation = Quaternion.AngleAxis(rotation, Vector3.forward);
    }

    void OnCollisionEnter2D(Collision2D col)
    {
        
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
            // The detached particle object is not removed by the Destroy call below.
            _activePS.gameObject.transform.parent = null;
        }
        Destroy(gameObject);
    }
}
