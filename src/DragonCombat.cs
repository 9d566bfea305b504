/*
 * Turns the dwarf combat unit into a raid boss whose special attack, snowstorm and tornado counter
 * depend on the raid level read in Start. Start picks the attack delegate and timers. FixedUpdate
 * fires the attack each time its timer passes, runs the snowstorm only if its timer was set, and
 * counts down the mirror-scale window. While that window is open, ReceiveDamage returns
 * normal-type hits to the attacker.
 */
using UnityEngine;

public class DragonCombat : DwarfCombat
{
    protected AudioClip _clipDragonDeath; // Dragon death sound
    public AudioSource extraAudio; // Special audio
	protected float _combatEffectDelay = 8f;
	protected float _combatTimer; // Time until effect

	protected float _snowstormDelay = 25f;
	protected float _snowstormTimer = 0f; // Time until snowstorm

    protected float _mirrorScaleTimer; // Timer for scale deflect effect

	protected int _dragonStormThreshold = 6; // Melee hits needed until Dragon Storm is used
	protected int _counterDragonStorm = 0; // Keeps track of melee hits

    protected int _raidLevel;

	protected System.Action _combatAttack; // Certain attack for certain raid

    protected override void Start()
    {
        base.Start();
        extraAudio = transform.Find("ExtraAudio").GetComponent<AudioSource>();
        extraAudio.volume = SoundManager.Instance.soundVolume;
        // Load sound
        _clipDragonDeath = Resources.Load("Sounds/dragon_death") as AudioClip;

        // Only levels 3 and 5 change the defaults; other levels keep the meteor attack, an 8s
        // delay, threshold 6 and a zero snowstorm timer, which disables snowstorms.
        _raidLevel = (int)MainManager.Instance.raidLevel;

		_combatEffectDelay = 8f;
        _combatAttack = CurseOfTheDragon;

        // Boss 3
        if (_raidLevel == 3)
        {
            _combatAttack = FrozenTomb;
            _dragonStormThreshold = 5;

            _combatEffectDelay = 8f;
            _snowstormDelay = 25f;
            // A non-zero absolute time is what enables the snowstorm check in FixedUpdate.
            _snowstormTimer = Time.time + _snowstormDelay; // First snowstorm
		}

        // Boss 5
        if (_raidLevel == 5)
        {
            _combatAttack = MirrorScales;
            _dragonStormThreshold = 3;

            _combatEffectDelay = 10f;
        }

        // The first special attack comes one delay after Start, for example 10s on level 5.
        _combatTimer = Time.time + _combatEffectDelay;
	}

	protected override void FixedUpdate()
    {
        base.FixedUpdate();

        // Meteor shower etc
        if (Time.time > _combatTimer)
        {
            _combatAttack();
			// Rescheduled from the current time, so a late step delays later attacks instead of
			// catching up.
			_combatTimer = Time.time + _combatEffectDelay;
		}

        // Snowstorm
        if(_snowstormTimer > 0 && Time.time > _snowstormTimer)
        {
			BattleManager.Instance.SnowstormDragon(); 
			_snowstormTimer = Time.time + _snowstormDelay;
		}

        // Scales timer
        if(_mirrorScaleTimer > 0)
        {
			// Returning here skips the deactivation below while the scales are still active.
			_mirrorScaleTimer -= Time.deltaTime;
            return;
        }

        // The field starts at 0, so the first step deactivates once; -20 then keeps this branch
        // off until MirrorScales sets 3 again.
        if(_mirrorScaleTimer > -10)
        {
			((BodyAnimationDragon)_bodyAnimator).DeactivateMirrorScales();
            _mirrorScaleTimer = -20;
		}
    }

    // Dragon attack
    private void CurseOfTheDragon()
    {
        DwarfCombat target = BattleManager.Instance.GetTeamManagerOpponent(isPlayer).FindBackline();
        _rangedCombat.ShootMeteor(target);
    }

    // Boss 3
    private void FrozenTomb()
    {
        DwarfCombat target = BattleManager.Instance.GetTeamManagerOpponent(isPlayer).FindRandomTarget(this);
        if (target != null)
        {
            target.statusHandler.ApplyDebuff(StatusHandler.Debuff.FrozenTomb, 5f, this);
        }
    }

    // Boss 5
    private void MirrorScales()
    {
        _mirrorScaleTimer = 3f;
		((BodyAnimationDragon)_bodyAnimator).ActivateMirrorScales();
    }


    public override void DefendMelee(DamageAndEffectContainer attackEffects)
    {
        base.DefendMelee(attackEffects);
        // Only melee hits that deal damage advance the tornado counter.
        if (attackEffects.dmg > 0f)
        {
            DragonStorm();
        }
    }

    // Check if scales are deflecting physical attacks (melee & ranged)
    public override void ReceiveDamage(DamageAndEffectContainer attackEffects, bool showDmgNumber = true, bool isDodgeable = true)
	{
		if (_mirrorScaleTimer > 0 && attackEffects.damageType == DamageAndEffectContainer.DamageType.Normal)
		{
            // The dragon takes no damage; the attacker gets the same hit with its knockback
            // direction reversed.
            attackEffects.impactForce.x *= -1;
			attackEffects.attacker.ReceiveDamage(attackEffects);
            return;
		}

		base.ReceiveDamage(attackEffects, showDmgNumber, isDodgeable);
	}

	// Check melee hits and shoot tornado
	protected void DragonStorm()
    {
        _counterDragonStorm++;
        // With threshold 3 (level 5), every third damaging melee hit shoots a tornado and resets
        // the count.
        if(_counterDragonStorm >= _dragonStormThreshold)
        {
            _rangedCombat.ShootTornado();
            _counterDragonStorm = 0;
        }
    }

    public override void PlayDeathSound()
    {
        attackAudio.clip = _clipDragonDeath;
        attackAudio.pitch = Random.Range(0.9f, 1.1f);
        attackAudio.Play();

    }
}
