using UnityEngine;
using System;

/**
Describes and handles the animation of the Dragon Boss
 */

public class BodyAnimationDragon : BodyAnimation {
	private float[] _offsetDragonHeadX = new float[] {0f, -0.01f, -0.01f, -0.01f, 0f, 0f, 0f, 0.02f, 0.02f, 0.01f, 0.01f, 0f};
	private float[] _offsetDragonHeadY = new float[] {0f, -0.02f, -0.04f, -0.06f, -0.08f, -0.1f, -0.12f, -0.1f, -0.08f, -0.06f, -0.04f, -0.02f};
	private float[] _offsetDragonWingX = new float[] {0f, 0.01f, 0.01f, 0.01f, 0.02f, 0.02f, 0.03f, 0.03f, 0.02f, 0.01f, 0f, -0.01f};
	private float[] _offsetDragonWingY = new float[] {0f, -0.01f, -0.03f, -0.04f, -0.06f, -0.08f, -0.09f, -0.07f, -0.05f, -0.02f, 0f, 0.02f};
	private string _attackMeleeString = "dragon_attack_melee";
	private string _attackRangedString = "dragon_attack_ranged";
	public AudioSource extraAudio;
	private DragonOutfitter _dragonOutfitter;
	private AudioClip _clipStormBite;

	protected override void Awake() {
		base.Awake();
		// Dragon wings rotate around their own pivot, set after base.Awake so the base default is
		// overwritten.
		_shoulderRotationPoint.x = -0.25f;
		_shoulderRotationPoint.y = 0.25f;
		// Cast fails unless the outfitter found in the parent is a DragonOutfitter.
		_dragonOutfitter = (DragonOutfitter)_dwarfOutfitter;
		extraAudio.volume = SoundManager.Instance.soundVolume;
		_clipStormBite = Resources.Load("Sounds/dragon_stormbite") as AudioClip;

		// Raid level 3 and 5 switch to the ice and storm attack animations; other levels keep the
		// plain ones.
		int raidDifficulty = (int) MainManager.Instance.raidLevel;
		if (raidDifficulty == 3) {
			_attackMeleeString += "_ice";
			_attackRangedString += "_ice";
		}
		if (raidDifficulty == 5) {
			_attackMeleeString += "_storm";
			_attackRangedString += "_storm";
		}
	}

	/* Returns current offset
	 * Only used for shield blocking
	 */
	public override float GetCurrentHelmetOffset() {
		return 1000f; // Different behavior for the dragon boss, sufficient to only know, when blocked, impossible to rule out blocking Player hits for every frame
	}

	public override AttackType Attack(float attackSpeed) {
		// Scaled by the time scale before being used as the cooldown in game time.
		attackSpeed *= Time.timeScale;
		// Always reports Staff, whatever the boss carries.
		AttackType attackType = AttackType.Staff;
		// Only the head animator attacks; arm targets are left untouched, so the reset afterwards
		// only snaps the parts back.
		_dragonOutfitter.dragonHeadAnimator.Play(_attackMeleeString);
		extraAudio.clip = _clipStormBite;
		extraAudio.pitch= UnityEngine.Random.Range(0.8f, 1.1f);
		extraAudio.Play();
		_targetTime = attackSpeed;
		_restoreTime = Time.time + _targetTime;
		_resetPosition = true;
		return attackType;
	}

	public void AttackRanged() {
		_dragonOutfitter.dragonHeadAnimator.Play(_attackRangedString);
	}

	/* Updates the position of all body parts depending on the index/frameNum */ 
	public override void UpdateBodyAnimationFrame(int frameNum) {
		Vector3 positionHelmet = transform.position;
		// frameNum must be within 0..11, the dragon tables having twelve frames.
		positionHelmet.x += _offsetDragonHeadX[frameNum];
		positionHelmet.y += _offsetDragonHeadY[frameNum];
		Helmet.transform.position = positionHelmet;
		Vector3 positionShoulder = transform.position;
		positionShoulder.x += _offsetDragonWingX[frameNum];
		positionShoulder.y += _offsetDragonWingY[frameNum];
		ShoulderPoint.transform.position = positionShoulder;

		_frameNum = frameNum;
	}

	public void ActivateMirrorScales() {
		_dragonOutfitter.ActivateOutline();
	}

	public void DeactivateMirrorScales() {
		_dragonOutfitter.DeactivateOutline();
	}

	/* Returns the current position of the head (used for ultimate selection) */ 
	public Vector2 GetHeadPosition() {
		return Helmet.transform.position;
	}

	/* Part of an ugly correction from having changed the pivot point for the dragon asset
	 * in order to be able to turn it
	 */
	public override Vector2 GetCenterOffset() {
		return new Vector2(-0.8f, -0.44f);
	}
}
