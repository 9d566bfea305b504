/*
 * Runs one battle scene as a singleton: team managers register through SetManager, Update handles
 * sudden death, bullet time, key bindings, the clock and any retreat countdown, and FixedUpdate
 * pushes back enemies that pass the player's frontline. The chosen speed is a level in
 * _battleSpeed that ApplyBattleSpeed maps to Time.timeScale, and pause and bullet time both return
 * to it through that method. Messages go through DisplayAnnouncement and drops through
 * CheckEnemyForItem into _loot; BattleOver or BattleRetreat hand the results to MainManager, save
 * the speed and load scene 4.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Rendering.Universal;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class BattleManager : MonoBehaviour
{
	public static BattleManager Instance;

	public GameObject victoryEffect;

	public GameObject retreatButton;

	public TMP_Text speedText;

	public TMP_Text battleTimeText;

	public ParticleSystem snowParticleSystem;

	public ParticleSystem leafParticleSystem;

	public Light2D globalLightSource;

	[SerializeField]
	private Transform battleAnnouncement;

	private TeamManager managerPlayer;

	private TeamManager managerEnemy;

	private float _suddenDeathTime;

	private float _battleTime;

	private float _announcementTime;

	private BattleAnnouncement _lastAnnouncement;

	private bool _suddenDeath;

	private int _itemCounter;

	private bool _displayAnnouncement;

	private int _battleSpeed;

	private float _currentBattleTime;

	private List<Item> _loot = new List<Item>();

	private Dictionary<string, string> _localizedStrings = new Dictionary<string, string>();

	/// <summary>
	/// Bullet-time state: positive is seconds left, a value above -10 but not above 0 means it just
	/// ran out and speed must be restored once, and -20 means idle.
	/// </summary>
	private float _bulletTime = -20f;

	private string _speedNumString = "1";

	private bool _showUI = true;

	private float _retreatTimer = 4f;

	private bool _retreat;

	private int _retreatCounter;

	private float _retreatAnnouncementTimer;

	private List<string> _retreatAnnouncements;

	private float _frontlineTimer;

	public GameObject overlayUI;

	private void Awake()
	{
		// A second BattleManager destroys itself, so the first keeps the Instance slot.
		if (Instance != null)
		{
			UnityEngine.Object.Destroy(base.gameObject);
			return;
		}
		Instance = this;
		_itemCounter = 0;
		_announcementTime = 0f;
		_displayAnnouncement = true;
		DwarfDatabase.Initialize();
		_localizedStrings.Add("time", LocalizationManager.Instance.GetLocalizedString("Battlefield", "time"));
		_localizedStrings.Add("speed", LocalizationManager.Instance.GetLocalizedString("Battlefield", "speed"));
		int index = UnityEngine.Random.Range(0, DwarfDatabase.FleeMessages.Count);
		// A random flee line followed by countdown strings; CheckRetreat shows the first four, one
		// per second.
		_retreatAnnouncements = new List<string> { DwarfDatabase.FleeMessages[index], "3", "2", "1", "0" };
		_frontlineTimer = Time.time + 1f;
		if (MainManager.Instance.GetBiome() == MainManager.Biome.Glacier)
		{
			snowParticleSystem.gameObject.SetActive(true);
		}
		if (MainManager.Instance.GetBiome() == MainManager.Biome.Forest)
		{
			leafParticleSystem.gameObject.SetActive(true);
		}
	}

	private void Start()
	{
		_suddenDeath = false;
		_suddenDeathTime = Time.time + 180f;
		_battleTime = Time.time;
		// Shown only with at least 5 charges, the amount RetreatButton requires.
		if (MainManager.Instance.GetRetreatCharges() >= 5)
		{
			retreatButton.SetActive(true);
		}
		else
		{
			retreatButton.SetActive(false);
		}
		SoundManager.Instance.PlayBattleTheme();
		_battleSpeed = SaveDataManager.Instance.playerSettings.battleSpeed;
		// _currentBattleTime is still 0 here, so the cap is 3: a saved level of 5 (timeScale 4)
		// starts as 3 (timeScale 2).
		if (_battleSpeed > GetMaxBattleSpeed())
		{
			_battleSpeed = GetMaxBattleSpeed();
		}
		ApplyBattleSpeed();
		int index = UnityEngine.Random.Range(0, DwarfDatabase.BattleStartMessages.Count);
		DisplayAnnouncement(DwarfDatabase.BattleStartMessages[index], Color.yellow);
	}

	public void SnowstormDragon()
	{
		StartCoroutine(SnowstormRoutine(10f));
	}

	/// <summary>
	/// Ten pulses spaced duration/10 apart in scaled time; each chills every player dwarf for 1.5
	/// seconds and knocks it left, so the chill lasts the whole storm. Particle module structs
	/// write through to the system, so the original rate, wind and light are saved first and
	/// restored after.
	/// </summary>
	private IEnumerator SnowstormRoutine(float duration)
	{
		ParticleSystem.EmissionModule particleEmission = snowParticleSystem.emission;
		float emissionRateOrig = particleEmission.rateOverTime.constant;
		particleEmission.rateOverTime = 150f;
		ParticleSystem.ForceOverLifetimeModule forceOverLifetime = snowParticleSystem.forceOverLifetime;
		float forceOverLifetimeOrigX = forceOverLifetime.x.constant;
		forceOverLifetime.x = -25f;
		float lightSourceIntensityOrig = globalLightSource.intensity;
		StartCoroutine(GraduallyChangeIntensityToValue(0.75f, 2f));
		for (int i = 0; i < 10; i++)
		{
			foreach (DwarfCombat item in managerPlayer.teamMembersCombat)
			{
				item.statusHandler.ApplyDebuff(StatusHandler.Debuff.Chilled, 1.5f);
				item.ApplyImpact(new Vector2(-100f, 0f));
			}
			yield return new WaitForSeconds(duration / 10f);
		}
		particleEmission.rateOverTime = emissionRateOrig;
		forceOverLifetime.x = forceOverLifetimeOrigX;
		StartCoroutine(GraduallyChangeIntensityToValue(lightSourceIntensityOrig, 2f));
	}

	/// <summary>
	/// Lerps from the starting intensity by elapsed/duration each frame; Lerp clamps above 1, so
	/// the last frame lands on the target. Scaled deltaTime makes it stall while paused.
	/// </summary>
	private IEnumerator GraduallyChangeIntensityToValue(float targetValue, float duration)
	{
		float currentTime = 0f;
		float start = globalLightSource.intensity;
		while (currentTime < duration)
		{
			currentTime += Time.deltaTime;
			globalLightSource.intensity = Mathf.Lerp(start, targetValue, currentTime / duration);
			yield return null;
		}
	}

	public void SetManager(TeamManager manager, bool isPlayer)
	{
		if (isPlayer)
		{
			managerPlayer = manager;
		}
		else
		{
			managerEnemy = manager;
		}
	}

	public TeamManager GetTeamManagerOpponent(bool isPlayer)
	{
		if (isPlayer)
		{
			return managerEnemy;
		}
		return managerPlayer;
	}

	public void BattleOver()
	{
		// Time.timeScale is global and survives the scene load, so it is reset first.
		Time.timeScale = 1f;
		SaveDataManager.Instance.playerSettings.battleSpeed = _battleSpeed;
		SaveDataManager.Instance.SavePlayerSettings();
		float battleDuration = Time.time - _battleTime;
		Debug.Log("Battle duration: " + battleDuration);
		MainManager.Instance.gold += managerEnemy.totalBounty;
		int battleExp = MainManager.Instance.GetNextBattleExp();
		MainManager.Instance.lastBattleTime = battleDuration;
		MainManager.Instance.SetLastBattleExp(battleExp);
		MainManager.Instance.SetBattleStats(managerPlayer.GetBattleStats());
		MainManager.Instance.SetLoot(_loot);
		SceneManager.LoadScene(4);
	}

	public void BattleRetreat()
	{
		Time.timeScale = 1f;
		SaveDataManager.Instance.playerSettings.battleSpeed = _battleSpeed;
		SaveDataManager.Instance.SavePlayerSettings();
		MainManager.Instance.lastBattleTime = Time.time - _battleTime;
		// A retreat earns no experience and hands over an empty loot list.
		MainManager.Instance.SetLastBattleExp(0);
		MainManager.Instance.SetBattleStats(managerPlayer.GetBattleStats());
		_loot.Clear();
		MainManager.Instance.SetLoot(_loot);
		SceneManager.LoadScene(4);
	}

	public void Victory()
	{
		foreach (DwarfCombat item in managerPlayer.teamMembersCombat)
		{
			item.statusHandler.RemoveAllDebuffs();
		}
		victoryEffect.SetActive(true);
	}

	/// <summary>
	/// Within 0.5 seconds of the last message, a new one appears only if the last still exists and
	/// its priority is not higher, and then replaces it; otherwise the new one is dropped. Example:
	/// a priority-150 countdown line replaces a priority-0 message shown 0.2 seconds earlier.
	/// </summary>
	public void DisplayAnnouncement(string displayText, Color textColor, int priority = 0)
	{
		if (!_displayAnnouncement)
		{
			return;
		}
		if (Time.time < _announcementTime + 0.5f)
		{
			if (_lastAnnouncement == null || _lastAnnouncement.priority > priority)
			{
				return;
			}
			UnityEngine.Object.Destroy(_lastAnnouncement.gameObject);
		}
		BattleAnnouncement announcement = UnityEngine.Object.Instantiate(battleAnnouncement, Vector3.zero, Quaternion.identity).GetComponent<BattleAnnouncement>();
		// Priorities above 100 double as a size percentage, e.g. 150 prefixes a 150% size tag.
		if (priority > 100)
		{
			string formatString = "<size=" + priority + "%>";
			announcement.SetupAnnouncement(displayText, textColor, formatString);
		}
		else
		{
			announcement.SetupAnnouncement(displayText, textColor);
		}
		announcement.priority = priority;
		_lastAnnouncement = announcement;
		_announcementTime = Time.time;
	}

	private void Update()
	{
		if (!_suddenDeath && Time.time > _suddenDeathTime)
		{
			_suddenDeath = true;
		}
		CheckBulletTime();
		CheckInputs();
		UpdateUI();
		CheckRetreat();
	}

	private void FixedUpdate()
	{
		CheckFrontlines();
	}

	/// <summary>
	/// _retreatAnnouncementTimer starts at the press time and advances 1 second per line, so the
	/// flee line, 3, 2 and 1 appear at 0, 1, 2 and 3 seconds; BattleRetreat fires once Time.time
	/// passes press time plus 4. Priority 150 lets each line override ordinary messages and draws
	/// it larger.
	/// </summary>
	private void CheckRetreat()
	{
		if (_retreat)
		{
			if (_retreatAnnouncementTimer < Time.time && _retreatCounter < 4)
			{
				Debug.Log("retreatCounter: " + _retreatCounter);
				_retreatAnnouncementTimer += 1f;
				DisplayAnnouncement(_retreatAnnouncements[_retreatCounter], Color.cyan, 150);
				_retreatCounter++;
			}
			if (Time.time > _retreatTimer)
			{
				BattleRetreat();
			}
		}
	}

	private void CheckInputs()
	{
		if (Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(SaveDataManager.Instance.playerSettings.keybindings["PauseKey"]))
		{
			PauseButton();
		}
		if (Input.GetKeyDown(SaveDataManager.Instance.playerSettings.keybindings["SpeedUpKey"]))
		{
			SpeedButtonRight();
		}
		if (Input.GetKeyDown(SaveDataManager.Instance.playerSettings.keybindings["SpeedDownKey"]))
		{
			SpeedButtonLeft();
		}
		if (Input.GetKeyDown(SaveDataManager.Instance.playerSettings.keybindings["WhiteFlagKey"]))
		{
			RetreatButton();
		}
		if (Input.GetKeyDown(SaveDataManager.Instance.playerSettings.keybindings["HideBattleUIKey"]))
		{
			ShowUI();
		}
	}

	private void ShowUI()
	{
		_showUI = !_showUI;
		if (_showUI)
		{
			overlayUI.SetActive(true);
		}
		else
		{
			overlayUI.SetActive(false);
		}
	}

	/// <summary>
	/// Counts down in scaled time; on the first frame after it runs out the chosen speed is
	/// restored and the state set back to idle.
	/// </summary>
	private void CheckBulletTime()
	{
		if (_bulletTime > 0f)
		{
			_bulletTime -= Time.deltaTime;
		}
		else if (_bulletTime > -10f)
		{
			ApplyBattleSpeed();
			_bulletTime = -20f;
		}
	}

	/// <summary>
	/// Level 0 gives 0.5, 1 gives 1, 2 gives 1.5, and higher levels give level minus 1, so 5 gives
	/// 4. Also sets the text UpdateUI shows.
	/// </summary>
	private void ApplyBattleSpeed()
	{
		if (_battleSpeed == 0)
		{
			Time.timeScale = 0.5f;
			_speedNumString = "0.5";
		}
		else if (_battleSpeed == 1)
		{
			Time.timeScale = 1f;
			_speedNumString = "1";
		}
		else if (_battleSpeed == 2)
		{
			Time.timeScale = 1.5f;
			_speedNumString = "1.5";
		}
		else
		{
			Time.timeScale = _battleSpeed - 1;
			_speedNumString = (_battleSpeed - 1).ToString();
		}
	}

	/// <summary>
	/// Levels 4 and 5 (timeScale 3 and 4) unlock only after 60 seconds of battle, as measured in
	/// UpdateUI.
	/// </summary>
	private int GetMaxBattleSpeed()
	{
		if (_currentBattleTime > 60f)
		{
			return 5;
		}
		return 3;
	}

	private void UpdateUI()
	{
		_currentBattleTime = Time.time - _battleTime;
		// Example: 125.7 seconds gives minutes 2 and seconds 125 mod 60 = 5, shown as 2:05.
		int minutes = Mathf.FloorToInt(_currentBattleTime / 60f);
		int seconds = Mathf.FloorToInt(_currentBattleTime);
		seconds %= 60;
		battleTimeText.text = $"{minutes.ToString()}:{seconds.ToString("00")}";
		speedText.text = _speedNumString ?? "";
	}

	/// <summary>
	/// Runs at most every 0.1 seconds, and only once both teams are registered and the player side
	/// returns a frontline dwarf.
	/// </summary>
	private void CheckFrontlines()
	{
		if (Time.time > _frontlineTimer)
		{
			_frontlineTimer = Time.time + 0.1f;
		}
		else
		{
			return;
		}
		if (managerPlayer == null || managerEnemy == null)
		{
			return;
		}
		DwarfCombat dwarfCombat = managerPlayer.FindFrontline(false);
		if (dwarfCombat == null)
		{
			return;
		}
		float x = dwarfCombat.transform.position.x;
		foreach (DwarfCombat enemyCombat in managerEnemy.teamMembersCombat)
		{
			// Each living enemy left of that dwarf is pushed right by 100 times its mass and up by
			// half that.
			if (!enemyCombat.dwarfStats.isDead && enemyCombat.transform.position.x < x)
			{
				float pushForce = 100f * enemyCombat.dwarfStats.getMass();
				enemyCombat.ApplyImpact(new Vector2(pushForce, pushForce / 2f));
				// After a push the timer is set to now rather than 0.1 seconds ahead, so the next
				// fixed step checks again.
				_frontlineTimer = Time.time;
			}
		}
	}

	public void RetreatButton()
	{
		if (!_retreat && MainManager.Instance.GetRetreatCharges() >= 5)
		{
			MainManager.Instance.UseRetreatCharges();
			retreatButton.SetActive(false);
			Debug.Log("Started retreat!");
			// _retreatTimer held a 4-second delay; adding the press time makes it the deadline,
			// and the !_retreat guard keeps it from being added twice.
			_retreatTimer += Time.time;
			_retreatAnnouncementTimer = Time.time;
			_retreat = true;
		}
	}

	public void PauseButton()
	{
		if (MainManager.Instance.tutorialNumber == 17)
		{
			MainManager.Instance.tutorialNumber++;
		}
		// Resuming goes through ApplyBattleSpeed, so it returns to the chosen level rather than to
		// bullet time.
		if (Time.timeScale == 0f)
		{
			ApplyBattleSpeed();
		}
		else
		{
			Time.timeScale = 0f;
		}
	}

	public void SpeedButtonLeft()
	{
		_battleSpeed--;
		if (_battleSpeed < 0)
		{
			_battleSpeed = 0;
		}
		ApplyBattleSpeed();
	}

	public void SpeedButtonRight()
	{
		_battleSpeed++;
		int maxBattleSpeed = GetMaxBattleSpeed();
		if (_battleSpeed > maxBattleSpeed)
		{
			_battleSpeed = maxBattleSpeed;
		}
		ApplyBattleSpeed();
	}

	/// <summary>
	/// Ignored during a retreat. The countdown uses scaled deltaTime, so at 0.25 a duration of 1
	/// lasts about 4 real seconds.
	/// </summary>
	public void BulletTime(float duration)
	{
		if (!_retreat)
		{
			Time.timeScale = 0.25f;
			_bulletTime = duration;
		}
	}

	public bool isSuddenDeath()
	{
		return _suddenDeath;
	}

	/// <summary>
	/// A loot item already set on the dwarf always drops, skipping the per-level cap and the roll;
	/// otherwise an item drops only below the cap and when the roll is within GetDropChance, chosen
	/// for the current shop tier. Each drop counts toward the cap and is added to _loot.
	/// </summary>
	public Item CheckEnemyForItem(DwarfStats dwarfStats)
	{
		Item lootItem = dwarfStats.lootItem;
		if (_itemCounter >= ItemHelpers.Instance.GetMaxNumberItems((int)MainManager.Instance.level) && lootItem == null)
		{
			return null;
		}
		float dropChance = ItemHelpers.Instance.GetDropChance((int)MainManager.Instance.level);
		if (UnityEngine.Random.Range(0f, 1f) > dropChance && lootItem == null)
		{
			return null;
		}
		if (lootItem == null)
		{
			lootItem = ItemHelpers.Instance.GetRandomItemForShopTier((int)MainManager.Instance.shopTier);
		}
		_loot.Add(lootItem);
		_itemCounter++;
		return lootItem;
	}
}
