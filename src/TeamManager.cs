/*
 * Tracks one side of a battle, player or enemy as set by IsPlayer, and answers targeting and
 * healing queries over its members. Members join through SignalNewMember, which grows
 * teamMembersCombat and totalHealth and marks the team ready once the count matches the roster in
 * MainManager. SignalDeath counts members down and, at zero, starts a delay after which Update
 * calls BattleManager.BattleOver. The Find methods scan living members by position, health or
 * status; the player's front is its largest x and the enemy's front its smallest. Under the
 * StrengthInNumbers formation the player team recomputes the mean x of its living members every
 * half second.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class TeamManager : MonoBehaviour
{
	/// <summary>
	/// Registers with BattleManager first. The centroid timer runs only for the player team under
	/// StrengthInNumbers, first firing half a second after Start.
	/// </summary>
	private void Start()
	{
		this.totalBounty = 0;
		this.allMembersReady = false;
		BattleManager.Instance.SetManager(this, this.IsPlayer);
		if (this.IsPlayer)
		{
			this.skillTreeEffects = new SkillTreeEffects();
			if (MainManager.Instance.activeFormation == MainManager.ActiveFormation.StrengthInNumbers)
			{
				this._timerCentroid = Time.time + 0.5f;
				this._updateCentroid = true;
			}
		}
	}

	private void Update()
	{
		// After the last death, waits until _gameoverTime before calling BattleOver.
		if (this._battleOver)
		{
			if (Time.time > this._gameoverTime)
			{
				BattleManager.Instance.BattleOver();
			}
		}
		if (this._updateCentroid && Time.time > this._timerCentroid)
		{
			this.UpdateTeamCentroid();
			this._timerCentroid = Time.time + 0.5f;
		}
	}

	/// <summary>
	/// Averages the x of living members; for example, members at x = 2 and x = 6 give 4. With no
	/// living member this is float 0/0, which gives NaN.
	/// </summary>
	private void UpdateTeamCentroid()
	{
		float positionSum = 0f;
		int livingCount = 0;
		for (int i = 0; i < this.teamMembersCombat.Count; i++)
		{
			if (!this.teamMembersCombat[i].dwarfStats.isDead)
			{
				livingCount++;
				positionSum += this.teamMembersCombat[i].transform.position.x;
			}
		}
		this._teamCentroid = positionSum / livingCount;
	}

	public float GetTeamCentroid()
	{
		return this._teamCentroid;
	}

	public void ShakeCamera(float duration, float magnitude)
	{
		this.cameraRunner.ShakeCamera(duration, magnitude);
	}

	/// <summary>
	/// Builds per-member stats keyed by dwarf id. Each float stat is cast to int before the totals
	/// are summed, so fractions drop per term: 10.7 auto-attack plus 5.6 ultimate gives damageDealt
	/// 15, not 16.
	/// </summary>
	public Dictionary<int, Dictionary<string, int>> GetBattleStats()
	{
		Dictionary<int, Dictionary<string, int>> statsById = new Dictionary<int, Dictionary<string, int>>();
		foreach (DwarfCombat dwarfCombat in this.teamMembersCombat)
		{
			DwarfStats dwarfStats = dwarfCombat.dwarfStats;
			CombatStats.BattleStats battleStats = dwarfCombat.combatStats.battleStats;
			int damageDealt = (int)battleStats.damageAutoAttack + (int)battleStats.damageUltimate + (int)battleStats.damageDoT + (int)battleStats.damageReflected;
			int damageReceived = (int)battleStats.defenseTaken + (int)battleStats.defenseReduction + (int)battleStats.defenseDodged + (int)battleStats.defenseBlocked;
			int healDone = (int)battleStats.supportHealAutoAttack + (int)battleStats.supportHealUltimate + (int)battleStats.supportShield + (int)battleStats.supportRegeneration;
			statsById[dwarfStats.id] = new Dictionary<string, int>
			{
				{
					"kills",
					battleStats.killCount
				},
				{
					"damageDealt",
					damageDealt
				},
				{
					"damageReceived",
					damageReceived
				},
				{
					"healDone",
					healDone
				},
				{
					"damageAutoAttack",
					(int)battleStats.damageAutoAttack
				},
				{
					"damageUltimate",
					(int)battleStats.damageUltimate
				},
				{
					"damageDoT",
					(int)battleStats.damageDoT
				},
				{
					"damageReflected",
					(int)battleStats.damageReflected
				},
				{
					"defenseTaken",
					(int)battleStats.defenseTaken
				},
				{
					"defenseReduction",
					(int)battleStats.defenseReduction
				},
				{
					"defenseDodged",
					(int)battleStats.defenseDodged
				},
				{
					"defenseBlocked",
					(int)battleStats.defenseBlocked
				},
				{
					"supportHealAutoAttack",
					(int)battleStats.supportHealAutoAttack
				},
				{
					"supportHealUltimate",
					(int)battleStats.supportHealUltimate
				},
				{
					"supportShield",
					(int)battleStats.supportShield
				},
				{
					"supportRegeneration",
					(int)battleStats.supportRegeneration
				}
			};
			// Each used special item adds its name as a key with value 1. Dictionary.Add throws if
			// a name repeats in specialItemsUsed or equals one of the fixed keys above.
			foreach (string itemName in dwarfStats.specialItemsUsed)
			{
				Debug.Log("Special Item used: " + itemName);
				statsById[dwarfStats.id].Add(itemName, 1);
			}
		}
		return statsById;
	}

	/// <summary>
	/// Called once per spawned member, which is added before the readiness check. The player side
	/// is ready when the count reaches the playerDwarfs roster size, for example on the third of
	/// three dwarfs, and takes its first centroid then. The enemy side compares the count against
	/// orcs plus trolls plus dragons.
	/// </summary>
	public void SignalNewMember(DwarfCombat dwarfCombat)
	{
		this._numMembers++;
		this.teamMembersCombat.Add(dwarfCombat);
		this.totalHealth += (int)dwarfCombat.dwarfStats.getMaxHealth();
		if (this.IsPlayer && this._numMembers == MainManager.Instance.playerDwarfs.Count)
		{
			this.allMembersReady = true;
			this.aliveCounter.text = this._numMembers.ToString();
			this.UpdateTeamCentroid();
		}
		int orcCount = MainManager.Instance.enemyOrcs.Count;
		int trollCount = MainManager.Instance.enemyTrolls.Count;
		int dragonCount = MainManager.Instance.enemyDragons.Count;
		int enemyCount = orcCount + trollCount + dragonCount;
		if (!this.IsPlayer && this._numMembers == enemyCount)
		{
			this.allMembersReady = true;
			this.aliveCounter.text = this._numMembers.ToString();
		}
	}

	/// <summary>
	/// Sums current health over every member, dead ones included.
	/// </summary>
	public float GetCurrentTeamHealth()
	{
		float teamHealth = 0f;
		foreach (DwarfCombat dwarfCombat in this.teamMembersCombat)
		{
			teamHealth += dwarfCombat.dwarfStats.getCurrentHealth();
		}
		return teamHealth;
	}

	/// <summary>
	/// Divides by the max health summed at join time; for example, 150 of 400 gives 0.375. With no
	/// members this is float 0/0, which gives NaN.
	/// </summary>
	public float GetCurrentTeamHealthPerc()
	{
		return this.GetCurrentTeamHealth() / this.totalHealth;
	}

	/// <summary>
	/// Heals two allies, preferring burning ones; with no burning ally, the weakest living ally is
	/// healed first.
	/// </summary>
	public void HealingRain(DwarfCombat healerDwarf)
	{
		// noneBurning records that no ally was burning, so the first target was simply the weakest
		// ally.
		bool noneBurning = false;
		DwarfCombat firstTarget = this.FindLowestHealthAlly(true, false);
		if (firstTarget == null)
		{
			noneBurning = true;
			firstTarget = this.FindLowestHealthAlly(false, false);
		}
		firstTarget.HealingRain(healerDwarf);
		// Searched again after the first heal, so it sees updated health and status. With no
		// burning ally at the start, the second-weakest ally is chosen instead, so the same ally
		// is not picked twice.
		DwarfCombat secondTarget = this.FindLowestHealthAlly(true, false);
		if (secondTarget == null)
		{
			if (noneBurning)
			{
				secondTarget = this.FindSecondLowestHealthAlly(firstTarget);
			}
			else
			{
				secondTarget = this.FindLowestHealthAlly(false, false);
			}
		}
		if (secondTarget != null)
		{
			secondTarget.HealingRain(healerDwarf);
		}
	}

	/// <summary>
	/// Heals the weakest living ally. On the player side, when that ally is below 25% health, it
	/// also records the healer's Archangel Figurine as used and announces the rescue.
	/// </summary>
	public void Stossgebet(DwarfCombat healerDwarf)
	{
		DwarfCombat target = this.FindLowestHealthAlly(false, false);
		DwarfStats healerStats = healerDwarf.dwarfStats;
		if (this.IsPlayer && target.dwarfStats.getHealthPerc() < 0.25f)
		{
			// Read before target.Stossgebet heals, so the message shows the health the ally was
			// saved from.
			int healthBefore = (int)target.dwarfStats.getCurrentHealth();
			int index = UnityEngine.Random.Range(0, DwarfDatabase.HealingMessages.Count);
			this.ArchAngelFigurine(healerDwarf);
			BattleManager.Instance.DisplayAnnouncement(string.Format(DwarfDatabase.HealingMessages[index], healerStats.dwarfName, target.dwarfStats.dwarfName, healthBefore), Color.green, 0);
		}
		target.Stossgebet(healerDwarf);
	}

	public void HealAll(DwarfCombat healerDwarf, float amount)
	{
		foreach (DwarfCombat dwarfCombat in this.teamMembersCombat)
		{
			if (!dwarfCombat.dwarfStats.isDead)
			{
				dwarfCombat.ReceiveHealing(amount, false, healerDwarf, "ultimate");
			}
		}
	}

	/// <summary>
	/// Records the figurine as used only if the healer carries one, and at most once;
	/// GetBattleStats then reports it with value 1.
	/// </summary>
	private void ArchAngelFigurine(DwarfCombat healerDwarf)
	{
		if (healerDwarf.dwarfStats.specialItems.Contains("Archangel Figurine") && !healerDwarf.dwarfStats.specialItemsUsed.Contains("Archangel Figurine"))
		{
			healerDwarf.dwarfStats.specialItemsUsed.Add("Archangel Figurine");
		}
	}

	/// <summary>
	/// The first living ally with the Last Prayer ultimate whose LastPrayer() returns true clears
	/// the low-health dwarf's debuffs and heals it to full. The break keeps any later Last Prayer
	/// holder from also firing.
	/// </summary>
	public void SignalLowHealth(DwarfCombat lowHealthDwarf)
	{
		foreach (DwarfCombat dwarfCombat in this.teamMembersCombat)
		{
			if (!dwarfCombat.dwarfStats.isDead)
			{
				if (dwarfCombat.dwarfStats.ultimate == "Last Prayer")
				{
					if (dwarfCombat.LastPrayer())
					{
						// Read before the heal; for example, 80 max and 12 current give a heal of
						// 68.
						float missingHealth = lowHealthDwarf.dwarfStats.getMaxHealth() - lowHealthDwarf.dwarfStats.getCurrentHealth();
						lowHealthDwarf.statusHandler.RemoveAllDebuffs();
						lowHealthDwarf.ReceiveHealing(missingHealth, false, dwarfCombat, "ultimate");
						lowHealthDwarf.Flash(Color.green);
						Vector2 position = lowHealthDwarf.transform.position;
						GameObject effectObject = UnityEngine.Object.Instantiate(Resources.Load("Prefabs/SpecialEffect") as GameObject, position, Quaternion.identity);
						SpecialEffectBehavior specialEffect = effectObject.GetComponent<SpecialEffectBehavior>();
						// Parented so the effect follows the healed dwarf.
						specialEffect.transform.parent = lowHealthDwarf.transform;
						specialEffect.specialEffectName = "last_prayer";
						specialEffect.fadeTime = 1.2f;
						// Mirrors the effect sprite for the enemy side.
						if (!this.IsPlayer)
						{
							specialEffect.GetComponent<SpriteRenderer>().flipX = true;
						}
						int index = UnityEngine.Random.Range(0, DwarfDatabase.LastPrayerMessages.Count);
						this.ArchAngelFigurine(dwarfCombat);
						BattleManager.Instance.DisplayAnnouncement(string.Format(DwarfDatabase.LastPrayerMessages[index], lowHealthDwarf.dwarfStats.dwarfName), Color.green, 0);
						break;
					}
				}
			}
		}
	}

	/// <summary>
	/// Starts at 100000 with the sign set by the side, so any real position beats it. If grounded
	/// is true and no living member is grounded, it retries without that filter, so the result is
	/// null only when no member is alive.
	/// </summary>
	public DwarfCombat FindFrontline(bool grounded)
	{
		DwarfCombat result = null;
		float frontX = 100000f;
		if (this.IsPlayer)
		{
			frontX *= -1f;
		}
		foreach (DwarfCombat dwarfCombat in this.teamMembersCombat)
		{
			if (!dwarfCombat.dwarfStats.isDead)
			{
				if (this.IsPlayer)
				{
					if ((!grounded || dwarfCombat.IsGrounded()) && dwarfCombat.transform.position.x > frontX)
					{
						frontX = dwarfCombat.transform.position.x;
						result = dwarfCombat;
					}
				}
				else if (!grounded || dwarfCombat.IsGrounded())
				{
					if (dwarfCombat.transform.position.x < frontX)
					{
						frontX = dwarfCombat.transform.position.x;
						result = dwarfCombat;
					}
				}
			}
		}
		if (result == null && grounded)
		{
			result = this.FindFrontline(false);
		}
		return result;
	}

	/// <summary>
	/// Mirrors FindFrontline: the back is the smallest x for the player and the largest x for the
	/// enemy, with the same fallback when no one is grounded.
	/// </summary>
	public DwarfCombat FindBackline(bool grounded = false)
	{
		DwarfCombat result = null;
		float backX = -100000f;
		if (this.IsPlayer)
		{
			backX *= -1f;
		}
		foreach (DwarfCombat dwarfCombat in this.teamMembersCombat)
		{
			if (!dwarfCombat.dwarfStats.isDead)
			{
				if (this.IsPlayer)
				{
					if ((!grounded || dwarfCombat.IsGrounded()) && dwarfCombat.transform.position.x < backX)
					{
						backX = dwarfCombat.transform.position.x;
						result = dwarfCombat;
					}
				}
				else if (!grounded || dwarfCombat.IsGrounded())
				{
					if (dwarfCombat.transform.position.x > backX)
					{
						backX = dwarfCombat.transform.position.x;
						result = dwarfCombat;
					}
				}
			}
		}
		if (result == null && grounded)
		{
			result = this.FindBackline(false);
		}
		return result;
	}

	/// <summary>
	/// Starts above 1.0, so a member at full health can still be chosen, and ties keep the earlier
	/// member. Because | binds tighter than &amp;&amp;, the test reads !isDead &amp;&amp; (!burn |
	/// isBurning): with burn true, only living burning members qualify.
	/// </summary>
	public DwarfCombat FindLowestHealthAlly(bool burn, bool ranged = false)
	{
		float lowestHealthPerc = 1.01f;
		DwarfCombat result = null;
		foreach (DwarfCombat dwarfCombat in this.teamMembersCombat)
		{
			DwarfStats dwarfStats = dwarfCombat.dwarfStats;
			bool isBurning = dwarfCombat.statusHandler.HasDebuff(StatusHandler.Debuff.Burning);
			if (!dwarfStats.isDead && !burn | isBurning)
			{
				if (!ranged || dwarfCombat.IsRanged())
				{
					if (dwarfStats.getHealthPerc() < lowestHealthPerc)
					{
						lowestHealthPerc = dwarfStats.getHealthPerc();
						result = dwarfCombat;
					}
				}
			}
		}
		return result;
	}

	/// <summary>
	/// Checks only the debuff, so dead members that still carry it are included.
	/// </summary>
	public List<DwarfCombat> FindAlliesWithDebuff(StatusHandler.Debuff debuff)
	{
		List<DwarfCombat> allies = new List<DwarfCombat>();
		foreach (DwarfCombat dwarfCombat in this.teamMembersCombat)
		{
			if (dwarfCombat.statusHandler.HasDebuff(debuff))
			{
				allies.Add(dwarfCombat);
			}
		}
		return allies;
	}

	/// <summary>
	/// With shielded true, members already holding a Shield buff are skipped. Ties keep the earlier
	/// member.
	/// </summary>
	public DwarfCombat FindLowestMaxHealthAlly(bool shielded = false)
	{
		float lowestMaxHealth = 100000f;
		DwarfCombat result = null;
		foreach (DwarfCombat dwarfCombat in this.teamMembersCombat)
		{
			DwarfStats dwarfStats = dwarfCombat.dwarfStats;
			bool isShielded = dwarfCombat.statusHandler.HasBuff(StatusHandler.Buff.Shield);
			if (!dwarfStats.isDead)
			{
				if (!shielded || !isShielded)
				{
					if (dwarfStats.getMaxHealth() < lowestMaxHealth)
					{
						lowestMaxHealth = dwarfStats.getMaxHealth();
						result = dwarfCombat;
					}
				}
			}
		}
		return result;
	}

	/// <summary>
	/// Tries the weakest living Lightning Rod holder first, then the weakest living ranged member,
	/// then the weakest living member.
	/// </summary>
	public DwarfCombat FindThunderTarget()
	{
		float lowestHealthPerc = 1.01f;
		DwarfCombat target = null;
		foreach (DwarfCombat dwarfCombat in this.teamMembersCombat)
		{
			DwarfStats dwarfStats = dwarfCombat.dwarfStats;
			if (!dwarfStats.isDead && dwarfCombat.dwarfStats.specialItems.Contains("Lightning Rod") && dwarfStats.getHealthPerc() < lowestHealthPerc)
			{
				lowestHealthPerc = dwarfStats.getHealthPerc();
				target = dwarfCombat;
			}
		}
		if (target != null)
		{
			return target;
		}
		target = this.FindLowestHealthAlly(false, true);
		if (target == null)
		{
			target = this.FindLowestHealthAlly(false, false);
		}
		return target;
	}

	/// <summary>
	/// Same scan as FindLowestHealthAlly without filters, skipping lowestAlly by Unity object
	/// equality.
	/// </summary>
	public DwarfCombat FindSecondLowestHealthAlly(DwarfCombat lowestAlly)
	{
		float lowestHealthPerc = 1.01f;
		DwarfCombat result = null;
		foreach (DwarfCombat dwarfCombat in this.teamMembersCombat)
		{
			if (!(dwarfCombat == lowestAlly))
			{
				DwarfStats dwarfStats = dwarfCombat.dwarfStats;
				if (!dwarfStats.isDead)
				{
					if (dwarfStats.getHealthPerc() < lowestHealthPerc)
					{
						lowestHealthPerc = dwarfStats.getHealthPerc();
						result = dwarfCombat;
					}
				}
			}
		}
		return result;
	}

	/// <summary>
	/// Picks uniformly among living members within 3.5 units of the caster's x, ranged members only
	/// if asked. When lightningRod is set and any living member holds a rod, the pool becomes all
	/// rod holders, whatever their distance or range. The chosen id is resolved with Find, which
	/// returns the first member with that id.
	/// </summary>
	public DwarfCombat FindThunderstormTarget(DwarfCombat caster, bool ranged = false, bool lightningRod = false)
	{
		List<int> candidateIds = new List<int>();
		List<int> rodHolderIds = new List<int>();
		foreach (DwarfCombat dwarfCombat in this.teamMembersCombat)
		{
			DwarfStats dwarfStats = dwarfCombat.dwarfStats;
			if (lightningRod && !dwarfStats.isDead && dwarfCombat.dwarfStats.specialItems.Contains("Lightning Rod"))
			{
				rodHolderIds.Add(dwarfStats.id);
			}
			if (!dwarfStats.isDead)
			{
				if (!ranged || dwarfCombat.IsRanged())
				{
					if (Mathf.Abs(dwarfCombat.transform.position.x - caster.transform.position.x) <= 3.5f)
					{
						candidateIds.Add(dwarfStats.id);
					}
				}
			}
		}
		if (lightningRod && rodHolderIds.Count > 0)
		{
			candidateIds = rodHolderIds;
		}
		if (candidateIds.Count == 0)
		{
			return null;
		}
		int index = UnityEngine.Random.Range(0, candidateIds.Count);
		int randID = candidateIds[index];
		return this.teamMembersCombat.Find((DwarfCombat member) => member.dwarfStats.id == randID);
	}

	/// <summary>
	/// Takes living members within 5 units of the caster. If any of them is not burning, it picks
	/// only among those, otherwise among all in range.
	/// </summary>
	public DwarfCombat FindEmberTarget(DwarfCombat caster)
	{
		List<int> candidateIds = new List<int>();
		List<int> notBurningIds = new List<int>();
		foreach (DwarfCombat dwarfCombat in this.teamMembersCombat)
		{
			DwarfStats dwarfStats = dwarfCombat.dwarfStats;
			if (!dwarfStats.isDead)
			{
				if (Mathf.Abs(dwarfCombat.transform.position.x - caster.transform.position.x) <= 5f)
				{
					candidateIds.Add(dwarfStats.id);
					if (!dwarfCombat.statusHandler.HasDebuff(StatusHandler.Debuff.Burning))
					{
						notBurningIds.Add(dwarfStats.id);
					}
				}
			}
		}
		if (candidateIds.Count == 0)
		{
			return null;
		}
		if (notBurningIds.Count > 0)
		{
			candidateIds = notBurningIds;
		}
		int index = UnityEngine.Random.Range(0, candidateIds.Count);
		int randID = candidateIds[index];
		return this.teamMembersCombat.Find((DwarfCombat member) => member.dwarfStats.id == randID);
	}

	/// <summary>
	/// Uniform pick among living members within 8 units of the caster's x, or null if none.
	/// </summary>
	public DwarfCombat FindRandomTarget(DwarfCombat caster)
	{
		List<int> candidateIds = new List<int>();
		foreach (DwarfCombat dwarfCombat in this.teamMembersCombat)
		{
			DwarfStats dwarfStats = dwarfCombat.dwarfStats;
			if (!dwarfStats.isDead)
			{
				if (Mathf.Abs(dwarfCombat.transform.position.x - caster.transform.position.x) <= 8f)
				{
					candidateIds.Add(dwarfStats.id);
				}
			}
		}
		if (candidateIds.Count == 0)
		{
			return null;
		}
		int index = UnityEngine.Random.Range(0, candidateIds.Count);
		int randID = candidateIds[index];
		return this.teamMembersCombat.Find((DwarfCombat member) => member.dwarfStats.id == randID);
	}

	/// <summary>
	/// Credits the kill to the attacker, then handles the side-specific part. A player death marks
	/// the dwarf fallen in MainManager, slows time with bullet time at 0.25 and shows a red
	/// announcement. An enemy death adds the bounty and, from an attacker's third kill on,
	/// announces a killing spree.
	/// </summary>
	public void SignalDeath(DwarfCombat defenderCombat, DwarfCombat attackerCombat)
	{
		this._numMembers--;
		this.aliveCounter.text = this._numMembers.ToString();
		DwarfStats defenderStats = defenderCombat.dwarfStats;
		DwarfStats attackerStats = attackerCombat.dwarfStats;
		attackerCombat.combatStats.battleStats.killCount++;
		int killCount = attackerCombat.combatStats.battleStats.killCount;
		if (this.IsPlayer)
		{
			MainManager.Instance.SetPlayerDwarfHasFallen(defenderStats.id);
			int index = UnityEngine.Random.Range(0, DwarfDatabase.DwarfHasFallenMessages.Count);
			BattleManager.Instance.BulletTime(0.25f);
			BattleManager.Instance.DisplayAnnouncement(string.Format(DwarfDatabase.DwarfHasFallenMessages[index], defenderStats.dwarfName), Color.red, 10);
		}
		else
		{
			this.totalBounty += defenderStats.bounty;
			if (killCount >= 3)
			{
				int index = UnityEngine.Random.Range(0, DwarfDatabase.KillingSpreeMessages.Count);
				BattleManager.Instance.DisplayAnnouncement(string.Format(DwarfDatabase.KillingSpreeMessages[index], attackerStats.dwarfName, killCount), Color.white, 0);
			}
		}
		// At zero, Victory fires at once if the enemy side fell. Audio fades over the same delay
		// that Update waits before BattleOver.
		if (this._numMembers == 0)
		{
			this._gameoverTime = Time.time + this._gameoverDelay;
			this._battleOver = true;
			if (!this.IsPlayer)
			{
				BattleManager.Instance.Victory();
			}
			SoundManager.Instance.FadeAudio(this._gameoverDelay, 0f);
		}
	}

	public CameraRunner cameraRunner;

	public SkillTreeEffects skillTreeEffects;

	public TMP_Text aliveCounter;

	public bool IsPlayer = true;

	/// <summary>
	/// Members stay here after death; every query checks isDead itself.
	/// </summary>
	public List<DwarfCombat> teamMembersCombat = new List<DwarfCombat>();

	public int totalBounty;

	/// <summary>
	/// Sum of max health at join time; the denominator for GetCurrentTeamHealthPerc.
	/// </summary>
	public int totalHealth;

	public bool allMembersReady;

	/// <summary>
	/// Living count: raised on each join, lowered on each death, and shown on aliveCounter.
	/// </summary>
	private int _numMembers;

	private float _gameoverTime;

	private bool _battleOver;

	private float _gameoverDelay = 4f;

	private float _teamCentroid;

	private float _timerCentroid;

	private bool _updateCentroid;
}
