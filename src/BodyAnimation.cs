using UnityEngine;
using System;

/**
 * Used to handle all moveable body parts
 * Body Animation is partially handled by the Input Manager, however use of timer has to be ensured
 * Therefore every attack is started in UpdateBodyAnimation() then further actions are performed
 * A new attack should be performed soon after the current action as ended, to limit execution errors
 * To further limit issues, rotations are applied directly to the body parts (inheritage is not used)
 */
public class BodyAnimation : MonoBehaviour {
	public enum AttackType {OneHand, Dagger, Shield, Sword, Axe, Hammer, Staff, Scythe}; //OneHand here refers to both 1H Sword and 1H Mace
	public GameObject ShoulderPoint;
	public GameObject Shoulder;
	public GameObject Helmet;
	public GameObject OffhandPoint;
	public GameObject Offhand;
	protected GameObject _specialEffect;
	protected DwarfOutfitter _dwarfOutfitter;
	protected DwarfStats _dwarfStats;
	protected float _restoreTime;
	protected bool _resetPosition;
	protected int _direction = 1;
	protected float _targetAngle;
	protected float _targetTime;
	protected float _targetTranslationShoulder;
	protected float _targetTranslationOffhand;
	private float[] _offsetShoulder = new float[] {0f, 0.04f, 0.06f, 0.04f, 0f, 0.04f, 0.06f, 0.04f};
	private float[] _offsetOffhand = new float[] {0f, 0.04f, 0.06f, 0.04f, 0f, 0.04f, 0.06f, 0.04f};
	private float[] _offsetHelmet = new float[] {0f, 0.04f, 0.07f, 0.07f, 0f, 0.04f, 0.07f, 0.06f};
	protected int _frameNum;
	protected Vector2 _shoulderRotationPoint = new Vector2(-0.22f, -0.15f);
	protected AttackType _attackType;
	protected float _attackTranslation;
	protected float _attackRotation;


	protected virtual void Awake() {
		_dwarfStats = GetComponentInParent<DwarfStats>();
		_dwarfOutfitter = GetComponentInParent<DwarfOutfitter>();
		_targetAngle = 0f;
		_targetTranslationShoulder = 0f;
		_targetTranslationOffhand = 0f;
		_specialEffect = Resources.Load("Prefabs/SpecialEffect") as GameObject;
	}

	protected virtual void Start() {
		if (_dwarfStats.weaponType.Contains("(1H)")) { 	// OneHand
			_attackTranslation = 0.1f;
			_attackType = AttackType.OneHand;
			return;
		}
		if (_dwarfStats.weaponType.Contains("Dagger")) { // Dagger
			_attackTranslation = 0.1f;
			_attackType = AttackType.Dagger;
			return;
		}
		if (_dwarfStats.weaponType.Contains("Shield")) { // Shield
			_attackTranslation = 0.08f;
			_attackType = AttackType.Shield;
			return;
		}
		if (_dwarfStats.weaponType.Contains("Sword (2H)")) { // Sword (2H)
			_attackTranslation = 0.15f;
			_attackType = AttackType.Sword;
			return;
		}
		if (_dwarfStats.weaponType.Contains("Axe (2H)")) { // Axe (2H)
			_attackRotation = 50f;
			_attackType = AttackType.Axe;
			return;
		}
		if (_dwarfStats.weaponType.Contains("Hammer (2H)")) { // Hammer (2H)
			_attackRotation = 90f;
			_attackType = AttackType.Hammer;
			return;
		}
		if (_dwarfStats.weaponType.Contains("Staff (2H)") || _dwarfStats.weaponType.Contains("Banner (2H)")) { // Staff (2H) or Banner (2H)
			_attackRotation = 30f;
			_attackType = AttackType.Staff;
			return;
		}
		if (_dwarfStats.weaponType.Contains("Scythe (2H)")) { // Scythe (2H)
			_attackRotation = 120f;
			_attackType = AttackType.Scythe;
			return;
		}
	}

	public void SetDirection(int value) {
		_direction = value;
	}

	public float GetOffhandRotation() {
		return Quaternion.Angle(Offhand.transform.rotation, transform.rotation);
	}

	/* FixedUpdate function
	 * used for all attack, which involve rotation
	 */
	public void FixedUpdate() {
		if (Time.time < _restoreTime) {
			// Number of FixedUpdate calls per second, used to split the target motion evenly over
			// the animation time.
			float m_sampleFactor = 1.0f/Time.fixedDeltaTime;
			Vector3 axis = new Vector3 (0.0f, 0.0f, 1.0f);
			Vector3 origin = ShoulderPoint.transform.position;
			// The pivot mirrors with the facing direction on x only; y is shared by both
			// directions.
			origin.x += _shoulderRotationPoint.x * _direction;
			origin.y += _shoulderRotationPoint.y;

			// Per-step share of the motion: spread over targetTime seconds at fixedDeltaTime
			// steps, e.g. 90 degrees over 0.5s at 0.02s steps gives 90 / (50 * 0.5) = 3.6 degrees
			// per step, so the full target is reached when _restoreTime passes.
			float degreeRotation = _direction * _targetAngle / (m_sampleFactor * _targetTime);
			Shoulder.transform.RotateAround(origin, axis, degreeRotation);
			Offhand.transform.RotateAround(origin, axis, degreeRotation);

			float translationShoulder = _direction * _targetTranslationShoulder / (m_sampleFactor * _targetTime);
			Shoulder.transform.Translate(Vector3.right * translationShoulder);
			float translationOffhand = _direction * _targetTranslationOffhand / (m_sampleFactor * _targetTime);
			Offhand.transform.Translate(Vector3.right * translationOffhand);
		} else {
			// Snaps both parts back to ShoulderPoint once, then clears the targets so a later
			// RotateArms or Attack starts from zero translation and angle.
			if (_resetPosition) {
				Shoulder.transform.rotation = ShoulderPoint.transform.rotation;
				Shoulder.transform.position = ShoulderPoint.transform.position;
				// The offhand is reset to the shoulder point's transform, not to OffhandPoint.
				Offhand.transform.rotation = ShoulderPoint.transform.rotation;
				Offhand.transform.position = ShoulderPoint.transform.position;
				_resetPosition = false;
				_targetAngle = 0f;
				_targetTranslationShoulder = 0f;
				_targetTranslationOffhand = 0f;
			}
		}
	}

	/* Starts the animation for ultimates which have a chargeup animation
	 */
	public void StartUltimateAnimation(string ultimate) {
		_dwarfOutfitter.GetChargeAnimator().GetComponent<SpriteRenderer>().enabled = true;
		_dwarfOutfitter.GetChargeAnimator().enabled = true;
		_dwarfOutfitter.ActivateOutlineMaterial();
		Color c = Color.white;

		switch (ultimate) {
			case "Dancing Dagger":
			case "Gas Grenade":
				_dwarfOutfitter.GetChargeAnimator().Play("dagger_charge");
				break;
			case "Bloodseeker":
				_dwarfOutfitter.GetChargeAnimator().Play("bloodseeker_charge");
				break;
			case "Shatter":
			case "Harvest":
			case "Deliverance":
				_dwarfOutfitter.GetChargeAnimator().Play("hammer_charge");
				break;
			case "Arrowgance":
			case "Piercing Arrow":
			case "Staggering Shot":
			case "Axe Throw":
				_dwarfOutfitter.GetChargeAnimator().Play("arrow_charge");
				break;
			case "Shieldwall":
				_dwarfOutfitter.GetChargeAnimator().Play("shieldwall");
				c.a = 0.8f;
				_dwarfOutfitter.GetChargeAnimator().GetComponent<SpriteRenderer>().color = c;
				break;
			case "Blade Dance":
				_dwarfOutfitter.GetChargeAnimator().Play("blade_dance");
				c.a = 0.8f;
				_dwarfOutfitter.GetChargeAnimator().GetComponent<SpriteRenderer>().color = c;
				break;
			case "Barrier":
				_dwarfOutfitter.GetChargeAnimator().Play("barrier");
				c.a = 0.7f;
				_dwarfOutfitter.GetChargeAnimator().GetComponent<SpriteRenderer>().color = c;
				break;
			case "Avalanche":
				_dwarfOutfitter.GetChargeAnimator().Play("ice_charge");
				break;
			case "Pyromaniac":
				_dwarfOutfitter.GetChargeAnimator().Play("staff_serpent_charge");
				c.a = 0.8f;
				_dwarfOutfitter.GetChargeAnimator().GetComponent<SpriteRenderer>().color = c;
				break;
			case "Avatar of Fire":
				_dwarfOutfitter.GetChargeAnimator().Play("staff_dragon_charge");
				c.a = 0.8f;
				_dwarfOutfitter.GetChargeAnimator().GetComponent<SpriteRenderer>().color = c;
				break;
			case "Execute":
			case "Leap of Faith":
				_dwarfOutfitter.GetChargeAnimator().GetComponent<SpriteRenderer>().enabled = false;
				_dwarfOutfitter.GetChargeAnimator().enabled = false;
				break;
			case "Nightmare":
				_dwarfOutfitter.GetChargeAnimator().Play("charge_darkstaff");
				c.a = 0.8f;
				_dwarfOutfitter.GetChargeAnimator().GetComponent<SpriteRenderer>().color = c;
				break;
			default:
				_dwarfOutfitter.GetChargeAnimator().Play("magic_charge");
				break;
		}
	}

	public void StopUltimateAnimation() {
		_dwarfOutfitter.RemoveOutlineMaterial();
		_dwarfOutfitter.GetChargeAnimator().GetComponent<SpriteRenderer>().enabled = false;
		_dwarfOutfitter.GetChargeAnimator().GetComponent<SpriteRenderer>().color = Color.white;
		_dwarfOutfitter.GetChargeAnimator().enabled = false;
	}

	public void StartHealOverTimeAnimation() {
		Color c = Color.white;
		c.a = 0.75f;
		_dwarfOutfitter.GetHealEffectAnimator().GetComponent<SpriteRenderer>().color = c;
		_dwarfOutfitter.GetHealEffectAnimator().Play("healing_rain");
	}

	public void StopHealOverTimeAnimation() {
		_dwarfOutfitter.GetHealEffectAnimator().GetComponent<SpriteRenderer>().color = Color.white;
		_dwarfOutfitter.GetHealEffectAnimator().Play("Idle");
	}

	/* Apply a rotation to all body parts
	 * targetAngle angle of finished rotation
	 * targetTime ending (from start) of the animation
	 * resetRotation if set to false arms won't return to default position
	 */
	public void RotateArms(float targetAngle, float targetTime, bool resetRotation = false) {
		_targetTime = targetTime;
		_targetAngle = targetAngle;
		// Only one motion runs at a time: a new call overwrites the running target and restart
		// time.
		_restoreTime = Time.time + _targetTime;
		_resetPosition = resetRotation;
	}

	/* Show animation for receiving damage
	 * In combination with params for knockback impair
	 */
	public void GetHit(int direction) {
		if (_dwarfOutfitter.GetHitAnimator() != null) {
			Vector3 pos = _dwarfOutfitter.GetHitAnimator().transform.parent.transform.position;
			// Randomised offset so repeated hits do not draw the blood effect on the same spot; x
			// shifts against the facing direction.
			pos.x -= _direction * UnityEngine.Random.Range(0.05f, 0.25f);
			pos.y -= UnityEngine.Random.Range(0.05f, 0.25f);
			_dwarfOutfitter.GetHitAnimator().transform.position = pos;
			// A positive direction plays the red blood effect, anything else the green one.
			if (direction > 0) {
				_dwarfOutfitter.GetHitAnimator().Play("blood_hit");
			} else {
				_dwarfOutfitter.GetHitAnimator().Play("blood_hit_green");
			}
		}
	}

	/* Healing ultimate stossgebet
	 * Makes the player flash green and plays the healing particle effect
	 * Healing itself is done in the player/enemy manager due do higher complexity
	 */
	public void Stossgebet() {
		Flash(Color.green);
		_dwarfOutfitter.GetHealEffectAnimator().Play("heal_ultimate");
	}

	/* Death animation done midfight
	 */
	public void DeathAnimation() {
		// Detached before the owner dies so the death animation keeps playing, then destroyed
		// after one second.
		_dwarfOutfitter.GetHealEffectAnimator().gameObject.transform.parent = null;
		_dwarfOutfitter.GetHealEffectAnimator().Play("death_animation");
		Destroy(_dwarfOutfitter.GetHealEffectAnimator().gameObject, 1f);
		_dwarfOutfitter.Death();
	}

	/* checks if an attack (melee) is possible
	 * Generic version to ensure forced to not attack, if time isn't right
	 */
	public bool CanAttack() {
		// No new melee attack while the previous motion is still running, since both share one set
		// of targets.
		if (Time.time < _restoreTime) {
			return false;
		}
		// Bow and cannon users never melee; they use AttackCannon instead.
		if (_dwarfStats.weaponType.Contains("Bow") || _dwarfStats.weaponType.Contains("Cannon")) {
			return false;
		}
		return true;
	}

	/* Start animation for melee attack
	 * attackSpeed time in sec for attack to finish, also cooldown
	 */
	public virtual AttackType Attack(float attackSpeed) {
		// An angle that RotateArms left without reset is cleared: a translation attack does not turn.
		_targetAngle = 0f;
		// The part is pushed forward at once and the negative target pulls it back over
		// attackSpeed seconds, ending at the start point.
		if (_attackTranslation > 0f) {
			Offhand.transform.Translate(Vector3.right * _attackTranslation * _direction);
			_targetTranslationOffhand = _attackTranslation * -1f;
			// One-handed weapons move only the offhand; every other translation type moves the
			// shoulder as well.
			if (_attackType != AttackType.OneHand) {
				Shoulder.transform.Translate(Vector3.right * _attackTranslation * _direction);
				_targetTranslationShoulder = _attackTranslation * -1f;
			}
		}
		if (_attackRotation > 0f) {
			// Swing is wound back by the full angle at once, then FixedUpdate rotates it forward
			// by the same amount, e.g. the hammer goes back 90 and returns over attackSpeed.
			RotateShoulder(_attackRotation * -1f);
			_targetAngle = _attackRotation;
		}
		// attackSpeed must be above zero, as FixedUpdate divides by it.
		_targetTime = attackSpeed;
		_restoreTime = Time.time + _targetTime;
		_resetPosition = true;
		return _attackType;
	}

	/* Start animation for cannon/gun
	 * attackSpeed time in sec for attack to finish, also cooldown
	 */
	public void AttackCannon(float attackSpeed) {
		// Recoil: both parts jump back by 0.02 and slide forward over attackSpeed seconds.
		Shoulder.transform.Translate(Vector3.right * -0.02f * _direction);
		_targetTranslationShoulder = 0.02f;
		Offhand.transform.Translate(Vector3.right * -0.02f * _direction);
		_targetTranslationOffhand = 0.02f;
		_targetAngle = 0f;
		_targetTime = attackSpeed;
		_restoreTime = Time.time + _targetTime;
		_resetPosition = true;
	}

	/* Rotate the shoulders around an origin point
	 * angle for rotation amount
	 */
	public void RotateShoulder(float angle) {
		Vector3 axis = new Vector3(0.0f, 0.0f, 1.0f);
		Vector3 origin = ShoulderPoint.transform.position;
		origin.x += _shoulderRotationPoint.x * _direction;
		origin.y += _shoulderRotationPoint.y;
		Shoulder.transform.RotateAround(origin, axis, angle * _direction);
	}

	/* Updates the position of all body parts depending on the index/frameNum
	 */ 
	public virtual void UpdateBodyAnimationFrame(int frameNum) {
		Vector3 positionPoint = transform.position;
		// frameNum must be within 0..7, the length of the offset tables.
		positionPoint.y += _offsetShoulder[frameNum];
		ShoulderPoint.transform.position = positionPoint;
		Vector3 positionHelmet = transform.position;
		positionHelmet.y += _offsetHelmet[frameNum];
		Helmet.transform.position = positionHelmet;
		Vector3 positionOffhand = transform.position;
		positionOffhand.y += _offsetOffhand[frameNum];
		OffhandPoint.transform.position = positionOffhand;
		_frameNum = frameNum;
	}

	/* Returns current offset
	 * Only used for shield blocking
	 */
	public virtual float GetCurrentHelmetOffset() {
		// Index comes from the last frame set through UpdateBodyAnimationFrame, 0 before the first
		// call.
		return _offsetHelmet[_frameNum];
	}

	/* Returns current offset
	 */
	public float GetCurrentShoulderOffset() {
		return _offsetShoulder[_frameNum];
	}

	/* Flashes the sprites layered on top (clothing/helmet/skin) with the given color
	 */
	public void Flash(Color color) {
		_dwarfOutfitter.Flash(color);
	}

	/* Attack with Ultimate Bloodseeker
	 * attackSpeed time in sec for attack to finish, also cooldown
	 */
	public void Bloodseeker(float attackSpeed) {
		Attack(attackSpeed);
		_dwarfOutfitter.GetUltimateAnimator().Play("bloodseeker");
		_dwarfOutfitter.GetUltimateAnimator().GetComponent<FadingScript>().StartFading(1.6f);
	}

	/* Attack with Ultimate Shatter
	 * attackSpeed time in sec for attack to finish, also cooldown
	 */
	public void Shatter(float attackSpeed) {
		// Extra wind-up added before Attack, which applies the weapon's own rotation on top.
		RotateShoulder(-30f);
		Attack(attackSpeed);
		_dwarfOutfitter.GetUltimateAnimator().Play("shatter");
		_dwarfOutfitter.GetUltimateAnimator().GetComponent<FadingScript>().StartFading(1f);
	}

	/* Attack with Ultimate Execute
	 * attackSpeed time in sec for attack to finish, also cooldown
	 */
	public void Execute(float attackSpeed) {
		RotateShoulder(-45f);
		Attack(attackSpeed);
		_dwarfOutfitter.GetUltimateAnimator().Play("execute");
		_dwarfOutfitter.GetUltimateAnimator().GetComponent<FadingScript>().StartFading(1f);
	}

	public SpecialEffectBehavior StartEffectAnimation(string effectName, float duration, float alpha = 1f) {
		Color c = Color.white;
		c.a = alpha;
		Vector2 pos = ShoulderPoint.transform.position;
		SpecialEffectBehavior tempEffect = Instantiate(_specialEffect, pos, Quaternion.identity).GetComponent<SpecialEffectBehavior>();
		tempEffect.specialEffectName = effectName;
		tempEffect.aliveTime = duration;
		// Random start frame so several effects on screen do not animate in lockstep.
		tempEffect.startFrame = UnityEngine.Random.Range(0, 1f);
		tempEffect.transform.parent = ShoulderPoint.transform;
		SpriteRenderer spriteRenderer = tempEffect.GetComponent<SpriteRenderer>();
		// Sorting layer name is built from the owner's drawing layer so the effect draws with that
		// character.
		spriteRenderer.sortingLayerID = SortingLayer.NameToID("Char " + _dwarfOutfitter.GetDrawingLayer());
		spriteRenderer.color = c;
		// Effects are drawn mirrored when facing left, matching the body.
		if (_direction < 0) {
			spriteRenderer.flipX = true;
		}
		return tempEffect;
	}


	/* Changes the color of the dwarf
	 * The color stacks with the other effects -> mathmatical product of colors
	 * Bleed to color of tint
	 * @param isBleeding true: (high red) false: (white)
	 */
	public void Bleed(bool isBleeding) {
		if (isBleeding) {
			_dwarfOutfitter.SetRendererColor(new Color(1, 0.25f, 0.25f));
		} else {
			_dwarfOutfitter.SetRendererColor(Color.white);
		}
	}


	/* Changes the color of the dwarf
	 * The color stacks with the other effects -> mathmatical product of colors
	 * Chill to color of tint
	 * @param isChilled true: (blue) false: (white)
	 */
	public void Chill(bool isChilled) {
		if (isChilled) {
			_dwarfOutfitter.SetRendererColor(new Color(93f/255f, 144f/255f, 177f/255f));
		} else {
			_dwarfOutfitter.SetRendererColor(Color.white);
		}
	}

	/* Changes the color of the dwarf
	 * The color stacks with the other effects -> mathmatical product of colors
	 * Burn to color of tint
	 */
	public void Burn(bool isBurning) {
		// The fade is started on every call, also when burning is switched off.
		_dwarfOutfitter.GetBurnAnimator().GetComponent<FadingScript>().StartFadeFromColor(0.5f, Color.red);
		_dwarfOutfitter.GetBurnAnimator().GetComponent<SpriteRenderer>().enabled = isBurning;
		_dwarfOutfitter.GetBurnAnimator().enabled = isBurning;
	}

	/* Shows or hides the freeze effect
	 */
	public void Freeze(bool isFrozen) {
		_dwarfOutfitter.GetFreezeAnimator().GetComponent<SpriteRenderer>().enabled = isFrozen;
		_dwarfOutfitter.GetFreezeAnimator().enabled = isFrozen;
		_dwarfOutfitter.Freeze(isFrozen);
	}

	/* Shows or hides the shock effect
	 */
	public void Shock(bool isShocked) {
		_dwarfOutfitter.GetShockAnimator().GetComponent<SpriteRenderer>().enabled = isShocked;
		_dwarfOutfitter.GetShockAnimator().enabled = isShocked;
	}

	/* Starts or stops the poison particle effect
	 * @param poisonNum number of poison stacks, emission grows with it
	 */
	public void Poison(int poisonNum) {
		// Zero stops emission; any other count restarts it.
		if (poisonNum == 0) {
			_dwarfOutfitter.GetPoisonEffectPS().Stop();
		} else {
			var emission = _dwarfOutfitter.GetPoisonEffectPS().emission;
			// Rate grows by 3 per stack and caps at 20, e.g. 1 stack gives 5, 6 stacks give 20.
			emission.rateOverTime = Mathf.Min(20, 2 + poisonNum*3);
			_dwarfOutfitter.GetPoisonEffectPS().Play();
		}
	}


	/* Considering a different center on the map then the player position,
	 * is found at the position of the top left corner, for the standard dwarves,
	 * effects like freezing, poisoning or burning are then placed at that position
	 */
	public virtual Vector2 GetCenterOffset() {
		return new Vector2(0f, 0f);
	}

	public int GetDrawingLayer() {
		return _dwarfOutfitter.GetDrawingLayer();
	}

	public void Flip(bool flip) {
		int preDirection = _direction;
		if (flip) {
			_direction = -1;
		} else {
			_direction = 1;
		}
		// Only a real change of direction resets the arm parts, since the pivot used for rotation
		// is mirrored with the direction.
		if (preDirection != _direction) {
			Shoulder.transform.rotation = ShoulderPoint.transform.rotation;
			Shoulder.transform.position = ShoulderPoint.transform.position;
			Offhand.transform.rotation = ShoulderPoint.transform.rotation;
			Offhand.transform.position = ShoulderPoint.transform.position;
		}
		_dwarfOutfitter.FlipAllRenderers(flip);
	}
}
