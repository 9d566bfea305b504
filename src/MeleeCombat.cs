/*
 * Runs one fighter's melee behaviour. Init caches the owner's combat, stats and animation objects,
 * loads sound clips and effect prefabs from Resources, and sets the facing from the owner's tag.
 * Each Attack call builds and returns a DamageAndEffectContainer, and may also play a swing sound,
 * fire profession- or race-specific extras, and call StartMeleeUltimatePrep to arm an ultimate
 * once mana is full. While the ultimate is active, Attack routes to UseMeleeUltimate, which
 * applies that ultimate and clears ultimateAttack. Area hits run in the UseAoE coroutine, started
 * on the owner because a ScriptableObject has no StartCoroutine of its own.
 */
using System.Collections;
using UnityEngine;

public class MeleeCombat : ScriptableObject
{
    /// <summary>
    /// Owning combatant; set in Init and used for position, team lookups, coroutines and ultimate
    /// state.
    /// </summary>
    private DwarfCombat _dwarfCombat;
    private DwarfStats _dwarfStats;
    private CombatStats _combatStats;
    private BodyAnimation _bodyAnimator;

    /// <summary>
    /// Prefabs loaded once in Init and cloned with Instantiate each time an axe or visual effect is
    /// spawned.
    /// </summary>
    private GameObject _throwingAxe;
    private GameObject _specialEffect;

    /// <summary>
    /// The first AudioSource under the owner; every swing and ultimate sound swaps its clip and
    /// pitch.
    /// </summary>
    private AudioSource _attackAudio;
    private AudioClip _clip1h;
    private AudioClip _clip2h;
    private AudioClip _clipHammer;
    private AudioClip _clipShield;
    private AudioClip _clipShatter;
    private AudioClip _clipSwordTroll;

    /// <summary>
    /// +1 for a Player-tagged owner and -1 otherwise; it signs x offsets and throw force, and
    /// decides sprite mirroring.
    /// </summary>
    private int _direction = 1;
    private bool _isPlayer = true;

    /// <summary>
    /// Must run before any other method, because every field stays null until it does;
    /// Resources.Load with "as" yields null for a missing or mistyped asset.
    /// </summary>
    public void Init(DwarfCombat dwarfCombat, BodyAnimation bodyAnimation)
    {
        _dwarfCombat = dwarfCombat;
        _bodyAnimator = bodyAnimation;
        _dwarfStats = dwarfCombat.dwarfStats;
        _combatStats = dwarfCombat.combatStats;

        _attackAudio = _dwarfCombat.GetComponentInChildren<AudioSource>();
        _clip1h = Resources.Load("Sounds/swing_1h") as AudioClip;
        _clip2h = Resources.Load("Sounds/swing_2h") as AudioClip;
        _clipHammer = Resources.Load("Sounds/swing_hammer") as AudioClip;
        _clipShield = Resources.Load("Sounds/shield_impact") as AudioClip;
        _clipShatter = Resources.Load("Sounds/shatter") as AudioClip;
        _clipSwordTroll = Resources.Load("Sounds/troll_sword_attack") as AudioClip;

        _throwingAxe = Resources.Load("Combat/Prefabs/ThrowingAxe") as GameObject;
        _specialEffect = Resources.Load("Prefabs/SpecialEffect") as GameObject;

        // Any tag other than "Player" marks the opposing side, so _isPlayer also picks which
        // targets count as enemies in the hit loops.
        if (dwarfCombat.tag != "Player")
        {
            _direction = -1;
            _isPlayer = false;
        }
    }

    /// <summary>
    /// Always returns a container. Its dmg is zeroed when the owner is frozen, when no swing can
    /// start, or on a drunk miss; while an ultimate is active it carries the ultimate's damage
    /// instead.
    /// </summary>
    public DamageAndEffectContainer Attack()
    {
        // Built before any check, so the crit roll and melee damage are rolled on every call, even
        // when the result is later zeroed.
        DamageAndEffectContainer attackEffects = new DamageAndEffectContainer(
            _combatStats.IsCriticalHit(),
            _combatStats.GetAttackMelee(),
            _dwarfStats.getImpactForce());

        attackEffects.attacker = _dwarfCombat;

        // Frozen exits before animation, sound and the mana check, so a frozen fighter cannot arm
        // its ultimate.
        if (_dwarfCombat.statusHandler.HasDebuff(StatusHandler.Debuff.Frozen))
        {
            attackEffects.dmg = 0f;
            return attackEffects;
        }

        bool isUltimateActive = _dwarfCombat.isUltimateActive(_dwarfStats.ultimate);

        // Dragons never enter the ultimate branch and keep swinging normally whatever the ultimate
        // state.
        if (_dwarfStats.race == Dwarf.Race.Dragon)
        {
            isUltimateActive = false;
        }

        // A normal swing needs the animator ready and no active ultimate; otherwise control falls
        // to the else branch.
        if (_bodyAnimator.CanAttack() && !isUltimateActive)
        {
            BodyAnimation.AttackType attackType = _bodyAnimator.Attack(_combatStats.GetCurrentAttackSpeed());

            // Skipped while a clip is still playing, so rapid swings don't restart the sound.
            if (!_attackAudio.isPlaying)
            {
                // Scythe, Sword and Axe share the two-handed clip, Hammer and Shield have their
                // own clips, and every other type gets the one-handed clip.
                switch(attackType)
                {
                    case BodyAnimation.AttackType.Scythe:
                        _attackAudio.clip = _clip2h;
                        break;
                    case BodyAnimation.AttackType.Sword:
                    case BodyAnimation.AttackType.Axe:
                        _attackAudio.clip = _clip2h;
                        break;
                    case BodyAnimation.AttackType.Hammer:
                        _attackAudio.clip = _clipHammer;
                        break;
                    case BodyAnimation.AttackType.Shield:
                        _attackAudio.clip = _clipShield;
                        break;
                    default:
                        _attackAudio.clip = _clip1h;
                        break;
                }

                // Random.Range with floats includes both ends, so pitch falls in 0.6 to 1.3.
                _attackAudio.pitch = Random.Range(0.6f, 1.3f);

                // Special case: Trolls have an axe as default but need the sword impact
                if(_dwarfStats.race == Dwarf.Race.Troll)
                {
                    _attackAudio.clip = _clipSwordTroll;
                    _attackAudio.pitch = Random.Range(0.6f, 0.9f);
                }

                _attackAudio.Play();
            }

            // Profession extras run on top of the returned basic hit and do not change its damage.
            if (_dwarfStats.profession == "Warpriest")
            {
                UseWarpriestBasicAttack();
            }
            else if (_dwarfStats.profession == "Reaper")
            {
                // A copy keeps the magic damage out of the returned melee container. The position
                // only places the scythe effect; the hit circle is centred on the owner.
                DamageAndEffectContainer dbCopy = new DamageAndEffectContainer(attackEffects);
                dbCopy.dmg = _dwarfCombat.combatStats.GetMagicDamage();

                Vector2 pos = _dwarfCombat.transform.position;
                _dwarfCombat.StartCoroutine(UseAoE(pos, dbCopy, 0.5f, "scythe_effect"));
            }
            else if (_dwarfStats.profession == "Knight" && _dwarfStats.formations.ContainsKey(ClanHelpers.Formation.Crusade))
            {
                // Crusade damage is a tenth of the knight's weight: weight 80 gives 8 damage in a
                // 0.75 radius, applied after 0.1 seconds.
                DamageAndEffectContainer withCrusadeHammer = new DamageAndEffectContainer(attackEffects);
                withCrusadeHammer.dmg = _dwarfStats.weight * 0.10f;
                UseCrusadeHammer(withCrusadeHammer, 0.75f, 0.10f, "hammer_crusade_effect");
            }

            // Trolls also hit an area with the same values as the returned hit; UseAoE makes its
            // own copy before applying damage.
            if (_dwarfStats.race == Dwarf.Race.Troll)
            {
                _dwarfCombat.ShakeCamera(0.2f, 0.04f);

                Vector2 pos = _dwarfCombat.transform.position;
                if(_dwarfStats.weaponType == "Sword (2H)")
                {
                    // Shifts the effect 0.15 units forward in the facing direction, so a
                    // non-player troll's effect moves left.
                    pos.x += this._direction * 0.15f;
                    _dwarfCombat.StartCoroutine(UseAoE(pos, attackEffects, 0.5f, "troll_sword_effect"));
                }
                else
                {
                    pos.x += this._direction * 0.10f;
                    _dwarfCombat.StartCoroutine(UseAoE(pos, attackEffects, 0.75f, "troll_spear_effect"));
                }

            }
            else if (_dwarfStats.race == Dwarf.Race.Dragon)
            {
                // UseStormBite adds Frozen to this same container, so the returned hit freezes
                // too. Its 0.2 delay makes the coroutine yield before copying, so the impactForce
                // set on the next line also reaches the area hit.
                UseStormBite(attackEffects, 1.36f, 0.2f, "dragon_bite_effect");
                attackEffects.impactForce = new Vector2(-1000f, 1000f);
            }

            // When we are done, check if we have a full mana
            if (!_dwarfCombat.IsRanged())
            {
                // Proc chance of drunk
                bool procFullMana = true;

                // A drunk fighter misses a quarter of its swings: damage drops to 0 and the mana
                // check is skipped for that swing.
                if(_dwarfCombat.statusHandler.HasBuff(StatusHandler.Buff.Drunk) && Random.Range(0f, 1f) < 0.25f)
                {
                    procFullMana = false;
                    attackEffects.dmg = 0f;
                    _dwarfCombat.popupHandler.DisplayText(_dwarfCombat.transform.position, "miss", Color.red);
                }

                // Procs only when not in ulti and when not missed due to debuff
                if (procFullMana && _dwarfCombat.dwarfStats.isManaFull())
                {
                    // Only melee fighters arm an ultimate here, and only when mana is full after a
                    // swing that hit.
                    StartMeleeUltimatePrep();
                }
            }
        }
        else
        {
            // An active ultimate fires only for melee fighters whose animator is ready; any other
            // failed case returns zero damage.
            if (isUltimateActive && !_dwarfCombat.IsRanged() && _bodyAnimator.CanAttack())
            {
                UseMeleeUltimate(attackEffects);
            }
            else
            {
                attackEffects.dmg = 0;
            }
        }

        return attackEffects;
    }

    /// <summary>
    /// Compares team health fractions. If the own team is healthier, the opposing team's
    /// lowest-health member is smitten; otherwise, including a tie, the own lowest-health member is
    /// healed. A null target is ignored by Smite and HealTarget.
    /// </summary>
    void UseWarpriestBasicAttack()
    {
        // When team members health are lower, we will heal
        // otherwise we smite
        float ownTeamHealth = _dwarfCombat.teamManager.GetCurrentTeamHealthPerc();
        float oponentTeamHealth = BattleManager.Instance.GetTeamManagerOpponent(_isPlayer).GetCurrentTeamHealthPerc();

        if (ownTeamHealth > oponentTeamHealth)
        {
            DwarfCombat lowestHealth = BattleManager.Instance.GetTeamManagerOpponent(_isPlayer).FindLowestHealthAlly(false, false);
            Smite(lowestHealth);
        }
        else
        {
            HealTarget(_combatStats.GetHealAmount(), _dwarfCombat.teamManager.FindLowestHealthAlly(false, false), "autoAttack");
        }
    }

    /// <summary>
    /// Replaces the basic damage with the ultimate amount, then changes the container and animation
    /// for each ultimate. The handled cases fall through to a shared tail that plays the sound and
    /// ends the ultimate.
    /// </summary>
    void UseMeleeUltimate(DamageAndEffectContainer attackEffects)
    {
        attackEffects.dmg = _combatStats.GetUltimateAmount();

        switch (_dwarfStats.ultimate)
        {
            case "Dancing Dagger":
                _attackAudio.clip = _clip1h;
                // Dancing Dagger always counts as a critical hit, whatever the roll in Attack.
                attackEffects.crit = true;
                attackEffects.ultimate = "Dancing Dagger";
                _bodyAnimator.Attack(_combatStats.GetCurrentAttackSpeed());
                _dwarfCombat.ultimateActiveTimer = 0.25f;
                break;
            case "Bloodseeker":
                _attackAudio.clip = _clip1h;
                attackEffects.ultimate = "Bloodseeker";
                attackEffects.attacker = _dwarfCombat;
                _bodyAnimator.Bloodseeker(_combatStats.GetCurrentAttackSpeed());
                break;
            case "Leap of Faith":
                _attackAudio.clip = _clipShield;
                attackEffects.ultimate = "Leap of Faith";
                // Leap of Faith quadruples the knockback taken from the stats.
                attackEffects.impactForce *= 4f;
                _bodyAnimator.Attack(_combatStats.GetCurrentAttackSpeed());
                _dwarfCombat.ultimateActiveTimer = 0.25f;
                break;
            case "Shatter":
                _attackAudio.clip = _clipShatter;
                attackEffects.ultimate = "Shatter";
                _bodyAnimator.Shatter(_combatStats.GetCurrentAttackSpeed());
                // Shatter affects combatants within 0.5 units of the owner, on the opposing side
                // only.
                Collider2D[] hitColliders = Physics2D.OverlapCircleAll(_dwarfCombat.transform.position, 0.5f);
                for (int i = 0; i < hitColliders.Length; i++)
                {
                    Collider2D tC = hitColliders[i];
                    if (tC.GetComponent<DwarfCombat>() != null)
                    {
                        // enemies only!
                        bool isEnemy = tC.GetComponent<DwarfCombat>().isPlayer;

                        if(_isPlayer && !isEnemy)
                        {
                            tC.GetComponent<DwarfCombat>().Shatter(_dwarfCombat);
                        }
                        if(!_isPlayer && isEnemy)
                        {
                            tC.GetComponent<DwarfCombat>().Shatter(_dwarfCombat);
                        }
                    }
                }

                break;
            case "Execute":
                _attackAudio.clip = _clip2h;
                attackEffects.ultimate = "Execute";
                // Scales with kills: ultimate amount 100 with killCount 2 gives 100 × 1.5 = 150.
                attackEffects.dmg = attackEffects.dmg * (1f + _combatStats.battleStats.killCount *0.25f);
                // The two values are the debuff's chance and duration: chance 1 always passes the
                // roll, and Bleeding lasts 20 seconds.
                attackEffects.debuffs.Add(StatusHandler.Debuff.Bleeding, new System.Collections.Generic.List<float>() { 1f, 20f }); // chance 1, 20 seconds
                ExecuteEffect();
                break;
            case "Harvest":
                attackEffects.ultimate = "Harvest";
                _bodyAnimator.RotateShoulder(-30f);
                _bodyAnimator.Attack(_combatStats.GetCurrentAttackSpeed());
                _attackAudio.clip = _clip2h;

                // Take current position and animate forward with sword
                Vector2 pos = _dwarfCombat.transform.position;
                // Radius 1 around the owner; UseAoE then raises the damage for each target
                // according to that target's missing health.
                _dwarfCombat.StartCoroutine(UseAoE(pos, attackEffects, 1f, "harvest_effect"));
                break;
            case "Deliverance":
                Deliverance();
                _attackAudio.clip = _clipShatter;
                attackEffects.ultimate = "Deliverance";
                break;
            // These return before the shared tail, so no sound plays and ultimateAttack is left
            // unchanged here. StartMeleeUltimatePrep already clears it for Shieldwall and Blade
            // Dance, and ThrowAxe clears it for Axe Throw.
            case "Shieldwall":
            case "Barrier":
            case "Blade Dance":
            case "Axe Throw":
                return;
        }

        // Shared tail: an ultimate name with no case also reaches it, with only the damage
        // replaced.
        _dwarfCombat.SignalUltimateUse();
        _attackAudio.pitch = Random.Range(0.9f, 1.1f);
        _attackAudio.Play();
        _bodyAnimator.StopUltimateAnimation();
        _dwarfCombat.ultimateAttack = false;
    }

    /// <summary>
    /// Plays the Execute swing and spawns the "execute" effect at the owner, mirrored for the
    /// non-player side.
    /// </summary>
    void ExecuteEffect()
    {
        _bodyAnimator.RotateShoulder(-45f);
        _bodyAnimator.Attack(_combatStats.GetCurrentAttackSpeed());
        Vector2 pos = _dwarfCombat.transform.position;
        SpecialEffectBehavior sPrefab = Instantiate(_specialEffect, pos, Quaternion.identity).GetComponent<SpecialEffectBehavior>();
        sPrefab.specialEffectName = "execute";
        sPrefab.fadeTime = 1f;

        if (_direction < 0)
        {
            sPrefab.GetComponent<SpriteRenderer>().flipX = true;
        }
    }

    /// <summary>
    /// Arms the ultimate by setting ultimateAttack, then falls through goto chains: each known
    /// ultimate does its wind-up, then starts the ultimate animation and drains mana to 0. A dead
    /// fighter changes nothing.
    /// </summary>
    public void StartMeleeUltimatePrep()
    {
        if (_dwarfStats.isDead)
        {
            return;
        }

        _dwarfCombat.ultimateAttack = true;

        switch (_dwarfStats.ultimate)
        {
            // Shieldwall and Blade Dance take effect at once: the timer starts, the use is
            // signalled, and the flag is cleared before the animation starts.
            case "Shieldwall":
                _dwarfCombat.ultimateActiveTimer = 3.5f;
                _dwarfCombat.ultimateAttack = false;
                _dwarfCombat.SignalUltimateUse();
                goto case "Bloodseeker";
            case "Blade Dance":
                _dwarfCombat.ultimateActiveTimer = 3.5f;
                _dwarfCombat.ultimateAttack = false;
                _dwarfCombat.SignalUltimateUse();
                goto case "Bloodseeker";
            case "Shatter":
                _bodyAnimator.RotateArms(120f, 0.5f);
                goto case "Bloodseeker";
            case "Deliverance":
                _bodyAnimator.RotateArms(120f, 0.5f);
                goto case "Bloodseeker";
            case "Harvest":
                // Harvest costs a quarter of current health: 200 current health loses 50.
                _dwarfStats.reduceHealth(_dwarfStats.getCurrentHealth()*0.25f);
                _bodyAnimator.RotateArms(150f, 0.5f);
                goto case "Bloodseeker";
            case "Execute":
                _bodyAnimator.RotateArms(90f, 0.5f);
                goto case "Bloodseeker";
            case "Axe Throw":
                _bodyAnimator.RotateArms(90f, 0.4f);
                goto case "Bloodseeker";
            case "Bloodseeker":
            case "Dancing Dagger":
            case "Leap of Faith":
                _bodyAnimator.StartUltimateAnimation(_dwarfStats.ultimate);
                _dwarfStats.SetCurrentMana(0);
                break;
            // An unknown ultimate clears the flag and leaves mana full, so the next full-mana
            // swing tries again.
            default:
                _dwarfCombat.ultimateAttack = false;
                break;
        }
    }

    /// <summary>
    /// Ends an Axe Throw ultimate by launching one axe, then resets the ultimate state and the arm
    /// pose.
    /// </summary>
    public void ThrowAxe()
    {
        _dwarfCombat.SignalUltimateUse();

        _attackAudio.clip = _clip1h;
        _attackAudio.Play();

        Vector2 pos = _dwarfCombat.transform.position;
        // The axe spawns 0.15 units below the owner's position.
        pos.y -= 0.15f;

        // The force is 20 along x, signed by facing: -20 for the non-player side.
        Vector2 force = new Vector2(_direction * 20f, 0f);

        GameObject aX = Instantiate(_throwingAxe, pos, _dwarfCombat.transform.rotation);

        if (_direction < 0)
        {
            // A non-player axe moves to the ArrowEnemy layer and flips its own sprite and one
            // child sprite.
            aX.layer = LayerMask.NameToLayer("ArrowEnemy");
            aX.GetComponent<SpriteRenderer>().flipX = true;
            aX.GetComponentInChildren<SpriteRenderer>().flipX = true;
        }

        // Links the axe to its thrower; the link is set before the force is applied.
        aX.GetComponent<ThrowingAxeBehaviour>().combatOrigin = _dwarfCombat;
        aX.GetComponent<Rigidbody2D>().AddForce(force);

        _bodyAnimator.StopUltimateAnimation();
        _dwarfCombat.ultimateAttack = false;

        _bodyAnimator.RotateShoulder(-50);
        _bodyAnimator.RotateArms(0, 0.25f, true);
    }

    /// <summary>
    /// If the own team is healthier, every opponent under half health is smitten. Otherwise every
    /// ally under half health is healed, with more healing at lower health: heal 40 on an ally at
    /// 0.3 gives 40 × 1.7 = 68.
    /// </summary>
    void Deliverance()
    {
        _bodyAnimator.RotateShoulder(-30f);
        _bodyAnimator.Attack(_combatStats.GetCurrentAttackSpeed());

        float ownTeamHealth = _dwarfCombat.teamManager.GetCurrentTeamHealthPerc();
        float oponentTeamHealth = BattleManager.Instance.GetTeamManagerOpponent(_isPlayer).GetCurrentTeamHealthPerc();

        if (ownTeamHealth > oponentTeamHealth)
        {
            foreach(DwarfCombat dwarf in BattleManager.Instance.GetTeamManagerOpponent(_isPlayer).teamMembersCombat)
            {
                if(dwarf.dwarfStats.getHealthPerc() < 0.5f)
                {
                    Smite(dwarf, "Deliverance");
                }
            }
        }
        else
        {
            foreach (DwarfCombat dwarf in _dwarfCombat.teamManager.teamMembersCombat)
            {
                if (dwarf.dwarfStats.getHealthPerc() < 0.5f)
                {
                    float heal = _combatStats.GetHealAmount() * (2f - dwarf.dwarfStats.getHealthPerc());
                    HealTarget(heal, dwarf, "ultimate");
                }
            }
        }
    }

    /// <summary>
    /// Puts the effect at ground height under the owner, while the hit circle stays on the owner's
    /// own position.
    /// </summary>
    void UseCrusadeHammer(DamageAndEffectContainer attackEffects, float radius, float delay, string specialEffectString = "none")
    {
        Vector2 pos = _dwarfCombat.transform.position;
        pos.y = _dwarfStats.getGround();

        _dwarfCombat.StartCoroutine(UseAoE(pos, attackEffects, radius, specialEffectString, 1f, delay));
    }

    /// <summary>
    /// Adds a certain Frozen debuff, with values 1 and 5, to the caller's container and places the
    /// effect at the dragon's head. The cast requires the animator to be a BodyAnimationDragon.
    /// </summary>
    void UseStormBite(DamageAndEffectContainer attackEffects, float radius, float delay, string specialEffectString = "none")
    {
        _dwarfCombat.ShakeCamera(0.2f, 0.08f);
        attackEffects.debuffs.Add(StatusHandler.Debuff.Frozen, new System.Collections.Generic.List<float>() { 1f, 5f });

        Vector2 pos = ((BodyAnimationDragon)_bodyAnimator).GetHeadPosition();
        _dwarfCombat.StartCoroutine(UseAoE(pos, attackEffects, radius, specialEffectString, 0f, delay));
    }

    /// <summary>
    /// Spawns an optional effect at pos, waits the delay, then hits every opposing combatant within
    /// radius of the owner's position at that moment, not at pos.
    /// </summary>
    IEnumerator UseAoE(Vector2 pos, DamageAndEffectContainer attackEffects, float radius, string specialEffectString = "none", float fadeTime = 1f, float delay = 0f)
    {
        if (specialEffectString != "none")
        {
            SpecialEffectBehavior sPrefab = Instantiate(_specialEffect, pos, Quaternion.identity).GetComponent<SpecialEffectBehavior>();
            sPrefab.specialEffectName = specialEffectString;
            sPrefab.fadeTime = fadeTime;
            sPrefab.movement = new Vector2(0f, 0f);

            // These three effects slide 2 units along x; every other effect stays still.
            if(specialEffectString == "harvest_effect")
            {
                sPrefab.movement = new Vector2(2f, 0f);
            }
            if (specialEffectString == "troll_sword_effect")
            {
                sPrefab.movement = new Vector2(2f, 0f);
            }
            if (specialEffectString == "troll_spear_effect")
            {
                sPrefab.movement = new Vector2(2f, 0f);
            }

            // Mirrors both the slide and the sprite for the non-player side.
            if (_direction < 0)
            {
                sPrefab.movement.x *= -1f;
                sPrefab.GetComponent<SpriteRenderer>().flipX = true;
            }
        }
 
        // Wait before applying damage
        if (delay > 0)
        {
            yield return new WaitForSeconds(delay);
        }

        Collider2D[] hitColliders = Physics2D.OverlapCircleAll(_dwarfCombat.transform.position, radius);
        // One copy is shared by all targets. Crit is re-rolled per target, and only Harvest
        // overwrites dmg.
        DamageAndEffectContainer dbCopy = new DamageAndEffectContainer(attackEffects);
        for (int i = 0; i < hitColliders.Length; i++)
        {
            Collider2D tC = hitColliders[i];
            if (tC.GetComponent<DwarfCombat>() != null)
            {
                // enemies only!
                bool isEnemy = tC.GetComponent<DwarfCombat>().isPlayer;
                dbCopy.crit = _combatStats.IsCriticalHit();

                if (attackEffects.ultimate == "Harvest")
                {
                    // Harvest adds up to 25% for missing health: base 100 on a target at 40%
                    // health gives 100 × 1.15 = 115.
                    dbCopy.dmg = attackEffects.dmg * (1 + 0.25f * (1 - tC.GetComponent<DwarfCombat>().dwarfStats.getHealthPerc()));
                }

                if (_isPlayer && !isEnemy)
                {
                    tC.GetComponent<DwarfCombat>().DefendMelee(dbCopy);
                }
                if (!_isPlayer && isEnemy)
                {
                    tC.GetComponent<DwarfCombat>().DefendMelee(dbCopy);
                }
            }
        }
    }

    /// <summary>
    /// Heals a target and shows a "holy_heal" effect on it; a null target is ignored.
    /// </summary>
    void HealTarget(float amount, DwarfCombat target, string source)
    {
        if (target == null)
        {
            return;
        }

        target.ReceiveHealing(amount, false, _dwarfCombat, source);
        target.Flash(Color.yellow);

        Vector2 pos = target.transform.position;
        pos.x -= 0.1f * _direction;
        GameObject newSP = Instantiate(_specialEffect, pos, Quaternion.identity);
        SpecialEffectBehavior sPrefab = newSP.GetComponent<SpecialEffectBehavior>();
        // Parenting the effect to the target makes it follow the target while it fades.
        newSP.transform.parent = target.transform;
        sPrefab.specialEffectName = "holy_heal";
        sPrefab.fadeTime = 1.5f;

        if (_direction < 0)
        {
            sPrefab.GetComponent<SpriteRenderer>().flipX = true;
        }
    }

    /// <summary>
    /// Deals holy damage from GetSmiteDamage to one target, tagged with the ultimate name, and
    /// plays a "holy_smite" effect; null and dead targets are skipped.
    /// </summary>
    void Smite(DwarfCombat target, string ultimate = "None")
    {
        if (target == null)
        {
            return;
        }
        
        if (target.dwarfStats.isDead)
        {
            return;
        }

        // critical - holy - magic
        target.Flash(Color.white);
        target.StopForwardMovement();

        Vector2 pos = target.transform.position;
        SpecialEffectBehavior sPrefab = Instantiate(_specialEffect, pos, Quaternion.identity).GetComponent<SpecialEffectBehavior>();
        sPrefab.specialEffectName = "holy_smite";

        // This effect is flipped for the player side, the opposite of the other effects here.
        if (_direction > 0)
        {
            sPrefab.GetComponent<SpriteRenderer>().flipX = true;
        }

        DamageAndEffectContainer _dbErrorChecker = new DamageAndEffectContainer();
        _dbErrorChecker.dmg = _combatStats.GetSmiteDamage(target);
        _dbErrorChecker.ultimate = ultimate;
        _dbErrorChecker.crit = _combatStats.IsCriticalHit();
        _dbErrorChecker.damageType = DamageAndEffectContainer.DamageType.Holy;
        _dbErrorChecker.attacker = _dwarfCombat;
        target.ReceiveDamage(_dbErrorChecker, true, false);
    }

    /// <summary>
    /// Heals every same-side combatant within 0.5 units of the owner by the heal amount, reusing
    /// the side test from the hit loops with the sides swapped.
    /// </summary>
    public void HolyBlock()
    {
        Collider2D[] hitColliders = Physics2D.OverlapCircleAll(_dwarfCombat.transform.position, 0.5f);
        for (int i = 0; i < hitColliders.Length; i++)
        {
            Collider2D tC = hitColliders[i];
            if (tC.GetComponent<DwarfCombat>() != null)
            {
                // team mates only!
                bool isTeamMate = tC.GetComponent<DwarfCombat>().isPlayer;

                float heal = _combatStats.GetHealAmount();
                if (_isPlayer && isTeamMate)
                {
                    tC.GetComponent<DwarfCombat>().ReceiveHealing(heal, false, _dwarfCombat, "autoAttack");
                }
                if (!_isPlayer && !isTeamMate)
                {
                    tC.GetComponent<DwarfCombat>().ReceiveHealing(heal, false, _dwarfCombat, "autoAttack");
                }
            }
        }
    }

    /// <summary>
    /// Signals the ultimate, clears the flag, and shows a "holy_charge" effect at 75% alpha,
    /// mirrored for the non-player side.
    /// </summary>
    public void LeapOfFaith()
    {
        _dwarfCombat.SignalUltimateUse();

        Vector2 pos = _dwarfCombat.transform.position;
        _dwarfCombat.ultimateAttack = false;
        SpecialEffectBehavior sPrefab = Instantiate(_specialEffect, pos, Quaternion.identity).GetComponent<SpecialEffectBehavior>();
        sPrefab.specialEffectName = "holy_charge";
        sPrefab.SetAlpha(0.75f);

        if (_direction < 0)
        {
            sPrefab.GetComponent<SpriteRenderer>().flipX = true;
        }
    }
}
