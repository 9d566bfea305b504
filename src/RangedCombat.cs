/*
 * Drives the ranged and spell attacks of one combatant. Init reads its stats, loads the prefabs
 * and sounds its weapon and ultimate need, and binds one standard action and one ultimate action.
 * Attack is then polled: it checks range and a shot timer, and then fires the standard action,
 * starts ultimate preparation at full mana, or runs a prepared ultimate through UseUltimate.
 * _nextShootTime, _nextBowAngle and _direction are shared by the attack methods. Init must run
 * before any other call, and timed effects run as coroutines hosted on the DwarfCombat.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A ScriptableObject cannot run coroutines itself, so each timed effect below is started on
/// _dwarfCombat; Instantiate here is the static Object method it inherits.
/// </summary>
public class RangedCombat : ScriptableObject
{
    // Referenced objects
    private DwarfCombat _dwarfCombat;
    private DwarfStats _dwarfStats;
    private CombatStats _combatStats;
    private BodyAnimation _bodyAnimator;

    // Timing & rotation
    private float _nextShootTime;
    /// <summary>
    /// Launch angle in degrees above the horizontal for bow shots. ShootArrow fires at it and then
    /// usually draws the next one, a random 10 to 50, so the arm animation can already turn toward
    /// it.
    /// </summary>
    private float _nextBowAngle;

    // Game objects
    private GameObject _arrow;
    private GameObject _healOrb;
    private GameObject _phoenix;
    private GameObject _fireball;
    private GameObject _piercingArrow;
    private GameObject _tornado;
    /// <summary>
    /// +1 for the combatant tagged Player and -1 otherwise. It is multiplied into horizontal forces
    /// and offsets so the enemy side fires leftward, and a negative value also selects the
    /// ArrowEnemy layer and flipped sprites.
    /// </summary>
    private int _direction = 1;
    /// <summary>
    /// One generic effect prefab reused for heals, lightning, meteors, spikes and more; each spawn
    /// chooses its look by setting specialEffectName.
    /// </summary>
    private GameObject _specialEffect;
    private GameObject _raven;
    private GameObject _cannonball;
    private GameObject _grenade;

    // Audio
    private AudioSource _attackAudio;
    private AudioClip _clipArrow;
    private AudioClip _clipIceSpike;
    private AudioClip _clipThunder;
    private AudioClip _clipFireball;
    private AudioClip _clipInspire;
    private AudioClip _clipPhoenix;
    private AudioClip _clipPiercingShot;
    private AudioClip _clipHeal;
    private AudioClip _clipLastPrayer;
    private AudioClip _clipShield;
    private AudioClip _clipMeteor;
    private AudioClip _clipPyromaniac;
    private AudioClip _clipRaven;
    private AudioClip _clipNightmare;
    private AudioClip _clipCannon;
    private AudioClip _clipGrenadeLaunch;
    private AudioClip _clipTornado;
    private AudioClip _clipEruption;
    private AudioClip _clipUltimate;
    
    // Function pointers
    private Action _standardAttack; 
    private Action _ultimateAttack;
    
    /// <summary>
    /// Team side, false for anything not tagged Player; used to pick the opposing team manager and
    /// to tell friend from foe among overlap hits.
    /// </summary>
    private bool isPlayer = true;

    /// <summary>
    /// Must be called once before Attack. The first shot waits one full attack interval from now.
    /// The dragon block runs after both initializers, so wyvern bindings replace the ones those
    /// chose.
    /// </summary>
    public void Init(DwarfCombat dwarfCombat, BodyAnimation bodyAnimation)
    {
        _dwarfCombat = dwarfCombat;
        _bodyAnimator = bodyAnimation;
        _dwarfStats = dwarfCombat.dwarfStats;
        _combatStats = dwarfCombat.combatStats;
        _nextShootTime = Time.time + _combatStats.GetCurrentAttackSpeed();
        _attackAudio = _dwarfCombat.GetComponentInChildren<AudioSource>();

        // Two-handed bows start already aiming at a random 10 to 50 degree angle, so the first
        // shot matches the arm pose.
        if (_dwarfStats.weaponType.Contains("Bow (2H)"))
        {
            _nextBowAngle = UnityEngine.Random.Range(10f, 50f);
            _bodyAnimator.RotateArms(_nextBowAngle, _combatStats.GetCurrentAttackSpeed(), false);
        }

        // Any tag other than Player puts this combatant on the enemy side.
        if (dwarfCombat.tag != "Player")
        {
            _direction = -1;
            isPlayer = false;
        }

        _specialEffect = Resources.Load("Prefabs/SpecialEffect") as GameObject;

        InitializeStandardAttackResources();
        InitializeUltimateAttackResources();

        // Trolls load the nightmare sound regardless of ultimate; the Nightmare case below loads
        // no clip, and Nightmare plays _clipNightmare.
        if (_dwarfStats.race == Dwarf.Race.Troll)
        {
            _clipNightmare = Resources.Load("Sounds/nightmare") as AudioClip;
        }

        // Dragons load the tornado prefab and the tornado and eruption sounds whatever their
        // ultimate is.
        if(_dwarfStats.race == Dwarf.Race.Dragon)
        {
            _clipTornado = Resources.Load("Sounds/tornado") as AudioClip;
            _clipEruption = Resources.Load("Sounds/eruption") as AudioClip;
            _tornado = Resources.Load("Combat/Prefabs/Tornado") as GameObject;

            // An Ice Wyvern replaces both bindings with avalanche variants: 3 spikes as its
            // standard attack and 10 as its ultimate.
            if (_dwarfStats.dwarfName.Contains("Ice Wyvern"))
            {
                _standardAttack = UseAvalancheIceWyvernStandard;
                _ultimateAttack = UseAvalancheIceWyvernUltimate;
            }

            // A Storm Wyvern replaces only the standard attack; its ultimate stays as
            // InitializeUltimateAttackResources chose it.
            if (_dwarfStats.dwarfName.Contains("Storm Wyvern"))
            {
                _standardAttack = UseThunderWyvern;
            }

        }

    }

    /// <summary>
    /// Maps the ultimate name to its action and loads only the prefabs and clips that action plays.
    /// Unmatched names, Avatar of Fire and Tornado bind DoNothing: Avatar of Fire acts through
    /// ShootFireball while its timer runs, and Tornado through ShootTornado from Attack.
    /// </summary>
    private void InitializeUltimateAttackResources()
    {
        switch (_dwarfStats.ultimate)
        {
            case "Arrowgance":
                _ultimateAttack = ShootArrowgance;
                break;
            case "Piercing Arrow":
                _piercingArrow = Resources.Load("Combat/Prefabs/PiercingArrow") as GameObject;
                _clipPiercingShot = Resources.Load("Sounds/piercing_shot") as AudioClip;
                _ultimateAttack = ShootPiercingArrow;
                break;
            case "Staggering Shot":
                _ultimateAttack = StaggeringShot;
                break;
            case "Stossgebet":
                _ultimateAttack = Stossgebet;
                break;
            case "Healing Rain":
                _ultimateAttack = HealingRain;
                break;
            case "Guardian":
                _clipShield = Resources.Load("Sounds/shield") as AudioClip;
                _ultimateAttack = Guardian;
                break;
            case "Phoenix":
                _phoenix = Resources.Load("Combat/Prefabs/Phoenix") as GameObject;
                _clipPhoenix = Resources.Load("Sounds/phoenix") as AudioClip;
                _ultimateAttack = ShootPhoenix;
                break;
            case "Pyromaniac":
                _clipPyromaniac = Resources.Load("Sounds/pyromaniac") as AudioClip;
                _ultimateAttack = Pyromaniac;
                break;
            case "Nightmare":
                _ultimateAttack = Nightmare;
                break;
            case "Thunderstorm":
                _ultimateAttack = Thunderstorm;
                break;
            case "Avalanche":
                _ultimateAttack = UseAvalanche;
                break;
            case "Eruption":
                _clipEruption = Resources.Load("Sounds/eruption") as AudioClip;
                _ultimateAttack = UseEruption;
                break;
            case "Inspire":
                _clipInspire = Resources.Load("Sounds/inspire") as AudioClip;
                _ultimateAttack = Inspire;
                break;
            case "Encouragement":
                // Encouragement reuses the inspire sound but stores it in _clipUltimate, which is
                // the field Encouragement plays.
                _clipUltimate = Resources.Load("Sounds/inspire") as AudioClip;
                _ultimateAttack = Encouragement;
                break;
            case "Gas Grenade":
                _grenade = Resources.Load("Combat/Prefabs/Grenade") as GameObject;
                _clipGrenadeLaunch = Resources.Load("Sounds/grenade_launch") as AudioClip;
                _ultimateAttack = ShootGasGrenade;
                break;
            case "Last Prayer":
                _clipLastPrayer = Resources.Load("Sounds/last_prayer") as AudioClip;
                _ultimateAttack = LastPrayerCast;
                break;
            case "Last Stand":
                // Last Stand likewise stores the last prayer sound in _clipUltimate for LastStand
                // to play.
                _clipUltimate = Resources.Load("Sounds/last_prayer") as AudioClip;
                _ultimateAttack = LastStandCast;
                break;
            case "Avatar of Fire":
                _clipMeteor = Resources.Load("Sounds/meteor") as AudioClip;
                _ultimateAttack = DoNothing;
                break;
            case "Tornado":
                _clipTornado = Resources.Load("Sounds/tornado") as AudioClip;
                _tornado = Resources.Load("Combat/Prefabs/Tornado") as GameObject;
                _ultimateAttack = DoNothing;
                break;
            default:
                _ultimateAttack = DoNothing;
                break;
        }
    }

    /// <summary>
    /// Placeholder binding, so _ultimateAttack can be invoked without a null check.
    /// </summary>
    private void DoNothing()
    {
        return;
    }

    /// <summary>
    /// Chooses the standard attack by substring tests on weaponType in a fixed order, so the first
    /// match wins: a name with both Bow and Cannon counts as a bow, and among staffs Holy is tested
    /// before Dark, Fire, Ember, Thunder and Ice.
    /// </summary>
    private void InitializeStandardAttackResources()
    {
        if (_dwarfStats.weaponType.Contains("Bow"))
        {
            _clipArrow = Resources.Load("Sounds/shoot_arrow") as AudioClip;
            _arrow = Resources.Load("Combat/Prefabs/Arrow") as GameObject;
            _standardAttack = ShootStandardArrow;
        }
        else if (_dwarfStats.weaponType.Contains("Cannon"))
        {
            _cannonball = Resources.Load("Combat/Prefabs/Cannonball") as GameObject;
            _clipCannon = Resources.Load("Sounds/cannon") as AudioClip;
            _standardAttack = ShootCannon;
        }
        else if (_dwarfStats.weaponType.Contains("Banner"))
        {
            _standardAttack = BannerHeal;
        }
        else if (_dwarfStats.weaponType.Contains("Staff"))
        {
            if (_dwarfStats.weaponType.Contains("Holy"))
            {
                _healOrb = Resources.Load("Combat/Prefabs/HealOrb") as GameObject;
                _clipHeal = Resources.Load("Sounds/heal") as AudioClip;
                _standardAttack = BasicHeal;
            }
            else if (_dwarfStats.weaponType.Contains("Dark"))
            {
                _raven = Resources.Load("Combat/Prefabs/Raven") as GameObject;
                _clipRaven = Resources.Load("Sounds/raven") as AudioClip;
                _standardAttack = ShootRaven;
            }
            else if (_dwarfStats.weaponType.Contains("Fire"))
            {
                _fireball = Resources.Load("Combat/Prefabs/Fireball") as GameObject;
                _clipFireball = Resources.Load("Sounds/fireball") as AudioClip;
                _standardAttack = ShootFireball;
            }
            else if (_dwarfStats.weaponType.Contains("Ember"))
            {
                _standardAttack = UseEmberStaff;
            }
            else if (_dwarfStats.weaponType.Contains("Thunder"))
            {
                _clipThunder = Resources.Load("Sounds/thunder") as AudioClip;
                _standardAttack = UseThunder;
            }
            else if (_dwarfStats.weaponType.Contains("Ice"))
            {
                _clipIceSpike = Resources.Load("Sounds/ice_spike") as AudioClip;
                _standardAttack = UseIceSpike;
            }
        }
    }

    /// <summary>
    /// Polled repeatedly. It returns early unless an enemy is within max range, outside min range,
    /// and the shot timer has expired. The timer is pushed forward before the ultimate and drunk
    /// checks, so a failed drunk shot still costs a full interval.
    /// </summary>
    public void Attack()
    {
        // The 0.1 margin widens the check slightly past the stat's maximum range.
        if (!_dwarfCombat.IsEnemyInRange(_dwarfStats.getMaxRange() + 0.1f))
        {
            return;
        }

        // Inside minimum range no normal shot is fired. Only a Tornado user can act here, through
        // ShootTornado; a dragon, which pays no mana for it, gets its tornadoes from DragonStorm.
        if (_dwarfCombat.IsEnemyInRange(_dwarfStats.getMinRange()))
        {
            if (_dwarfStats.ultimate == "Tornado" && _dwarfStats.race != Dwarf.Race.Dragon)
            {
                ShootTornado();
            }
            return;
        }

        var currentTime = Time.time;
        // An exact tie also waits; firing needs Time.time strictly past the deadline.
        if (currentTime <= _nextShootTime)
        {
            return;
        }
        
        // For example, at Time.time 10 with an attack speed of 1.5 the next shot is allowed only
        // after 11.5.
        _nextShootTime = Time.time + GetCurrentAttackSpeed();
        bool shouldAttack = true;

        // A prepared ultimate replaces the whole turn: no standard shot, no drunk roll and no mana
        // check happen.
        if (_dwarfCombat.isUltimateActive(_dwarfStats.ultimate))
        {
            UseUltimate();
            return;
        }

        // Drunk gives a 25% chance to lose the shot, shown as a red fail popup at the attacker's
        // position.
        if (_dwarfCombat.statusHandler.HasBuff(StatusHandler.Buff.Drunk) && UnityEngine.Random.Range(0f, 1f) < 0.25f)
        {
            shouldAttack = false;
            _dwarfCombat.popupHandler.DisplayText(_dwarfCombat.transform.position, "fail", Color.red);
        }

        // check if mana percentage is 100%, start ultimate prep
        if (shouldAttack)
        {
            // Full mana starts preparation, but the standard attack below still fires in this same
            // call. StartUltimatePrep overwrites the shot timer with its cast delay, and the
            // prepared ultimate then fires on a later Attack.
            if (_dwarfCombat.dwarfStats.isManaFull())
            {
                StartUltimatePrep();
            }
            // Pitch is randomized only when no clip is playing, so a sound still in progress keeps
            // its pitch.
            if (!_attackAudio.isPlaying)
            {
                _attackAudio.pitch = UnityEngine.Random.Range(0.9f, 1.1f);
            }
            _standardAttack();  
        }
    }

    /// <summary>
    /// Fires one arrow, then rolls secondArrowChance as a percentage for a second one; for example,
    /// a stat of 20 gives a 0.2 chance. The second arrow flies at whatever angle the first call
    /// left in _nextBowAngle.
    /// </summary>
    private void ShootStandardArrow()
    {
        ShootArrow(16);

        if (UnityEngine.Random.Range(0f, 1f) < _dwarfStats.secondaryStats["secondArrowChance"]/100f)
        {
            ShootArrow(16);
        }
    }

    /// <summary>
    /// Fires seven arrows at force 20. ShootArrow keeps the angle only while _dwarfCombat reports
    /// the ultimate active, and the random force terms spread the volley. A fresh angle is drawn
    /// afterwards and the arms turn toward it.
    /// </summary>
    private void ShootArrowgance()
    {
        for (int i = 0; i < 7; i++)
        {
            ShootArrow(20, Projectile.ProjectileType.Arrowgance);
        }

        _nextBowAngle = UnityEngine.Random.Range(10f, 50f);
        float rot = _nextBowAngle - _bodyAnimator.GetOffhandRotation();
        _bodyAnimator.RotateArms(rot, GetCurrentAttackSpeed(), false);
    }

    /// <summary>
    /// Splits forceScale into x and y by _nextBowAngle and adds jitter. Example: at angle 30 and
    /// scale 16, x = 16·cos30 ≈ 13.86 and y = 8; then x gains 0 to 5 in the firing direction and y
    /// gains 5 to 10, so the arc is always lifted above the pure angle.
    /// </summary>
    private void ShootArrow(float forceScale, Projectile.ProjectileType projectileType = Projectile.ProjectileType.Arrow)
    {
        _attackAudio.clip = _clipArrow;
        _attackAudio.Play();

        Vector3 direction = new Vector3(0, 0, 1);
        // Rotation about the z axis turns the sprite to the launch angle; this rotation is not
        // mirrored for the enemy side.
        Quaternion rotation = Quaternion.AngleAxis(_nextBowAngle, direction);
        GameObject newArrow = Instantiate(_arrow, _dwarfCombat.transform.position, rotation);

        Vector2 force;
        force.x = _direction * forceScale * Mathf.Cos(_nextBowAngle * Mathf.PI / 180);
        force.y = forceScale * Mathf.Sin(_nextBowAngle * Mathf.PI / 180);

        // With _direction at -1 the range runs from 0 to -5, so the horizontal jitter always
        // points forward.
        force.x += UnityEngine.Random.Range(0f, _direction * 5f);
        force.y += UnityEngine.Random.Range(5f, 10f);

        if (_direction < 0)
        {
            // Enemy projectiles go to the ArrowEnemy layer; player projectiles keep the prefab's
            // layer.
            newArrow.layer = LayerMask.NameToLayer("ArrowEnemy");
        }

        newArrow.GetComponent<ArrowBehaviour>().combatOrigin = _dwarfCombat;
        newArrow.GetComponent<Rigidbody2D>().AddForce(force);
        newArrow.GetComponent<ArrowBehaviour>().projectileType = projectileType;

        // While the ultimate reports active, the angle is held so preparation poses are not
        // overwritten. The arm then rotates toward the target angle, measured relative to its
        // current offhand rotation, over one attack interval.
        if (!_dwarfCombat.isUltimateActive(_dwarfStats.ultimate))
        {
            _nextBowAngle = UnityEngine.Random.Range(10f, 50f);
        }
        float rot = _nextBowAngle - _bodyAnimator.GetOffhandRotation();
        _bodyAnimator.RotateArms(rot, GetCurrentAttackSpeed(), false);
    }

    /// <summary>
    /// Fixed 70 degree lob at speed 30: x = 30·cos70 ≈ 10.26 and y = 30·sin70 ≈ 28.19, each plus 0
    /// to 5 of jitter. It sets no arm pose and leaves _nextBowAngle alone.
    /// </summary>
    private void ShootGasGrenade()
    {
        _attackAudio.clip = _clipGrenadeLaunch;
        _attackAudio.Play();

        float GRENADE_ANGLE = 70;
        float GRENADE_SPEED = 30f;

        Vector3 direction = new Vector3(0, 0, 1);
        Quaternion rotation = Quaternion.AngleAxis(GRENADE_ANGLE, direction);
        GameObject newGrenade = Instantiate(_grenade, _dwarfCombat.transform.position, rotation);

        Vector2 force;
        force.x = _direction * GRENADE_SPEED * Mathf.Cos(GRENADE_ANGLE * Mathf.PI / 180);
        force.y = GRENADE_SPEED * Mathf.Sin(GRENADE_ANGLE * Mathf.PI / 180);

        force.x += UnityEngine.Random.Range(0f, _direction * 5f);
        force.y += UnityEngine.Random.Range(0f, 5f);

        if (_direction < 0)
        {
            newGrenade.layer = LayerMask.NameToLayer("ArrowEnemy");
        }

        newGrenade.GetComponent<GrenadeBehaviour>().combatOrigin = _dwarfCombat;
        newGrenade.GetComponent<Rigidbody2D>().AddForce(force);
    }

    /// <summary>
    /// Flat shot with no rotation and a forward-only force of 25, launched 0.15 below the body. The
    /// arrow is tagged StaggeringShot for ArrowBehaviour, and afterwards the bow angle is redrawn.
    /// </summary>
    private void StaggeringShot()
    {
        // forward shot that deals damage and interrupts
        float arrowSpeed = 25;
        _attackAudio.clip = _clipArrow;
        _attackAudio.Play();

        Vector2 position = _dwarfCombat.transform.position;
        position.y -= 0.15f;
        GameObject newArrow = UnityEngine.Object.Instantiate(_arrow, position, Quaternion.identity);

        Vector2 force = new Vector2(_direction * arrowSpeed, 0f);

        if (_direction < 0)
        {
            newArrow.layer = LayerMask.NameToLayer("ArrowEnemy");
        }

        newArrow.GetComponent<ArrowBehaviour>().combatOrigin = _dwarfCombat;
        newArrow.GetComponent<ArrowBehaviour>().projectileType = Projectile.ProjectileType.StaggeringShot;
        newArrow.GetComponent<Rigidbody2D>().AddForce(force);

        _nextBowAngle = UnityEngine.Random.Range(10f, 50f);
        float rot = _nextBowAngle - _bodyAnimator.GetOffhandRotation();
        _bodyAnimator.RotateArms(rot, GetCurrentAttackSpeed(), false);
    }

    /// <summary>
    /// Heals the ally the team manager reports as lowest on health, using the heal amount and a
    /// crit roll. When no ally is found it returns quietly, after the arm pose has already started.
    /// </summary>
    private void BasicHeal()
    {
        if (!_dwarfCombat.isUltimateActive(_dwarfStats.ultimate))
        {
            _bodyAnimator.RotateShoulder(-20f);
            _bodyAnimator.RotateArms(20f, GetCurrentAttackSpeed(), true);
        }
    
        DwarfCombat target = _dwarfCombat.teamManager.FindLowestHealthAlly(false, false);

        if (target == null)
        {
            return;
        }

        target.ReceiveHealing(_combatStats.GetHealAmount(), _combatStats.IsCriticalHit(), _dwarfCombat, "autoAttack");
        target.Flash(Color.yellow);
        Vector2 effectPos = target.transform.position;
        effectPos.x -= 0.1f * _direction;
        // The effect sits 0.1 toward the caster's side of the target and is parented to the target
        // so it moves with it.
        GameObject fx = Instantiate(_specialEffect, effectPos, Quaternion.identity);
        SpecialEffectBehavior fxBehav = fx.GetComponent<SpecialEffectBehavior>();
        fx.transform.parent = target.transform;
        fxBehav.specialEffectName = "holy_heal";
        fxBehav.fadeTime = 1.5f;

        if(_direction < 0)
        {
            fxBehav.GetComponent<SpriteRenderer>().flipX = true;
        }

    }

    /// <summary>
    /// While Avatar of Fire's timer runs, every fireball becomes a meteor on the frontline opponent
    /// and nothing else is fired.
    /// </summary>
    private void ShootFireball()
    {
        if (_dwarfCombat.isUltimateTimerActive("Avatar of Fire"))
        {
            _bodyAnimator.RotateShoulder(-20f);
            _bodyAnimator.RotateArms(20f, GetCurrentAttackSpeed(), true);

            DwarfCombat target = BattleManager.Instance.GetTeamManagerOpponent(isPlayer).FindFrontline(true);
            ShootMeteor(target);
            return;
        }
        if (!_dwarfCombat.isUltimateActive(_dwarfStats.ultimate))
        {
            _bodyAnimator.RotateShoulder(-20f);
            _bodyAnimator.RotateArms(20f, GetCurrentAttackSpeed(), true);
        }

        float FIREBALL_SPEED = 10f; 
        _attackAudio.clip = _clipFireball;
        _attackAudio.Play();

        Vector2 position = _dwarfCombat.transform.position;
        // Horizontal force 10 plus 0 to 4, so 10 to 14 in the firing direction, launched 0.1 below
        // the body.
        Vector2 force = new Vector2(_direction * FIREBALL_SPEED, 0f);
        force.x += _direction * UnityEngine.Random.Range(0f, 4f);
        position.y -= 0.1f;

        GameObject newFireball = Instantiate(_fireball, position, _dwarfCombat.transform.rotation);
        

        if (_direction < 0)
        {
            newFireball.layer = LayerMask.NameToLayer("ArrowEnemy");
            newFireball.GetComponent<SpriteRenderer>().flipX = true;
        }

        newFireball.GetComponent<StraightProjectileBehaviour>().combatOrigin = _dwarfCombat;
        newFireball.GetComponent<Rigidbody2D>().AddForce(force);
    }

    /// <summary>
    /// Spawns the raven slightly below the body with the caster's rotation; no force is applied
    /// here.
    /// </summary>
    public void ShootRaven()
    {
        if (!_dwarfCombat.isUltimateActive(_dwarfStats.ultimate))
        {
            _bodyAnimator.RotateShoulder(-20f);
            _bodyAnimator.RotateArms(20f, GetCurrentAttackSpeed(), true);
        }

        _attackAudio.clip = _clipRaven;
        _attackAudio.Play();

        Vector2 position = _dwarfCombat.transform.position;
        position.y -= 0.1f;
        GameObject newRaven = Instantiate(_raven, position, _dwarfCombat.transform.rotation);

        if (_direction < 0)
        {
            newRaven.layer = LayerMask.NameToLayer("ArrowEnemy");
            newRaven.GetComponent<SpriteRenderer>().flipX = true;
        }

        newRaven.GetComponent<RavenProjectileBehaviour>().combatOrigin = _dwarfCombat;
    }

    /// <summary>
    /// Does nothing while cannonTimer is below 2, and Attack has already advanced the shot timer by
    /// then. The ball starts 0.16 ahead of and 0.24 below the body with a force of 20.
    /// </summary>
    public void ShootCannon()
    {
        if (_dwarfCombat.cannonTimer < 2)
        {
            return;
        }

        _attackAudio.clip = _clipCannon;
        _attackAudio.Play();
        _bodyAnimator.AttackCannon(GetCurrentAttackSpeed());

        Vector2 position = _dwarfCombat.transform.position;
        Vector2 force = new Vector2(_direction * 20f, 0f);
        position.y -= 0.24f;
        position.x += _direction * 0.16f;

        GameObject newCannonball = Instantiate(_cannonball, position, _dwarfCombat.transform.rotation);

        if (_direction < 0)
        {
            newCannonball.layer = LayerMask.NameToLayer("ArrowEnemy");
            newCannonball.GetComponent<SpriteRenderer>().flipX = true;
        }

        newCannonball.GetComponent<CannonballBehaviour>().combatOrigin = _dwarfCombat;
        newCannonball.GetComponent<Rigidbody2D>().AddForce(force);
    }

    /// <summary>
    /// Heals every living dwarf on the caster's side whose collider lies within 0.5 of the caster,
    /// the caster included when its own collider overlaps. Each heal is a twentieth of the target's
    /// own max health, so 200 max health heals 10, and it never crits.
    /// </summary>
    private void BannerHeal()
    {
        if (!_dwarfCombat.isUltimateActive(_dwarfStats.ultimate))
        {
            _bodyAnimator.RotateShoulder(20f);
            _bodyAnimator.RotateArms(-20f, GetCurrentAttackSpeed(), true);
        }
                
        float range = 0.5f;
        // Find any ally characters within range
        Collider2D[] colliders = Physics2D.OverlapCircleAll(_dwarfCombat.transform.position, range);
        foreach (Collider2D collider in colliders)
        {
            DwarfCombat possibleTarget = collider.GetComponent<DwarfCombat>();
            if (possibleTarget == null || possibleTarget.dwarfStats.isDead)
            {
                continue;
            }
            // The two checks below heal only when both are players or both are not.
            bool possibleTargetIsPlayer = possibleTarget.isPlayer;

            float healRes = possibleTarget.dwarfStats.getMaxHealth() / 20f;

            
            // check if this dwarf is a player and target is a player, or is an enemy and a target is an enemy
            if (isPlayer && possibleTargetIsPlayer)
            {
                possibleTarget.ReceiveHealing(healRes, false, _dwarfCombat, "autoAttack");
            }
            if (!isPlayer && !possibleTargetIsPlayer)
            {
                possibleTarget.ReceiveHealing(healRes, false, _dwarfCombat, "autoAttack");
            }
            
        }
    }

    /// <summary>
    /// Applies Burning with 10 to the opponent FindEmberTarget picks. A dragon asks for a second
    /// target and burns it too, while other casters only get the arm pose. The skill tree signal is
    /// sent once per call, and for a dragon only if the second target was found.
    /// </summary>
    private void UseEmberStaff()
    {
        DwarfCombat target = BattleManager.Instance.GetTeamManagerOpponent(isPlayer).FindEmberTarget(_dwarfCombat);
        if (target == null)
        {
            return;
        }

        target.statusHandler.ApplyDebuff(StatusHandler.Debuff.Burning, 10f, _dwarfCombat);

        if (_dwarfStats.race == Dwarf.Race.Dragon)
        {
            // Dragons are animated by BodyAnimationDragon, which supplies AttackRanged; the wyvern
            // methods below cast the same way.
            BodyAnimationDragon wyvernBodyAnim = (BodyAnimationDragon) _bodyAnimator;
            wyvernBodyAnim.AttackRanged();

            // Find another target, allows ember to go through a crowd
            target = BattleManager.Instance.GetTeamManagerOpponent(isPlayer).FindEmberTarget(_dwarfCombat);
            if (target == null)
            {
                return;
            }

            target.statusHandler.ApplyDebuff(StatusHandler.Debuff.Burning, 10f, _dwarfCombat);
        }
        else
        {
            _bodyAnimator.RotateShoulder(-20f);
            _bodyAnimator.RotateArms(20f, GetCurrentAttackSpeed(), true);
        }
        

        _dwarfCombat.teamManager.skillTreeEffects?.SignalDebuffApplied(_dwarfCombat, StatusHandler.Debuff.Burning);
    }

    /// <summary>
    /// Thunder staff attack: arm pose unless the ultimate reports active, then one Thunder on the
    /// opponent FindThunderTarget returns. A null target makes Thunder return at once.
    /// </summary>
    private void UseThunder()
    {
        if (!_dwarfCombat.isUltimateActive(_dwarfStats.ultimate))
        {
            _bodyAnimator.RotateShoulder(-20f);
            _bodyAnimator.RotateArms(20f, GetCurrentAttackSpeed(), true);
        }

        DwarfCombat target = BattleManager.Instance.GetTeamManagerOpponent(isPlayer).FindThunderTarget();
        Thunder(target);
    }

    /// <summary>
    /// Storm Wyvern's standard attack: the dragon's ranged animation, then the same Thunder strike
    /// a thunder staff uses.
    /// </summary>
    private void UseThunderWyvern()
    {
        BodyAnimationDragon wyvernBodyAnim = (BodyAnimationDragon)_bodyAnimator;
        wyvernBodyAnim.AttackRanged();

        DwarfCombat target = BattleManager.Instance.GetTeamManagerOpponent(isPlayer).FindThunderTarget();
        Thunder(target);
    }

    /// <summary>
    /// Instant strike with no projectile: the target is flashed, lightning is drawn at its center,
    /// and damage is applied directly. Knockback scales with intelligence, so 20 intelligence gives
    /// (30, 40), with x mirrored for the enemy side. The ultimate name tags the damage, as
    /// Thunderstorm does.
    /// </summary>
    public void Thunder(DwarfCombat target, string ultimate="None")
    {
        if (target == null)
        {
            return;
        }
        _attackAudio.clip = _clipThunder;
        _attackAudio.Play();

        Vector2 force = new Vector2(_dwarfStats.intelligence * 1.5f, _dwarfStats.intelligence * 2f);
        force.x *= _direction;
        target.Flash(Color.white);
        Vector2 effectPos = target.transform.position;
        effectPos += target.GetCenterOffset();
        SpecialEffectBehavior fxBehav = Instantiate(_specialEffect, effectPos, Quaternion.identity).GetComponent<SpecialEffectBehavior>();
        fxBehav.specialEffectName = "lightning";
        if (_direction < 0)
        {
            fxBehav.GetComponent<SpriteRenderer>().flipX = true;
        }

        DamageAndEffectContainer container = new DamageAndEffectContainer();
        container.dmg = _combatStats.GetBaseAttackAmount();
        container.ultimate = ultimate;
        container.crit = _combatStats.IsCriticalHit();
        container.damageType = DamageAndEffectContainer.DamageType.Thunder;
        container.attacker = _dwarfCombat;
        container.debuffs.Add(StatusHandler.Debuff.Shocked, new List<float> { 0.1f, 5f });
        container.impactForce = force;

        // Skill tree effects may add to the container, so this call has to come before the damage
        // is applied.
        _dwarfCombat.teamManager.skillTreeEffects?.AddRangedAttackEffects(container);
        target.ReceiveDamage(container, true, false);

        // The struck target then regains mana by its own manaRestoreOnThunder value.
        target.RestoreMana(target.dwarfStats.manaRestoreOnThunder);
    }


    /// <summary>
    /// Hands the whole effect to the team manager and snaps the arms in 0.1 seconds; HealingRain
    /// follows the same pattern.
    /// </summary>
    private void Stossgebet()
    {
        _dwarfCombat.teamManager.Stossgebet(_dwarfCombat);
        _bodyAnimator.RotateArms(-45f, 0.1f, true);
    }

    private void HealingRain()
    {
        _dwarfCombat.teamManager.HealingRain(_dwarfCombat);
         _bodyAnimator.RotateArms(-45f, 0.1f, true);
    }

    /// <summary>
    /// The strikes are spread over time by a coroutine on _dwarfCombat, while the arm pose changes
    /// at once.
    /// </summary>
    private void Thunderstorm()
    {
        _dwarfCombat.StartCoroutine(ThunderstormRoutine());
        _bodyAnimator.RotateArms(-45f, 0.1f, true);
    }

    /// <summary>
    /// Strikes numTargets times within about one second, with an interval of 1 / numTargets; for
    /// example, 4 targets strike every 0.25 seconds. With zero targets the loop never runs.
    /// </summary>
    private System.Collections.IEnumerator ThunderstormRoutine()
    {
        var timeForAllThunders = 1f; 
        float thunderstormInterval = timeForAllThunders / _dwarfStats.numTargets;

        for (int i = 0; i < _dwarfStats.numTargets; i++)
        {
            // A target is sought first with the first flag true, then with it false as a fallback.
            // A step with no target is skipped but still waits its interval.
            DwarfCombat target = BattleManager.Instance.GetTeamManagerOpponent(isPlayer).FindThunderstormTarget(_dwarfCombat, true, true);
            // Check if a target was found
            if (target == null)
            {
                target = BattleManager.Instance.GetTeamManagerOpponent(isPlayer).FindThunderstormTarget(_dwarfCombat, false, true);
            }
            
            // Check if a target is found and then call the Thunder function
            
            if (target != null)
            {
                Thunder(target, "Thunderstorm");
            }
            
            yield return new WaitForSeconds(thunderstormInterval);
        }
    }

    /// <summary>
    /// Plays the sound and shows the meteor at the target's center now. The coroutine deals damage
    /// 0.2 seconds later at that fixed point, so a target that has moved away is not hit.
    /// </summary>
    public void ShootMeteor(DwarfCombat target)
    {
        if (target == null)
        {
            return;
        }
        _attackAudio.clip = _clipMeteor;
        _attackAudio.Play();
        Vector2 effectPos = target.transform.position;
        effectPos += target.GetCenterOffset();
        SpecialEffectBehavior fxBehav = Instantiate(_specialEffect, effectPos, Quaternion.identity).GetComponent<SpecialEffectBehavior>();
        fxBehav.specialEffectName = "meteor";
        if (!isPlayer)
        {
            fxBehav.GetComponent<SpriteRenderer>().flipX = true;
        }


        _dwarfCombat.StartCoroutine(MeteorRoutine(effectPos));

    }



    /// <summary>
    /// Hits every opposing dwarf whose collider overlaps a 0.4 circle around the spot. Knockback is
    /// (150 + 1.5·int, 200 + 1.5·int), so 20 intelligence gives (180, 230), with x mirrored for the
    /// enemy side.
    /// </summary>
    private System.Collections.IEnumerator MeteorRoutine(Vector2 pos)
    {
        yield return new WaitForSeconds(0.2f);

        DwarfCombat target = null;

        float colliderRadius = 0.4f;
        // Find any dwarfs within a radius of the hit spot
        Collider2D[] colliders = Physics2D.OverlapCircleAll(pos, colliderRadius);

        // Loop through each collider and check if it is a dwarf
        foreach (Collider2D collider in colliders)
        {
            if (collider.GetComponent<DwarfCombat>() != null)
            {
                bool enemyIsPlayer = collider.GetComponent<DwarfCombat>().isPlayer;

                target = null;
                if (isPlayer && !enemyIsPlayer)
                {
                    target = collider.GetComponent<DwarfCombat>();
                }

                if (!isPlayer && enemyIsPlayer)
                {
                    target = collider.GetComponent<DwarfCombat>();
                }

                if (target != null)
                {
                    target.Flash(Color.black);
                    float baseForce = _dwarfStats.intelligence;
                    Vector2 force = new Vector2(150f + (baseForce * 1.5f), 200f + (baseForce * 1.5f));
                    force.x *= _direction;

                    DamageAndEffectContainer container = new DamageAndEffectContainer();
                    container.dmg = _combatStats.GetBaseAttackAmount();
                    container.ultimate = "Avatar of Fire"; 
                    container.crit = _combatStats.IsCriticalHit();
                    container.damageType = DamageAndEffectContainer.DamageType.Fire;
                    container.attacker = _dwarfCombat;
                    container.debuffs.Add(StatusHandler.Debuff.Burning, new List<float> { 0.25f, 10f });
                    container.impactForce = force;

                    target.ReceiveDamage(container, true, true);
                }
            }
        }
    }

    /// <summary>
    /// Immediate ice hit on the frontline opponent: stops its forward movement, flashes it, shows a
    /// spike, and deals base attack with Frozen, using the same knockback formula as the meteor.
    /// The sound plays even when no target is found.
    /// </summary>
    private void UseIceSpike()
    {
        if (!_dwarfCombat.isUltimateActive(_dwarfStats.ultimate))
        {
            _bodyAnimator.RotateShoulder(-20f);
            _bodyAnimator.RotateArms(20f, GetCurrentAttackSpeed(), true);
        }
        _attackAudio.clip = _clipIceSpike;
        _attackAudio.Play();

        DwarfCombat target = BattleManager.Instance.GetTeamManagerOpponent(isPlayer).FindFrontline(true);
        if (target == null)
        {
            return;
        }

        target.Flash(Color.white);
        target.StopForwardMovement();
        Vector2 effectPos = target.transform.position;
        effectPos += target.GetCenterOffset();
        SpecialEffectBehavior fxBehav = Instantiate(_specialEffect, effectPos, Quaternion.identity).GetComponent<SpecialEffectBehavior>();
        fxBehav.specialEffectName = "ice_spike";
        fxBehav.fadeTime = 1.5f;
        if (!isPlayer)
        {
            fxBehav.GetComponent<SpriteRenderer>().flipX = true;
        }

        float baseForce = _dwarfStats.intelligence;
        Vector2 force = new Vector2(150f + (baseForce * 1.5f), 200f + (baseForce * 1.5f));
        force.x *= _direction;

        DamageAndEffectContainer container = new DamageAndEffectContainer();
        container.dmg = _combatStats.GetBaseAttackAmount();
        container.crit = _combatStats.IsCriticalHit();
        container.damageType = DamageAndEffectContainer.DamageType.Ice;
        container.attacker = _dwarfCombat;
        container.debuffs.Add(StatusHandler.Debuff.Frozen, new List<float> {0.1f,2.5f} );
        container.impactForce = force;

        _dwarfCombat.teamManager.skillTreeEffects?.AddRangedAttackEffects(container);
        target.ReceiveDamage(container, true, true);
    }

    /// <summary>
    /// Three spikes starting from the frontline target's center. Both the spikes and the dragon's
    /// ranged animation happen only when a target exists.
    /// </summary>
    private void UseAvalancheIceWyvernStandard()
    {
        DwarfCombat target = BattleManager.Instance.GetTeamManagerOpponent(isPlayer).FindFrontline(true);

        if (target != null)
        {
            BodyAnimationDragon wyvernBodyAnim = (BodyAnimationDragon)_bodyAnimator;
            wyvernBodyAnim.AttackRanged();

            Vector2 pos = target.transform.position;
            pos += target.GetCenterOffset(); 

            _dwarfCombat.StartCoroutine(AvalancheRoutine(pos, 3));
        }
    }

    /// <summary>
    /// Ten spikes from the frontline target; the arm reset runs even when no target is found.
    /// </summary>
    private void UseAvalancheIceWyvernUltimate()
    {
        DwarfCombat target = BattleManager.Instance.GetTeamManagerOpponent(isPlayer).FindFrontline(true);

        if (target != null)
        {
            Vector2 pos = target.transform.position;
            pos += target.GetCenterOffset();

            _dwarfCombat.StartCoroutine(AvalancheRoutine(pos, 10));
        }

        _bodyAnimator.RotateArms(-45f, 0.1f, true);

    }

    /// <summary>
    /// Five spikes for the Avalanche ultimate; the arm reset runs with or without a target.
    /// </summary>
    private void UseAvalanche()
    {
        
        DwarfCombat target = BattleManager.Instance.GetTeamManagerOpponent(isPlayer).FindFrontline(true);

        if (target != null)
        {
            Vector2 pos = target.transform.position;
            pos += target.GetCenterOffset();
            
            _dwarfCombat.StartCoroutine(AvalancheRoutine(pos, 5));
        }

        _bodyAnimator.RotateArms(-45f, 0.1f, true);
    }

    /// <summary>
    /// Each step hits every opposing dwarf in a 0.2 circle, shows a spike, moves 0.24 forward and
    /// waits 0.2 seconds, so 5 spikes reach 0.96 past the first spot over 1 second. Circles 0.24
    /// apart with radius 0.2 overlap, so one dwarf can be hit by consecutive spikes. Damage uses
    /// the ultimate amount and the Avalanche tag for every caller, the wyvern standard attack
    /// included.
    /// </summary>
    private System.Collections.IEnumerator AvalancheRoutine(Vector2 pos, int numSpikes)
    {
        DwarfCombat target = null;

        for (int i = 0; i < numSpikes; i++)
        {
            float colliderRadius = 0.2f;
            // Find any dwarfs within a radius of the hit spot
            Collider2D[] colliders = Physics2D.OverlapCircleAll(pos, colliderRadius);

            // Loop through each collider and check if it is a dwarf
            foreach (Collider2D collider in colliders)
            {
                DwarfCombat possibleTarget = collider.GetComponent<DwarfCombat>();
                if (possibleTarget != null)
                {
                    bool enemyIsPlayer = possibleTarget.isPlayer;

                    // Cleared for each collider, so a foe found earlier is not hit again when the
                    // current collider belongs to an ally.
                    target = null;
                    if (isPlayer && !enemyIsPlayer)
                    {
                        target = possibleTarget;
                    }

                    if (!isPlayer && enemyIsPlayer)
                    {
                        target = possibleTarget;
                    }
                    if (target != null)
                    {
                        target.Flash(Color.white);
                        target.StopForwardMovement();

                        float baseForce = _dwarfStats.intelligence;
                        Vector2 force = new Vector2(150f + (baseForce * 1.5f), 200f + (baseForce * 1.5f));
                        force.x *= _direction;
                        DamageAndEffectContainer container = new DamageAndEffectContainer();
                        container.dmg = _combatStats.GetUltimateAmount(); // Note the ultimate value applies
                        container.ultimate = "Avalanche"; 
                        container.crit = _combatStats.IsCriticalHit();
                        container.damageType = DamageAndEffectContainer.DamageType.Ice;
                        container.attacker = _dwarfCombat;
                        container.debuffs.Add(StatusHandler.Debuff.Frozen, new List<float> { 0.1f, 2.5f });
                        container.impactForce = force;

                        _dwarfCombat.teamManager.skillTreeEffects?.AddRangedAttackEffects(container);
                        target.ReceiveDamage(container, true, true);
                    }

                     
                }
            }

            // Play ice spike animation at pos
            _attackAudio.clip = _clipIceSpike;
            _attackAudio.Play();
            SpecialEffectBehavior fxBehav = Instantiate(_specialEffect, pos, Quaternion.identity).GetComponent<SpecialEffectBehavior>();
            fxBehav.specialEffectName = "ice_spike";
            fxBehav.fadeTime = 1.5f;
            if (!isPlayer)
            {
                fxBehav.GetComponent<SpriteRenderer>().flipX = true;
            }

            // Update values for next iteration
            pos.x += _direction * 0.24f; // adjust to fit sprite width

            yield return new WaitForSeconds(0.2f);
        }

    }


    // Same as Avalanche but plays different animation
    private void UseEruption()
    {
        // Five eruptions marching forward from the frontline opponent's center; without a target,
        // only the arm reset happens.
        DwarfCombat target = BattleManager.Instance.GetTeamManagerOpponent(isPlayer).FindFrontline(true);

        if (target != null)
        {
            Vector2 pos = target.transform.position;
            pos += target.GetCenterOffset();

            _dwarfCombat.StartCoroutine(EruptionRoutine(pos));
        }
        _bodyAnimator.RotateArms(-45f, 0.1f, true);
    }


   
    /// <summary>
    /// Works like AvalancheRoutine, but hits are tested at collisionPos while the effect is drawn
    /// 0.25 higher. Each of the 5 steps moves both points 0.4 forward and waits 0.25 seconds,
    /// spanning 1.6 over 1.25 seconds. Knockback is straight up, 300 + 2·int (340 at 20
    /// intelligence), so mirroring its zero x has no effect.
    /// </summary>
    private System.Collections.IEnumerator EruptionRoutine(Vector2 pos)
    {
        DwarfCombat target = null;
        Vector2 collisionPos = new Vector2(pos.x, pos.y);

        // Move pos up a quarter so that it doesn't touch the ground
        pos.y += 0.25f;

        for (int i = 0; i < 5; i++)
        {
            float colliderRadius = 0.25f;
            // Find any dwarfs within a radius of the hit spot
            Collider2D[] colliders = Physics2D.OverlapCircleAll(collisionPos, colliderRadius);

            // Loop through each collider and check if it is a dwarf
            foreach (Collider2D collider in colliders)
            {
                DwarfCombat possibleTarget = collider.GetComponent<DwarfCombat>();
                if (possibleTarget != null)
                {
                    bool enemyIsPlayer = possibleTarget.isPlayer;

                    target = null;
                    if (isPlayer && !enemyIsPlayer)
                    {
                        target = possibleTarget;
                    }

                    if (!isPlayer && enemyIsPlayer)
                    {
                        target = possibleTarget;
                    }
                    if (target != null)
                    {
                        target.Flash(Color.white);
                        target.StopForwardMovement();

                        float baseForce = _dwarfStats.intelligence;
                        Vector2 force = new Vector2(0, 300f + (baseForce * 2f));
                        force.x *= _direction;
                        DamageAndEffectContainer container = new DamageAndEffectContainer();
                        container.dmg = _combatStats.GetUltimateAmount(); // Note the ultimate value applies
                        container.ultimate = "Eruption";
                        container.crit = _combatStats.IsCriticalHit();
                        container.damageType = DamageAndEffectContainer.DamageType.Fire;
                        container.attacker = _dwarfCombat;
                        container.debuffs.Add(StatusHandler.Debuff.Burning, new List<float> { 0.3f, 10f });
                        container.impactForce = force;

                        _dwarfCombat.teamManager.skillTreeEffects?.AddRangedAttackEffects(container);
                        target.ReceiveDamage(container, true, true);
                    }


                }
                
            }

            // Play eruption animation at pos
            _attackAudio.clip = _clipEruption;
            _attackAudio.Play();
            SpecialEffectBehavior fxBehav = Instantiate(_specialEffect, pos, Quaternion.identity).GetComponent<SpecialEffectBehavior>();
            fxBehav.specialEffectName = "eruption";
            if (!isPlayer)
            {
                fxBehav.GetComponent<SpriteRenderer>().flipX = true;
            }

            // Update values for next iteration
            pos.x += _direction * 0.4f; // adjust to fit sprite width
            collisionPos.x += _direction * 0.4f;

            yield return new WaitForSeconds(0.25f);
        }

    }


    /// <summary>
    /// Horizontal force of 20 from the body center, after which the arms snap back in 0.1 seconds.
    /// </summary>
    private void ShootPhoenix()
    {
        _attackAudio.clip = _clipPhoenix;
        _attackAudio.Play();

        Vector2 position = _dwarfCombat.transform.position;
        Vector2 force = new Vector2(_direction * 20, 0f);

        GameObject newPhoenix = Instantiate(_phoenix, position, _dwarfCombat.transform.rotation);

        if (_direction < 0)
        {
            newPhoenix.layer = LayerMask.NameToLayer("ArrowEnemy");
            newPhoenix.GetComponent<SpriteRenderer>().flipX = true;
        }

        newPhoenix.GetComponent<PiercingProjectileBehaviour>().combatOrigin = _dwarfCombat;
        newPhoenix.GetComponent<Rigidbody2D>().AddForce(force);

        _bodyAnimator.RotateArms(-45f, 0.1f, true);
    }

    public void ShootTornado()
    {
        // Reached through Attack whenever an enemy is inside minimum range, by dragons through
        // DragonStorm only. Non-dragons fire only at full mana, and 0.9999 allows for float error.
        // Dragons always fire and never pay mana for it.
        if (_dwarfStats.getManaPerc() < 0.9999f && _dwarfStats.race != Dwarf.Race.Dragon)
        {
            return;
        }

        _attackAudio.clip = _clipTornado;
        _attackAudio.Play();

        Vector2 position = _dwarfCombat.transform.position;
        // A slow horizontal push of 8, compared with 20 for cannonballs and phoenixes.
        Vector2 force = new Vector2(_direction * 8, 0f);

        GameObject newTornado = Instantiate(_tornado, position, _dwarfCombat.transform.rotation);

        if (_direction < 0)
        {
            newTornado.layer = LayerMask.NameToLayer("ArrowEnemy");
            newTornado.GetComponent<SpriteRenderer>().flipX = true;
        }

        newTornado.GetComponent<TornadoBehaviour>().combatOrigin = _dwarfCombat;
        newTornado.GetComponent<Rigidbody2D>().AddForce(force);

        // Firing also consumes the ultimate for non-dragons: arm pose, shot timer reset, mana set
        // to 0 and the use signalled, so the next tornado needs full mana again.
        if (_dwarfStats.race != Dwarf.Race.Dragon)
        {
            _bodyAnimator.RotateShoulder(30f);
            _bodyAnimator.RotateArms(-30f, GetCurrentAttackSpeed() - 0.25f, true);

            this.ResetShootTimer();
            _dwarfStats.SetCurrentMana(0);
            _dwarfCombat.SignalUltimateUse();
        }
        
    }

    /// <summary>
    /// Flat shot with a force of 35, the strongest launch in this class, fired 0.15 below the body;
    /// the bow angle is redrawn afterwards.
    /// </summary>
    private void ShootPiercingArrow()
    {
        _attackAudio.clip = _clipPiercingShot;
        _attackAudio.Play();

        Vector2 position = _dwarfCombat.transform.position;
        position.y -= 0.15f;
        Vector2 force = new Vector2(_direction * 35, 0f);

        GameObject piercingArrow = Instantiate(_piercingArrow, position, _dwarfCombat.transform.rotation);

        if (_direction < 0)
        {
            piercingArrow.layer = LayerMask.NameToLayer("ArrowEnemy");
            piercingArrow.GetComponent<SpriteRenderer>().flipX = true;
        }

        piercingArrow.GetComponent<PiercingArrowBehaviour>().combatOrigin = _dwarfCombat;
        piercingArrow.GetComponent<Rigidbody2D>().AddForce(force);

        _nextBowAngle = UnityEngine.Random.Range(10f, 50f);
        float rot = _nextBowAngle - _bodyAnimator.GetOffhandRotation();
        _bodyAnimator.RotateArms(rot, GetCurrentAttackSpeed(), false);
    }

    /// <summary>
    /// Marks the ultimate as prepared, delays the next shot by the cast time, sets a pose for the
    /// ultimate, starts its animation and empties mana. Cast time is 2.5 seconds scaled by the cast
    /// speed modifier, so a modifier of 0.8 gives 2 seconds. A dead combatant skips all of this.
    /// </summary>
    public void StartUltimatePrep()
    {
        if (_dwarfStats.isDead)
        {
            return;
        }
        _dwarfCombat.ultimateAttack = true;

        float castingTime = 2.5f * _combatStats.GetCurrentCastSpeedModifier();

        // This delay is set before the switch, so every path below, default included, keeps it
        // unless a case overwrites it.
        _nextShootTime = Time.time + castingTime;

        switch (_dwarfStats.ultimate)
        {
            // Bow ultimates preset the angle their shots will use: 60 for the Arrowgance volley
            // and 0 for the flat shots.
            case "Arrowgance":
                _nextBowAngle = 60;
                break;
            case "Piercing Arrow":
                _nextBowAngle = 0;
                break;
            // Staggering Shot and Gas Grenade replace the cast delay with one normal attack
            // interval.
            case "Staggering Shot":
                _nextBowAngle = 0;
                _nextShootTime = Time.time + GetCurrentAttackSpeed();
                break;
            case "Inspire":
            case "Encouragement":
                _bodyAnimator.RotateArms(30, castingTime, false);
                break;
            case "Stossgebet":
            case "Healing Rain":
            case "Phoenix":
            case "Thunderstorm":
            case "Avalanche":
            case "Guardian":
            case "Pyromaniac":
            case "Eruption":
                _bodyAnimator.RotateArms(45, 1.5f, false);
                break;
            case "Nightmare":
                _bodyAnimator.RotateArms(90, 1.5f, false);
                break;
            case "Gas Grenade":
                _nextShootTime = Time.time + GetCurrentAttackSpeed();
                break;
            // Avatar of Fire fires nothing as an ultimate. It sets ultimateActiveTimer to 5,
            // clears the prepared flag and signals use at once, and while that timer runs
            // ShootFireball swaps in meteors. It still reaches the animation and mana reset below.
            case "Avatar of Fire":
                _dwarfCombat.ultimateActiveTimer = 5;
                _dwarfCombat.ultimateAttack = false;
                _dwarfCombat.SignalUltimateUse();
                break;
            // Any other name, including Tornado, Last Prayer and Last Stand, clears the flag and
            // returns before the animation and mana reset, so mana stays full.
            default: 
                _dwarfCombat.ultimateAttack = false;
                return;
        }

        // Reached by every named case, Avatar of Fire included.
        _bodyAnimator.StartUltimateAnimation(_dwarfStats.ultimate);
        _dwarfStats.SetCurrentMana(0);
    }

    /// <summary>
    /// Runs the prepared ultimate, then signals use, stops the animation, clears the flag and
    /// restarts the shot timer with one normal interval, which replaces any timer the action set.
    /// Avatar of Fire returns early because its effect already started in StartUltimatePrep.
    /// </summary>
    public void UseUltimate()
    {
        _attackAudio.pitch = UnityEngine.Random.Range(0.9f, 1.1f);

        if (_dwarfStats.ultimate == "Avatar of Fire")
        {
            return;
        }

        _ultimateAttack();

        _dwarfCombat.SignalUltimateUse();
        _bodyAnimator.StopUltimateAnimation();
        _dwarfCombat.ultimateAttack = false;
        ResetShootTimer();
    }

    /// <summary>
    /// Shields the ally the team manager finds by lowest max health, asking with true first and
    /// false as a fallback; ApplyBuff receives 30 and the ultimate amount. With no ally found,
    /// nothing happens, not even the pose.
    /// </summary>
    private void Guardian()
    {
        DwarfCombat target = _dwarfCombat.teamManager.FindLowestMaxHealthAlly(true);

        if (target == null)
        {
            target = _dwarfCombat.teamManager.FindLowestMaxHealthAlly(false);
        }

        if (target == null)
        {
            return;
        }

        _attackAudio.clip = _clipShield;
        _attackAudio.Play();
        target.statusHandler.ApplyBuff(StatusHandler.Buff.Shield, 30f, _dwarfCombat, _combatStats.GetUltimateAmount());
        _bodyAnimator.RotateArms(-45f, 0.1f, true);
    }

    /// <summary>
    /// Hits every opponent that is currently Burning: extends the burn by 5 and deals the ultimate
    /// amount as fire damage, with no crit roll and no skill-tree additions. With no burning
    /// opponent, only the sound and pose remain.
    /// </summary>
    private void Pyromaniac()
    {
        _attackAudio.clip = _clipPyromaniac;
        _attackAudio.Play();

        List<DwarfCombat> targets =  BattleManager.Instance.GetTeamManagerOpponent(isPlayer).FindAlliesWithDebuff(StatusHandler.Debuff.Burning); 
        foreach (DwarfCombat target in targets)
        {
            target.statusHandler.ExtendDebuff(StatusHandler.Debuff.Burning, 5f);
            DamageAndEffectContainer container = new DamageAndEffectContainer();
            container.ultimate = "Pyromaniac";
            container.dmg = _combatStats.GetUltimateAmount();
            container.damageType = DamageAndEffectContainer.DamageType.Fire;
            container.attacker = _dwarfCombat;

            target.ReceiveDamage(container, true, true);

            // The effect is placed at the shoulder point and parented to it, so it follows the
            // target; it fades from red over 0.8 seconds.
            Vector2 position = target.GetShoulderPoint().transform.position;
            GameObject newFX = Instantiate(_specialEffect, position, Quaternion.identity);
            SpecialEffectBehavior newFxBehav = newFX.GetComponent<SpecialEffectBehavior>();
            newFxBehav.specialEffectName = "pyromaniac";
            newFxBehav.fadeFromColor = Color.red;
            newFxBehav.fadeFromColorTime = 0.8f;
            newFxBehav.SetAlpha(0.9f);
            newFX.transform.parent = target.GetShoulderPoint().transform;

            if (_direction < 0)
            {
                newFxBehav.GetComponent<SpriteRenderer>().flipX = true;
            }
        }

        _bodyAnimator.RotateArms(-45f, 0.1f, true);
    }

    /// <summary>
    /// Same pattern as Pyromaniac, but for Fear: each feared opponent has Fear extended by 5, takes
    /// damage scaled by its stacks, and receives Fear again through the container. Trolls skip the
    /// final arm pose.
    /// </summary>
    public void Nightmare()
    {
        _attackAudio.clip = _clipNightmare;
        _attackAudio.Play();
        List<DwarfCombat> targets = BattleManager.Instance.GetTeamManagerOpponent(isPlayer).FindAlliesWithDebuff(StatusHandler.Debuff.Fear);
        foreach (DwarfCombat target in targets)
        {
            target.statusHandler.ExtendDebuff(StatusHandler.Debuff.Fear, 5f);
            DamageAndEffectContainer container = new DamageAndEffectContainer();
            container.ultimate = "Nightmare";
            // The stack count is read after the extension; for example, an ultimate amount of 40
            // on a target with 3 stacks deals 120.
            container.dmg = _combatStats.GetUltimateAmount() * target.statusHandler.debuffs[StatusHandler.Debuff.Fear].numStacks;
            container.damageType = DamageAndEffectContainer.DamageType.Dark;
            container.attacker = _dwarfCombat;
            container.debuffs.Add(StatusHandler.Debuff.Fear, new List<float> { 1f, 10f});

            _dwarfCombat.teamManager.skillTreeEffects?.AddRangedAttackEffects(container);
            target.ReceiveDamage(container, true, true);

            Vector2 position = (Vector2) target.GetShoulderPoint().transform.position;
            GameObject newFX = Instantiate(_specialEffect, position, Quaternion.identity);
            SpecialEffectBehavior newFxBehav = newFX.GetComponent<SpecialEffectBehavior>();
            newFxBehav.specialEffectName = "nightmare";
            newFxBehav.fadeTime = 1.5f;
            newFxBehav.movement = new Vector2(0f, 1f);

            if (_direction < 0)
            {
                newFxBehav.movement.x *= -1f;
                newFxBehav.GetComponent<SpriteRenderer>().flipX = true;
            }

        }

        if (_dwarfStats.race == Dwarf.Race.Troll)
        {
            return;
        }
        _bodyAnimator.RotateArms(-90f, 0.1f, true);
    }

    /// <summary>
    /// Applies Inspire with 5 to every living member of the caster's own team list.
    /// </summary>
    private void Inspire()
    {
        _attackAudio.clip = _clipInspire;
        _attackAudio.Play();
        foreach (DwarfCombat target in _dwarfCombat.teamManager.teamMembersCombat)
        {
            if (!target.dwarfStats.isDead)
            {
                target.statusHandler.ApplyBuff(StatusHandler.Buff.Inspire, 5f, _dwarfCombat, 0f);
            }
        }
        _bodyAnimator.RotateShoulder(-60f);
        _bodyAnimator.RotateArms(30f, 1f, true);
    }

    /// <summary>
    /// Works like Inspire, but each living member first loses one random debuff and then gains
    /// Encouragement.
    /// </summary>
    private void Encouragement()
    {
        _attackAudio.clip = _clipUltimate;
        _attackAudio.Play();
        foreach (DwarfCombat target in _dwarfCombat.teamManager.teamMembersCombat)
        {
            if (!target.dwarfStats.isDead)
            {
                target.statusHandler.RemoveRandomDebuff();
                target.statusHandler.ApplyBuff(StatusHandler.Buff.Encouragement, 5f, _dwarfCombat, 0f);
            }
        }
        _bodyAnimator.RotateShoulder(-60f);
        _bodyAnimator.RotateArms(30f, 1f, true);
    }

    /// <summary>
    /// Bound as the ultimate action. LastPrayer checks mana itself, so it returns false with no
    /// effect whenever the 1000 restore leaves mana short of full.
    /// </summary>
    private void LastPrayerCast()
    {
        // restore mana to full then cast last prayer
        _dwarfStats.restoreMana(1000f);
        this.LastPrayer();
    }

    /// <summary>
    /// Fires only at full mana, with 0.9999 allowing for float error, and returns whether it fired.
    /// When it fires, it plays the sound and pose, resets the shot timer, empties mana and signals
    /// use.
    /// </summary>
    public bool LastPrayer()
    {
      
        if (_dwarfStats.getManaPerc() > 0.9999f)
        {
            _attackAudio.clip = _clipLastPrayer;
            _attackAudio.Play();
            _bodyAnimator.RotateShoulder(30f);
            _bodyAnimator.RotateArms(-30f, GetCurrentAttackSpeed() - 0.25f, true);

            this.ResetShootTimer();
            _dwarfStats.SetCurrentMana(0);
            _dwarfCombat.SignalUltimateUse();
            return true;
        }
        return false;
    }

    private void LastStandCast()
    {
        _dwarfStats.restoreMana(1000f);
        this.LastStand();
    }

    /// <summary>
    /// At full mana, gives each living team member a 5 Shield worth half the caster's max health
    /// (300 gives 150) plus the LastStand buff, then resets the timer and mana as LastPrayer does.
    /// Returns whether it fired.
    /// </summary>
    public bool LastStand()
    {
        if (_dwarfStats.getManaPerc() > 0.9999f)
        {
            _attackAudio.clip = _clipUltimate;
            _attackAudio.Play();
            _bodyAnimator.RotateShoulder(30f);
            _bodyAnimator.RotateArms(-30f, GetCurrentAttackSpeed() - 0.25f, true);

            foreach (DwarfCombat target in _dwarfCombat.teamManager.teamMembersCombat)
            {
                if (!target.dwarfStats.isDead)
                { 
                    target.statusHandler.ApplyBuff(StatusHandler.Buff.Shield, 5f, _dwarfCombat, _dwarfStats.getMaxHealth() / 2f);
                    target.statusHandler.ApplyBuff(StatusHandler.Buff.LastStand, 5f, _dwarfCombat, 0f);
                }
            }

            this.ResetShootTimer();
            _dwarfStats.SetCurrentMana(0);
            _dwarfCombat.SignalUltimateUse();
            return true;
        }
        return false;
    }

    /// <summary>
    /// Allows the next shot one attack interval from now; UseUltimate and the mana-spending casts
    /// call it so their own delays end there.
    /// </summary>
    public void ResetShootTimer()
    {
        _nextShootTime = Time.time + this.GetCurrentAttackSpeed();
    }

    /// <summary>
    /// Attack speed is an interval in seconds added to Time.time, so a larger value means slower
    /// shooting.
    /// </summary>
    public float GetCurrentAttackSpeed()
    {
        return _combatStats.GetCurrentAttackSpeed();
    }
}
