/*
 * Runs one combatant in the autobattle. Start wires up the stats, the physics body, the animator
 * and the helper objects, and every FixedUpdate then runs AutobattleControl, which moves the body
 * through CheckMovement, ticks timers and mana, and fires ranged attacks while the unit is holding
 * position. Incoming harm arrives through OnProjectileCollision, DefendMelee, Shatter, collisions
 * and DarkCrystalExplosion, and all of it ends in ReceiveDamage, which gets the numbers from
 * DamageHandler and then handles death, popups and camera shake. The shared state is
 * ultimateActiveTimer (positive while a timed ultimate runs), the ultimateAttack flag and
 * _forceApplied, which is cleared on each physics step. Start must run before anything else,
 * because it creates every helper the other methods use.
 */
using UnityEngine;
using System.Collections;
public class DwarfCombat : MonoBehaviour
{
    // Stats, and pointer to main teamManager for global updates on the dwarf.
    public bool      isPlayer = true;
    public TeamManager teamManager;
    public DwarfStats dwarfStats;
    public CombatStats combatStats;

    public AudioSource attackAudio;
    // Physics
    protected int       _direction = 1;
    protected Rigidbody2D _rb;
    protected Vector2      _accel;
    /// <summary>
    /// Used only by KeyboardControl's Translate movement, and kept apart from the rigidbody
    /// velocity.
    /// </summary>
    protected Vector2      velocity = new Vector2(0, 0);
    // Current Status
    protected BodyAnimation _bodyAnimator;
    [HideInInspector]
    public float ultimateActiveTimer;
    protected float  _manaTimer;
    /// <summary>
    /// Time spent moving backwards. It scales the extra forward push and, after 0.5s, triggers Last
    /// Stand.
    /// </summary>
    protected float  _movingBackwardTimer;
    /// <summary>
    /// Holds the Time.time before which further tornado hits are ignored.
    /// </summary>
    protected float _tornadoTimer;
    protected float _collisionTimer;
    /// <summary>
    /// Time spent off the ground. Past 1s the gravity scale starts to grow.
    /// </summary>
    protected float _airTimer = 0f;
    /// <summary>
    /// Grows while a ranged unit holds position in range. Once it is above zero, CheckRanged uses
    /// the full max range instead of 75% of it.
    /// </summary>
    public float cannonTimer = 0f;
    /// <summary>
    /// While true, mana does not regenerate and isUltimateActive can match.
    /// </summary>
    public bool ultimateAttack;
    /// <summary>
    /// Latched once when the battle enters sudden death. After that, ReceiveHealing does nothing.
    /// </summary>
    public bool suddenDeath;
    /// <summary>
    /// Read once in Start. "off" hides all numbers and "crit" shows only crits.
    /// </summary>
    protected string _displayDamageSetting;
    /// <summary>
    /// The popup damage value that shakes the camera: 5 by default and 12 for Trolls and Dragons.
    /// </summary>
    protected int _screenShakeThreshold = 5;

    protected RangedCombat _rangedCombat;
    protected MeleeCombat _meleeCombat;
    protected DamageHandler _damageHandler;
    public StatusHandler statusHandler;

    public PopupHandler popupHandler;

    // Sounds
    protected AudioClip _clipStossgebet;
    protected AudioClip _clipHealingRain;
    protected AudioClip _clipBurp;
    protected AudioClip _clipOrcDeath;
    protected AudioClip _clipBlock;

    // keeping track of force application to avoid more than 1/frame from projectiles.
    protected bool _forceApplied;
    protected int _currentCollisionCounter;

    protected virtual void Start()
    {
        // Anything not tagged "Player" is treated as the enemy side and faces left.
        if(this.tag != "Player")
        {
            _direction = -1;
            this.isPlayer = false;
        }
        teamManager = GetComponentInParent<TeamManager>();
        dwarfStats = GetComponent<DwarfStats>();
        // For Combat.
        _bodyAnimator   = GetComponentInChildren<BodyAnimation> ();
        _bodyAnimator.SetDirection (_direction);

        _rb = GetComponent<Rigidbody2D>();
        // -20 sits below the -10 window, so the first UpdateTimers does not call
        // StopUltimateAnimation.
        ultimateActiveTimer = -20f;
        _accel          = dwarfStats.getAcceleration();
        // Flips the x component so that the acceleration points toward the opposing side.
        _accel.x       *= _direction;

        statusHandler = ScriptableObject.CreateInstance("StatusHandler") as StatusHandler;
        statusHandler.Init(this, _bodyAnimator);
        // These combat classes read from DwarfStats, so dont forget to call dwarfStats.UpdateStats(), when we update primary stats.
        combatStats     = new CombatStats(this);
        _damageHandler = new DamageHandler(this);
        _meleeCombat    = ScriptableObject.CreateInstance("MeleeCombat") as MeleeCombat;
        _meleeCombat.Init (this, _bodyAnimator);
        float speed = dwarfStats.getMovementSpeed();
        // Starts the unit moving at its movement speed toward the opponents.
        _rb.velocity  = new Vector2(speed,0) * _direction;
        _rb.mass      = dwarfStats.getMass();

        // _rangedCombat for ranged weapons, duh.
        // _meleeCombat for holding shield.
        if (dwarfStats.weaponType.Contains("Bow (2H)") || dwarfStats.weaponType.Contains("Staff (2H)") || dwarfStats.weaponType.Contains("Banner (2H)") || dwarfStats.weaponType.Contains("Cannon (2H)")) {
            _rangedCombat   = ScriptableObject.CreateInstance("RangedCombat") as RangedCombat;
            _rangedCombat.Init (this, _bodyAnimator);
        }

        popupHandler = ScriptableObject.CreateInstance("PopupHandler") as PopupHandler;
        popupHandler.Init(_direction);

        // Set Attack sound.
        attackAudio = transform.Find("AttackAudio").GetComponent<AudioSource>();
        attackAudio.volume = SoundManager.Instance.soundVolume;
        _clipHealingRain           = Resources.Load("Sounds/healing_rain") as AudioClip;
        _clipStossgebet           = Resources.Load("Sounds/stossgebet") as AudioClip;
        _clipBurp           = Resources.Load("Sounds/burp") as AudioClip;
        _clipOrcDeath           = Resources.Load("Sounds/orc_death") as AudioClip;
        _clipBlock           = Resources.Load("Sounds/block") as AudioClip;
        _displayDamageSetting = SaveDataManager.Instance.playerSettings.showDmg;

        // A positive lifeRegen stat grants a 180s RingOfRestoration buff at spawn.
        if (dwarfStats.secondaryStats["lifeRegen"] > 0) {
            statusHandler.ApplyBuff(StatusHandler.Buff.RingOfRestoration, 180f, this, 0f);
        }
        if (dwarfStats.race == Dwarf.Race.Troll || dwarfStats.race == Dwarf.Race.Dragon) {
            _screenShakeThreshold = 12;
        }
        // The unit registers with its team only after all of its helpers exist.
        teamManager.SignalNewMember(this);
    } 

    /// <summary>
    /// Per-frame work is empty. All combat logic runs in FixedUpdate.
    /// </summary>
    protected void Update()
    {
    }

    /// <summary>
    /// Virtual so that a subclass can replace the autobattle step.
    /// </summary>
    protected virtual void FixedUpdate()
    {
        AutobattleControl();
    }

    /// <summary>
    /// Manual control. Orcs ignore input entirely. Units with position above 4 use W/A/D to jump
    /// and move and Q/E to rotate the shoulder; the others use I/J/L and U/O.
    /// </summary>
    protected void KeyboardControl()
    {
        if(dwarfStats.race == Dwarf.Race.Orc)
        {
            return;
        }
        float    move       = 0;
        float    rot        = 0;
        float    rotSpeed   = 150.0f;

        // Are we controlling the first dwarf in the team (player 1)
        if (dwarfStats.position > 4)
        {
            if (Input.GetKeyDown("w"))
            {
                if (IsGrounded()){
                    // The jump impulse scales with mass. For example, mass 2 gives an upward force
                    // of 300.
                    ApplyImpact (new Vector2 (0, 150*dwarfStats.getMass()));
                }
            }
            if (Input.GetKey("a"))
            {
                move = -1.0f;
            }
            if (Input.GetKey("d"))
            {
                move = 1.0f;
            }
            if (Input.GetKey("q"))
            {
                rot = Time.deltaTime * rotSpeed;
            }
            if (Input.GetKey("e"))
            {
                rot = -Time.deltaTime * rotSpeed;
            }
        }
        else
        {
            if (Input.GetKeyDown("i"))
            {
                if (IsGrounded()) {
                    ApplyImpact (new Vector2 (0, 150*dwarfStats.getMass())); 
                }
            }
            if (Input.GetKey("j"))
            {
                move = -1.0f;
            }
            if (Input.GetKey("l"))
            {
                move = 1.0f;
            }
            if (Input.GetKey("u"))
            {
                rot = Time.deltaTime * rotSpeed;
            }
            if (Input.GetKey("o"))
            {
                rot = -Time.deltaTime * rotSpeed;
            }
        }
        // Eases velocity.x toward speed/10 in the pressed direction at a rate of speed/10 per
        // second. With speed 20, the target is ±2 and is reached from rest in about 1s.
        velocity.x = Mathf.MoveTowards(velocity.x, dwarfStats.speed / 10 * move, (dwarfStats.speed/10) * Time.deltaTime);
        transform.Translate(velocity * Time.deltaTime);

        // Shoulder rotation
        if(rot != 0)
        {
            _bodyAnimator.RotateShoulder (rot);
        }
        if(move < 0f)
        {
            _bodyAnimator.Flip (true);
        }
        if(move > 0f)
        {
            _bodyAnimator.Flip (false);
        }
        // When grounded with gravity already off, the velocity is zeroed instead of running the
        // physics step.
        if(!IsGrounded()){
            CheckMovement();
        }
        else if(_rb.gravityScale > 0.1f){
            CheckMovement();
        } else {
            _rb.velocity = Vector2.zero;
        }
        return ;
    }

    /// <summary>
    /// The order matters. CheckMovement runs even for the dead so a corpse can settle and turn
    /// kinematic, the dead stop before timers, and frozen units tick timers but get no mana and
    /// make no attack.
    /// </summary>
    protected void AutobattleControl()
    {
        _forceApplied = false;
        // This holds the rangedReady result of CheckMovement. It is false only when a ranged unit
        // has halted because an enemy is in range.
        bool isRanged = CheckMovement();

        if (dwarfStats.isDead) {
            return;
        }
        UpdateTimers();
        if(statusHandler.HasDebuff(StatusHandler.Debuff.Frozen)) {
            return;
        }
        UpdateMana();
        // A ranged unit attacks only on steps where it is holding position.
        if(!isRanged && IsRanged()) {
            _rangedCombat?.Attack();
        }
    }

    protected void UpdateMana()
    {
        // Mana does not regenerate while an ultimate is active or its timer is running.
        if (isUltimateActive(dwarfStats.ultimate) || isUltimateTimerActive(dwarfStats.ultimate)) {
            return;
        }
        _manaTimer  += Time.deltaTime;
        // Mana is added in fixed 0.1s ticks. For example, 0.25s accumulated gives two ticks and
        // leaves 0.05s for the next step.
        while (_manaTimer > 0.1f)
        {
            RestoreMana(combatStats.GetManaRegenAmount());
            _manaTimer  -= 0.1f;
        }
    }

    protected void UpdateTimers()
    {
        statusHandler.UpdateTimers();
        if (ultimateActiveTimer > 0f) {
            ultimateActiveTimer -= Time.deltaTime;
        } else if (ultimateActiveTimer > -10f) { // Kinda hacky but should work.
            _bodyAnimator.StopUltimateAnimation();
            ultimateActiveTimer = -20f;
        }

        // Runs once on entering sudden death. Holy Staff and Banner carriers lose their mana and
        // their ranged helper, so IsRanged then reports false and they keep advancing.
        if (!suddenDeath && BattleManager.Instance.isSuddenDeath()) {
            if (dwarfStats.weaponType.Contains("Holy Staff (2H)") || dwarfStats.weaponType.Contains("Banner (2H)")) {
                dwarfStats.SetCurrentMana(0);
                _rangedCombat = null;
            }
            suddenDeath = true;
        }
    }

    public bool IsEnemyInRange(float range)
    {
        // Players cast right against the Enemy layer. Everyone else casts left against the Player
        // layer. Range is in world units.
        int _layerMask  = 1 << LayerMask.NameToLayer("Enemy");
        // One feet height normally, but Trolls can bend over :)
        Vector2 rayCastPos = (Vector2)transform.position;
        // The ray starts 0.15 below the unit's position.
        rayCastPos.y -= 0.15f;
        if (isPlayer) {
            if (Physics2D.Raycast(rayCastPos, Vector2.right, range, _layerMask)){
                return true;
            }
        } else {
            _layerMask = 1 << LayerMask.NameToLayer("Player");
            if (Physics2D.Raycast(rayCastPos, Vector2.left, range, _layerMask)){
                return true;
            }
        }
        return false;
    }

    public bool IsGrounded()
    {
        // A unit counts as grounded when its y is at most 0.001 above its ground height, including
        // when it is below that height.
        if(_rb.transform.position.y > dwarfStats.getGround() + 0.001f) {
            return false;
        }
        return true;
    }

    /// <summary>
    /// The per-step physics driver. It returns the CheckRanged result, which is false when a ranged
    /// unit has halted in range.
    /// </summary>
    protected bool CheckMovement()
    {
        bool grounded = IsGrounded();
        bool rangedReady = CheckRanged();
        float desiredSpeed = 0f; // You won't move towards an enemy if dead.
        // Dead or frozen units aim for zero speed.
        if (!dwarfStats.isDead && !statusHandler.HasDebuff(StatusHandler.Debuff.Frozen)) {
            desiredSpeed = combatStats.GetCurrentMovementSpeed();
        }
        // Need to move faster?
        if (_direction * _rb.velocity.x < desiredSpeed) 
        {
            if (grounded && rangedReady) {
                _rb.AddForce (_accel);
            }
        } 
        else
        {
            if (dwarfStats.isDead)
            {
                // only avoid physics reaction if on ground.
                if(grounded) {
                    // A dead unit at or above its target speed is made kinematic once grounded, so
                    // its body stops reacting to physics.
                    _rb.isKinematic = true;
                    _rb.velocity = Vector3.zero;
                }
            }

            if(grounded && statusHandler.HasDebuff(StatusHandler.Debuff.Frozen)) {
                _rb.velocity = Vector3.zero;
            }
        }
        // Extra speed when moving backwards...
        if (_direction * _rb.velocity.x < 0f) {
            _movingBackwardTimer += Time.fixedDeltaTime;
            if(_movingBackwardTimer > 0.5f && dwarfStats.ultimate == "Last Stand") {
                _rangedCombat?.LastStand();
            }
            if(grounded) {
                _rb.AddForce (_accel * _movingBackwardTimer *0.5f);
            }
        } else {
            _movingBackwardTimer = 0f;
        }

        // Make sure we don't fall under the floor level...
        if (_rb.transform.position.y < dwarfStats.getGround()) {
            _rb.velocity        = new Vector2(_rb.velocity.x, 0);
            Vector3 temp        = transform.position;
            temp.y              = dwarfStats.getGround();
            transform.position  = temp;
        }
        // When grounded gravityScale = 0
        if (grounded) {
            _airTimer = 0f;
            // Runs only on the first grounded step after being airborne, because gravity is then
            // switched off. Landing also fires the Axe Throw or Leap of Faith follow-up.
            if (_rb.gravityScale > 0.1f) {
                _rb.gravityScale    = 0f;
                _rb.velocity        = new Vector2(_rb.velocity.x, 0);
                Vector3 pos = transform.position;
                pos.y               = dwarfStats.getGround();
                transform.position  = pos;
                    
                // Call combat functions while landing to help with perfect leaps, or axe throws. 
                if (isUltimateActive("Axe Throw")) {
                    _meleeCombat.ThrowAxe();
                } else if (isUltimateActive("Leap of Faith")) {
                    _rb.AddForce(_accel * _rb.mass * 10);
                    _meleeCombat.LeapOfFaith();
                }
            } 
        }
        
        // When in the air gravityScale = 1
        else {
            _airTimer += Time.fixedDeltaTime;
            // In the air, gravity is 1 at first. Past 1s it becomes 2 × airtime, so 1.5s gives 3.
            if (_rb.gravityScale < 0.1f) {
                _rb.gravityScale    = 1f;
            }
            if (_airTimer > 1f) {
                _rb.gravityScale    = _airTimer * 2;
            }
        }

        // Keep velocity below 10 for game integrity (animation bugs, slow skills ...)
        Vector2 velocity = _rb.velocity;
        if (Mathf.Abs(_rb.velocity.x) > 10f) {
            velocity.x          = Mathf.Sign(_rb.velocity.x) * 10f;
            _rb.velocity        = velocity;
        }
        if (Mathf.Abs(_rb.velocity.y) > 10f) {
            velocity.y          = Mathf.Sign(_rb.velocity.y) * 10f;
            _rb.velocity        = velocity;
        }
        return rangedReady;
    }

    protected bool CheckRanged() {
        // Melee units are never halted here.
        if(!IsRanged()) {
            return true;
        }
        Vector2 velocity = _rb.velocity;
        // The unit's forward speed, independent of side.
        float dir = isPlayer ? velocity.x : - velocity.x;
        // Once firing has started (cannonTimer above 0), the unit keeps holding at the full max
        // range. Otherwise it halts at 75% of it, so a max range of 8 halts at 6.
        if (this.cannonTimer > 0f && IsEnemyInRange(dwarfStats.getMaxRange())) { // Once you started to fire cannons, you wont stop point blank
            cannonTimer += Time.fixedDeltaTime;
            // Forward motion is zeroed and false is returned. A unit moving backwards keeps its
            // velocity and gets true even though the timer grows.
            if(dir >= 0f) {
                velocity.x = 0f;
                _rb.velocity = velocity;
                return false;
            }
        } else if (IsEnemyInRange(dwarfStats.getMaxRange() - dwarfStats.getMaxRange() * 0.25f)) {
            cannonTimer += Time.fixedDeltaTime;
            if(dir >= 0f) {
                velocity.x = 0f;
                _rb.velocity = velocity;
                return false;
            }
        } else {
            // Leaving range resets the timer, so the next approach uses the shorter 75% range
            // again.
            this.cannonTimer = 0f;
        }
        return true;
    }
    

    // Handle Projectile collision event.
    public void OnProjectileCollision(GameObject projectileObject)
    {
        if (dwarfStats.isDead) {
            return;
        }
        Projectile projectile_script = projectileObject.GetComponent<Projectile>();
        // We need to consider the use of combat ultimate ability barrier.
        if (dwarfStats.ultimate == "Barrier" && dwarfStats.getManaPerc() > 0.9999f) {
            ultimateActiveTimer = 3.5f;
            _bodyAnimator.StartUltimateAnimation(dwarfStats.ultimate);
            SignalUltimateUse();
            dwarfStats.SetCurrentMana(0);
        }
        // During the Barrier window, including the hit that opened it, the projectile's damage
        // counts as blocked and the projectile is destroyed without doing harm.
        if (isUltimateTimerActive("Barrier")) {
            combatStats.battleStats.defenseBlocked += projectile_script.GetDamageAndEffects().dmg;
            BlockEffects(projectile_script.GetDamageAndEffects().dmg);
            projectile_script.DestroyGracefully();
            return;
        }
        
        DamageAndEffectContainer container = projectile_script.GetDamageAndEffects();
        // The attacker rolls the crit at the moment of impact, replacing any earlier value.
        container.crit = container.attacker.combatStats.IsCriticalHit();
        if (projectile_script.projectileType == Projectile.ProjectileType.Arrow) {
            // An Arrow projectile hitting a Shield buff still deals damage through
            // ReceiveDamage, but it skips the hit animation, the arrow attachment and the
            // on-attack effects.
            if (statusHandler.HasBuff(StatusHandler.Buff.Shield)) {
                ReceiveDamage(container, true, true);
                projectile_script.DestroyGracefully();
                return;
            }
            _bodyAnimator.GetHit(_direction);
            // The arrow stays attached through combatStats.AddArrow, and Stossgebet later clears
            // these arrows.
            combatStats.AddArrow(projectileObject);
        } else if (projectile_script.projectileType == Projectile.ProjectileType.ThrowingAxe || projectile_script.projectileType == Projectile.ProjectileType.StaggeringShot) {
            _bodyAnimator.GetHit(_direction);
        } else if (projectile_script.projectileType == Projectile.ProjectileType.PiercingArrow) {
            Flash(Color.red);
            _bodyAnimator.GetHit(_direction);
        } else if (projectile_script.projectileType == Projectile.ProjectileType.Cannonball) {
            Flash(Color.red);
            _bodyAnimator.GetHit(_direction);
        } else if (projectile_script.projectileType == Projectile.ProjectileType.Raven) {
            // A raven is destroyed on hit unless the target already has Fear. Either way, it still
            // goes on to deal damage below.
            Flash(Color.black);
            if (!statusHandler.HasDebuff(StatusHandler.Debuff.Fear)) {
                projectile_script.DestroyGracefully();
            }
        } else if (projectile_script.projectileType == Projectile.ProjectileType.Grenade) { // We need enemy to exist... and to get current beer damage amount
            if (container.ultimate == "Gas Grenade") {
                Flash(Color.green);
            }
        } else if (projectile_script.projectileType == Projectile.ProjectileType.Tornado) {
            // Tornado hits count at most once per 0.05s. Extra hits return without any damage.
            if (_tornadoTimer < Time.time) {
                _tornadoTimer = Time.time + 0.05f;
            } else {
                return;
            } 
        }

        // Check for on-attack effects.
        container.attacker.teamManager.skillTreeEffects?.AddRangedAttackEffects(container);
        ReceiveDamage(container, true, true);
    }

    public void BlockEffects(float dmg) {
        // Hits under 1 damage get no block sound or text.
        if (dmg < 1f) {
            return;
        }
        // A random pitch keeps repeated block sounds from sounding identical.
        attackAudio.pitch = Random.Range(0.8f, 1.2f);
        attackAudio.clip = _clipBlock;
        attackAudio.Play();
        popupHandler.DisplayText(transform.position, "block", Color.cyan);
    }

    public void DodgeEffects(float dmg) {
        // Hits under 1 damage get no dodge text.
        if (dmg < 1f) {
            return;
        }
        popupHandler.DisplayText(transform.position, "dodge", Color.cyan);
    }

    public void ParryEffects() {
        popupHandler.DisplayText(transform.position, "parry", Color.cyan);
    }

    public void ImmuneEffects() {
        popupHandler.DisplayText(transform.position, "immune", Color.magenta);
    }

    public void BeerEffects() {
        attackAudio.pitch = Random.Range(0.6f, 1.1f);
        attackAudio.clip = _clipBurp;
        attackAudio.Play();
        Flash(Color.green);
    }
    // Handle caltrop logic...
    protected void OnCollisionEnter2D(Collision2D collision)
    {
        // Only contact with a CombatDummy does anything. The dummy attacks, and this unit defends
        // the result as a melee hit.
        CombatDummy dummy = collision.collider.GetComponent<CombatDummy>();
        if(dummy == null) {
            return;
        }
        DamageAndEffectContainer dummyContainer = dummy.GetCombatHandler().Attack();
        DefendMelee(dummyContainer);
    }

    protected void OnCollisionStay2D(Collision2D collisionInfo)
    {
        _collisionTimer += Time.deltaTime;
        // After 2s of continuous contact, every further stay callback applies an impulse of (-100,
        // 100) times the facing direction, pushing the unit back and up until the contact ends.
        if(_collisionTimer > 2f) {
            Vector2 impact = new Vector2(-100f, 100f);
            impact.x  *= _direction;
            ApplyImpact(impact);
        }
    }  

    protected void OnCollisionExit2D(Collision2D collisionInfo)
    {
        // Ending the contact resets the 2s push-back countdown.
        _collisionTimer = 0f;
    }

    /// 
    ///  Combat Logic For Defending Melee Attacks.
    /// 
    public virtual void DefendMelee(DamageAndEffectContainer attackEffects)
    {  
        // The attacker's skill-tree melee effects are added before anything else, even for a
        // Shatter hit that returns right away. Shatter damage is applied through Shatter()
        // instead.
        attackEffects.attacker.teamManager.skillTreeEffects?.AddMeleeAttackEffects(attackEffects);
        DwarfCombat attacker = attackEffects.attacker;
        float dmg = attackEffects.dmg;
        if (attackEffects.ultimate == "Shatter") {
            return;
        }
        Vector2 initialImpact = attackEffects.impactForce;
        // Check timer for Blade Dance...
        if (isUltimateTimerActive("Blade Dance")) {
            if (dmg > 0) {
                // parry attack damage if alive
                DamageAndEffectContainer parryContainer = new DamageAndEffectContainer();
                parryContainer.attacker = this;
                parryContainer.dmg = attackEffects.dmg;
                parryContainer.impactForce = attackEffects.impactForce;
                parryContainer.impactForce.x *= -1f;
                parryContainer.crit = combatStats.IsCriticalHit();
                parryContainer.source = "Reflected";
                // is reflected once only. not really party damage but it's fine. 
                attacker.ReceiveDamage(parryContainer, true, true);
                combatStats.battleStats.defenseBlocked += dmg;
                ParryEffects();
            }
            return;
        }

        // Execute kills at or below 25% health by setting the damage to current health plus 10.
        // For example, 30 health gives 40 damage.
        if (attackEffects.ultimate == "Execute" && dwarfStats.getHealthPerc() <= 0.25f) {
            attackEffects.dmg = dwarfStats.getCurrentHealth() + 10f;
        }
        
        if(attackEffects.dmg > 0) {
            _bodyAnimator.GetHit(_direction);
        }

        // A Thief throws itself back once per physics step, and the push grows with missing
        // health. With dexterity 10 at 40% health, the bonus is 250 × 0.6 = 150, giving a force of
        // (direction × -180, 200). The attack's own push is then zeroed.
        if(dwarfStats.profession == "Thief") {
            if(!_forceApplied){
                _forceApplied = true;
                float bonus = (200f + dwarfStats.dexterity * 5) * (1f - dwarfStats.getHealthPerc());
                float impactY = -30f - bonus;
                float impactX = 50f + bonus;
                Vector2 impact = new Vector2(_direction * impactY, impactX);
                _rb.AddForce(impact) ;
            } 
            attackEffects.impactForce = new Vector2(0f, 0f);
        } else {
            // Other professions get the push captured on entry.
            attackEffects.impactForce = initialImpact;
        }
        ReceiveDamage(attackEffects, true, true);
    }

    public bool isUltimateTimerActive(string ultimateName) {
        // True only while the timed window runs and the equipped ultimate has this name.
        return ultimateActiveTimer > 0f && dwarfStats.ultimate == ultimateName;
    }

    public bool isUltimateActive(string ultimateName) {
        // The flag-based check, used by ultimates that are triggered on landing or that block mana
        // gain.
        return ultimateAttack && dwarfStats.ultimate == ultimateName;
    }

    /// <summary>
    /// DamageHandler computes the outcome. When the first returned flag is true, the death sequence
    /// below runs; in every case the popup logic follows.
    /// </summary>
    public virtual void ReceiveDamage(DamageAndEffectContainer attackEffects, bool showDmgNumber=true, bool isDodgeable = true)
    {
        if(dwarfStats.isDead) {
            return;
        }
        (bool dodge, float dmg) = _damageHandler.ReceiveDamage(attackEffects, isDodgeable);
        // Check for death (common for beer damage).
        bool crit = attackEffects.crit;
        if (dodge) {
            if (attackEffects.ultimate == "Execute") {
                showDmgNumber = false;
                // An Execute death shows the "executed" text in place of a number.
                popupHandler.DisplayText(transform.position, "executed", Color.red);
            }
            attackEffects.attacker.SignalKill(attackEffects);
            statusHandler.RemoveAllDebuffs();
            Vector2 impact = new Vector2(0f, 100f);
            _rb.AddForce(impact);
            _bodyAnimator.DeathAnimation();
            // The body leaves collisions, and lowering its ground by 0.26 lets the corpse sink.
            gameObject.layer     = LayerMask.NameToLayer("IgnoreCollision");
            dwarfStats.setGround(dwarfStats.getGround() - 0.26f);
            teamManager.SignalDeath(this, attackEffects.attacker);
            // Only enemy-side units play a death sound and roll for loot.
            if(!isPlayer)
            {
                PlayDeathSound();
                CheckLoot();
            }
        }
        // This logic is here to allow healing numbers to show up, even after death...
        if (_displayDamageSetting == "off") {
            showDmgNumber = false;
        }
        // In "crit" mode, only critical hits show a number.
        if(_displayDamageSetting == "crit" & showDmgNumber) {
            showDmgNumber = crit;
        }
        if(showDmgNumber && dmg >= 1) 
        {
            // Damage-over-time ticks use their own popup. Other hits shake the camera when the
            // displayed value reaches the threshold.
            if (attackEffects.source == "DoT") {
                popupHandler.DisplayDoT(transform.position, dmg, isPlayer);
            } else if (popupHandler.DisplayDamage(transform.position, dmg, crit, isPlayer) >= _screenShakeThreshold) {
                // Logic for visual screen shakes...
                ShakeCamera(0.2f, 0.05f);
            }
        }
    }

    /// <summary>
    /// Only Orcs have a death sound here. It is virtual so that subclasses can add others.
    /// </summary>
    public virtual void PlayDeathSound() {
        if (dwarfStats.race == Dwarf.Race.Orc) {
            attackAudio.clip = _clipOrcDeath;
            attackAudio.pitch = Random.Range(0.6f, 1.2f);
            attackAudio.Play();
        }
    }

    // Successfull Kill logic with on kill skills such as Ashbringer etc...
    public void SignalKill(DamageAndEffectContainer attackEffects) 
    {
        // A fire, ice or thunder damage-over-time kill marks the matching bringer item as used.
        // The item is added only if it is not already in the list.
        if (attackEffects.damageType == DamageAndEffectContainer.DamageType.Fire && attackEffects.source == "DoT" && dwarfStats.specialItems.Contains("Ashbringer") && !dwarfStats.specialItemsUsed.Contains("Ashbringer")) {
            dwarfStats.specialItemsUsed.Add("Ashbringer");
        }
        if (attackEffects.damageType == DamageAndEffectContainer.DamageType.Ice && attackEffects.source == "DoT" && dwarfStats.specialItems.Contains("Frostbringer") && !dwarfStats.specialItemsUsed.Contains("Frostbringer")) {
            dwarfStats.specialItemsUsed.Add("Frostbringer");
        }
        if (attackEffects.damageType == DamageAndEffectContainer.DamageType.Thunder && attackEffects.source == "DoT" && dwarfStats.specialItems.Contains("Stormbringer") && !dwarfStats.specialItemsUsed.Contains("Stormbringer")) {
            dwarfStats.specialItemsUsed.Add("Stormbringer");
        }

        string ultimate = attackEffects.ultimate;
        // Harvest heals a quarter of max health and, like Execute, restarts the ultimate after a
        // kill.
        if (ultimate == "Harvest") {
            ReceiveHealing(dwarfStats.getMaxHealth() / 4f, false, this, "ultimate");
            StartCoroutine(ReUseUltimate());
        }
        if (ultimate == "Execute") {
            StartCoroutine(ReUseUltimate());
        }
    }

    public IEnumerator ReUseUltimate() {
        // Resumes on the next frame, then starts ultimate preparation on the melee or ranged path
        // as IsRanged reports.
        yield return 0;
        if (!IsRanged()) {
            _meleeCombat.StartMeleeUltimatePrep();
        } else {
            _rangedCombat?.StartUltimatePrep();
        }
    }

    public void ReceiveHealing(float amount, bool isCrit, DwarfCombat healerCombat, string source = "") {
        if (suddenDeath) {
            return;
        }
        DwarfStats healer = healerCombat.dwarfStats;
        // Bleeding halves the heal, and a crit multiplies it by the healer's crit damage. For
        // example, 100 with bleeding and a 1.5 crit gives 75.
        if (statusHandler.HasDebuff(StatusHandler.Debuff.Bleeding)) {
            amount *= 0.5f;
        }
        if (isCrit) {
            amount *= healer.getCritDamage();
            teamManager.skillTreeEffects?.SignalCritHeal(healerCombat, this);
        }
        // The healer's secondary stats are percentages, so a value of 20 gives a 20% chance per
        // heal.
        if (healerCombat.dwarfStats.secondaryStats.ContainsKey("chanceToRemoveDebuff") && Random.Range(0f, 1f) < healerCombat.dwarfStats.secondaryStats["chanceToRemoveDebuff"] / 100.0f) {
            statusHandler.RemoveRandomDebuff();
        }
        if (healerCombat.dwarfStats.secondaryStats.ContainsKey("chanceToInspire") && Random.Range(0f, 1f) < healerCombat.dwarfStats.secondaryStats["chanceToInspire"] / 100.0f) {
            statusHandler.ApplyBuff(StatusHandler.Buff.Inspire, 5, healerCombat);
        }
        bool showDmg = true;
        if (_displayDamageSetting == "off") {
            showDmg = false;
        } else if (_displayDamageSetting == "crit") {
            showDmg = isCrit;
        }
        if(showDmg && amount >= 1) {
            // The popup shows the requested amount. The healer's battle stats are credited with
            // actualHeal, which restoreHealth returns, under the given source.
            popupHandler.DisplayHealing(transform.position, amount, isCrit);
        }
        float actualHeal = dwarfStats.restoreHealth(amount);
        if (source == "ultimate") {
            healerCombat.combatStats.battleStats.supportHealUltimate += actualHeal;
        } else if (source == "regeneration") {
            healerCombat.combatStats.battleStats.supportRegeneration += actualHeal;
        } else {
            healerCombat.combatStats.battleStats.supportHealAutoAttack += actualHeal;
        }
    }

    public void Flash(Color color) {
        _bodyAnimator.Flash(color);
    }

    public GameObject GetShoulderPoint()
    {
        return _bodyAnimator.ShoulderPoint;
    }

    public bool RestoreMana(float amount)
    {
        // Mana cannot be gained while an ultimate is active or its timer runs.
        if (ultimateActiveTimer > 0f || ultimateAttack) {
            return false;
        }
        if (dwarfStats.restoreMana(amount)){
            return true;
        }
        return false;
    }
    // Return the amount of mana actually burned.
    // Use this logic in ultimates and such, where we need both the amount actually burned, or the amount remaining.
    public float BurnMana(float amount) 
    {
        return dwarfStats.removeMana(amount);
    }

    public void Shatter(DwarfCombat combatOrigin)
    {
        // Heavier targets take more damage and more push. Trolls and Dragons always count as mass
        // 1.
        float massFactor = dwarfStats.getMass();
        if (dwarfStats.race == Dwarf.Race.Troll || dwarfStats.race == Dwarf.Race.Dragon) {
            massFactor = 1f;
        }
        Vector2 impact = combatOrigin.dwarfStats.getImpactForce();
        impact *= massFactor;
        _bodyAnimator.GetHit(_direction);
        DamageAndEffectContainer shatterContainer = new DamageAndEffectContainer(combatOrigin.combatStats.IsCriticalHit(), combatOrigin.combatStats.GetBaseAttackAmount(), impact);
        // Damage is base/2 plus base/4 times mass. For example, base 40 with mass 2 gives 20 + 20
        // = 40.
        shatterContainer.dmg = shatterContainer.dmg/2f + (shatterContainer.dmg / 4) * massFactor;
        // The "Shatter" tag makes DefendMelee return early, so this damage is applied only here.
        shatterContainer.ultimate = "Shatter";
        shatterContainer.attacker = combatOrigin;
        shatterContainer.impactForce = impact;
        shatterContainer.attacker.teamManager.skillTreeEffects?.AddMeleeAttackEffects(shatterContainer);
        ReceiveDamage(shatterContainer, true, true);
    }
    public void HealingRain(DwarfCombat healerDwarf)
    {
        // The healer's audio source plays the rain clip that this target loaded.
        healerDwarf.attackAudio.clip = _clipHealingRain;
        healerDwarf.attackAudio.Play();
        statusHandler.RemoveDebuff(StatusHandler.Debuff.Burning);
        // Clears burning and applies a 3s HealingRain buff credited to the healer.
        statusHandler.ApplyBuff(StatusHandler.Buff.HealingRain, 3f, healerDwarf);
    }

    public void Stossgebet(DwarfCombat healerDwarf)
    {
        healerDwarf.attackAudio.clip = _clipStossgebet;
        healerDwarf.attackAudio.Play();
        combatStats.RemoveAllArrows();
        // Clears attached arrows and heals four times the healer's heal amount, always as a crit.
        ReceiveHealing(healerDwarf.combatStats.GetHealAmount() * 4f, true, healerDwarf, "ultimate");
        _bodyAnimator.Stossgebet();
    }

    public bool LastPrayer()
    {
        // Returns false for melee units or when no ranged helper exists. Otherwise the ranged
        // helper decides.
        if (IsRanged()) {
            if (_rangedCombat == null)
            {
                return false;
            }
            return _rangedCombat.LastPrayer();
        }
        return false;
    }

    public DamageAndEffectContainer Attack() 
    {
        return _meleeCombat.Attack();
    }

    public float GetCurrentHelmetPosition()
    {
        // The animator's helmet offset, shifted down by 0.16, added to the unit's y.
        return transform.position.y + (_bodyAnimator.GetCurrentHelmetOffset() - 0.16f);
    }

    public Vector2 GetCenterOffset()
    {
        return _bodyAnimator.GetCenterOffset();
    }

    // New Loot System, we would like to just return a BattleManager.instance.item, and have the dust particle just appear ontop of the defeated dwarf
    // with the item in the middle.
    protected void CheckLoot()
    {
        // If BattleManager hands back an item, an ItemDrop prefab is spawned at ground level under
        // the fallen unit and given that item.
        Item loot = BattleManager.Instance.CheckEnemyForItem(dwarfStats);
        if (loot != null) {
            Vector2 dustParticlePosition = transform.position;
            dustParticlePosition.y = dwarfStats.getGround();
            GameObject itemDrop = Instantiate(Resources.Load("Combat/Prefabs/ItemDrop") as GameObject, dustParticlePosition, Quaternion.identity);
            itemDrop.GetComponent<ItemDropBehaviour>().item = loot;
        }
    }

    public bool IsRanged() {
        // Trolls are never ranged, even when a ranged helper was created for them.
        if (dwarfStats.race == Dwarf.Race.Troll) {
            return false;
        }
        return _rangedCombat != null;
    }

    public void ApplyImpact(Vector2 impact) {
        _rb.AddForce(impact);
    }

    public void StopForwardMovement() {
        // Only forward motion is cancelled. Knockback is left alone.
        if (_rb.velocity.x * _direction > 0f) {
            Vector2 velocity = _rb.velocity;
            velocity.x = 0f;
            _rb.velocity = velocity;
        }
    }

    public bool IsBeingPushedBack() {
        // True whenever the body is moving backwards relative to its facing.
        return _rb.velocity.x * _direction < 0f;
    }

    public void HolyBlock() {
        _meleeCombat.HolyBlock();
    }

    public int GetDrawingLayer() {
        return _bodyAnimator.GetDrawingLayer();
    }

    public void ShakeCamera(float duration, float magnitude) {
        teamManager.ShakeCamera(duration, magnitude);
    }
    public void SignalUltimateUse() {
        // Order: formation effects, then the unit's own stats, then the team's skill-tree hook.
        CheckAdditionalOnUltimateEffects();
        combatStats.SignalUltimateUse();
        teamManager.skillTreeEffects?.SignalUltimateUse(this);
    }

    private void CheckAdditionalOnUltimateEffects() {
        // Only player-side Supporters in the Bannerlords formation heal the whole team, by 25% of
        // their own max health.
        if (!isPlayer) {
            return;
        }
        // Bannerlords.
        if (dwarfStats.profession == "Supporter" && dwarfStats.formations.ContainsKey(ClanHelpers.Formation.Bannerlords)) {
            float healAmount = dwarfStats.getMaxHealth() * 0.25f;
            teamManager.HealAll(this, healAmount);
        }
    }

    public void HolyCrystalExplosion(float healAmount)
    {
        _bodyAnimator.StartEffectAnimation("holy_explosion", 0.5f, 1.0f);
        // Use a 0.5f radius.
        Collider2D[] targets = Physics2D.OverlapCircleAll(transform.position, 0.5f);
        foreach (var target in targets) {
            DwarfCombat targetCombat = target.GetComponent<DwarfCombat>();
            if (targetCombat == null || targetCombat.dwarfStats.isDead) {
                continue;
            }
            bool targetIsFriendly = targetCombat.isPlayer;
            if (isPlayer &&  targetIsFriendly) {
                targetCombat.ReceiveHealing(healAmount, false, this, "regeneration");
            }
            if (!isPlayer && !targetIsFriendly) {
                targetCombat.ReceiveHealing(healAmount, false, this, "regeneration");
            }
        }
    }
    public void DarkCrystalExplosion(float amount) {
        _bodyAnimator.StartEffectAnimation("dark_explosion", 0.5f, 1.0f);
        // The thorns push is (300, 100). It is mirrored for enemy-side casters so that it always
        // points at the opposing side.
        DamageAndEffectContainer thorns = new DamageAndEffectContainer(combatStats.IsCriticalHit(), amount, new Vector2(300, 100));
        thorns.attacker = this;
        thorns.source = "Reflected";
        thorns.damageType = DamageAndEffectContainer.DamageType.Dark;
        if (!isPlayer) {
            thorns.impactForce.x *= -1;
        }
        Collider2D[] targets = Physics2D.OverlapCircleAll(transform.position, 0.5f);
        // One copy is shared by all targets, with the crit rolled again for each of them. Only
        // units on the other side are hit, and ReceiveDamage ignores the dead.
        DamageAndEffectContainer dummyContainer = new DamageAndEffectContainer(thorns);
        foreach (var target in targets) {
            if (target.GetComponent<DwarfCombat>() != null) {
                bool targetIsFriendly = target.GetComponent<DwarfCombat>().isPlayer;
                dummyContainer.crit = combatStats.IsCriticalHit();
                if (isPlayer && !targetIsFriendly) {
                    target.GetComponent<DwarfCombat>().ReceiveDamage(dummyContainer, true, true);
                }
                if (!isPlayer &&  targetIsFriendly) {
                    target.GetComponent<DwarfCombat>().ReceiveDamage(dummyContainer, true, true);
                }
            }
        }
    }
}
