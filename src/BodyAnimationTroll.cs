using UnityEngine;
using System;


/**
Describes and handles the animation of all Troll Bosses
 */
public class BodyAnimationTroll : BodyAnimation {
	private float[] _offsetTrollShoulder = new float[] {0f, -0.01f, -0.02f, 0f, -0.01f, -0.02f};

	protected override void Awake() {
		base.Awake();
		// Troll pivot set after base.Awake so it overrides the default shoulder pivot.
		_shoulderRotationPoint.x = -0.39f;
		_shoulderRotationPoint.y = 0.12f;
	}

	/* Returns current offset
	 * Only used for shield blocking
	 */
	public override float GetCurrentHelmetOffset() {
		return 1000f; // Different behavior for Troll Boss, sufficient to only know, when blocked, impossible to rule out blocking Player hits for every frame
	}

	/// <summary>
	/// Chosen by name instead of weapon type; a name matching none of these leaves no translation
	/// or rotation, so Attack only sets timing.
	/// </summary>
	protected override void Start() {
		if (_dwarfStats.dwarfName.Contains("Cave")) { // Sword
			_attackTranslation = 0.15f;
			_attackType = AttackType.Sword;
			return;
		}
		if (_dwarfStats.dwarfName.Contains("Mountain")) { // OneHand
			_attackTranslation = 0.1f;
			_attackType = AttackType.OneHand;
			return;
		}
		if (_dwarfStats.dwarfName.Contains("Forest")) { // OneHand
			_attackTranslation = 0.1f;
			_attackType = AttackType.OneHand;
			return;
		}
	}

	public override AttackType Attack(float attackSpeed) {
		return base.Attack(attackSpeed);
	}

	/* Updates the position of all body parts depending on the index/frameNum */ 
	public override void UpdateBodyAnimationFrame(int frameNum) {
		Vector3 positionPoint = transform.position;
		// frameNum must be within 0..5; helmet and offhand points are not moved for trolls.
		positionPoint.y += _offsetTrollShoulder[frameNum];
		ShoulderPoint.transform.position = positionPoint;
		
		_frameNum = frameNum;
	}

	/* Part of an ugly correction from having changed the pivot point for the troll boss two handed weapons with 1H shader
	 */
	public override Vector2 GetCenterOffset() {
		return new Vector2(0.28f, -0.28f);
	}
}
