/*
 * Adds a troll battlecry to the base combat behaviour. Start loads the troll sounds, needs a child
 * named "ExtraAudio" and creates a RangedCombat. Raid levels above 1 shorten the cry delay to 8
 * seconds and raise the chance to 0.3. While the unit has the "Battlecry" item, FixedUpdate fires
 * one cry per delay, which may frighten each opponent and can trigger Nightmare.
 */
using UnityEngine;

public class TrollCombat : DwarfCombat {
    protected float _battlecryDelay = 10f;

    protected float _battlecryChance = 0.25f;

    protected AudioClip _clipBattlecry;

    protected AudioClip _clipTrollDeath;

    public AudioSource extraAudio;

    protected float _combatTimer;

    protected override void Start() {
        base.Start();
        _clipBattlecry = Resources.Load("Sounds/troll_battlecry") as AudioClip;
        extraAudio = transform.Find("ExtraAudio").GetComponent<AudioSource>();
        extraAudio.volume = SoundManager.Instance.soundVolume;
        _rangedCombat = ScriptableObject.CreateInstance("RangedCombat") as RangedCombat;
        _rangedCombat.Init(this, _bodyAnimator);
        _clipTrollDeath = Resources.Load("Sounds/troll_death") as AudioClip;
        if (MainManager.Instance.raidLevel > 1) {
            _battlecryDelay = 8f;
            _battlecryChance = 0.3f;
        }
        // The first cry comes no sooner than one delay after Start.
        _combatTimer = Time.time + _battlecryDelay;
    }

    protected override void FixedUpdate() {
        base.FixedUpdate();
        if (dwarfStats.specialItems.Contains("Battlecry") && Time.time > _combatTimer) {
            Battlecry();
            _combatTimer = Time.time + _battlecryDelay;
        }
    }

    protected void Battlecry() {
        Debug.Log("Battlecry!");
        extraAudio.clip = _clipBattlecry;
        extraAudio.pitch = Random.Range(0.8f, 1f);
        extraAudio.Play();
        TeamManager teamManagerOpponent = BattleManager.Instance.GetTeamManagerOpponent(isPlayer);
        foreach (DwarfCombat teamMembersCombat in teamManagerOpponent.teamMembersCombat) {
            // Each opponent is rolled separately, so at 0.25 four opponents expect one Fear
            // application per cry. Each Fear lasts 30 seconds and stacks up to five.
            if (Random.Range(0f, 1f) < _battlecryChance) {
                teamMembersCombat.statusHandler.ApplyDebuff(StatusHandler.Debuff.Fear, 30f, this);
                // This is checked for each frightened opponent, so one cry can call Nightmare
                // several times.
                if (teamMembersCombat.statusHandler.CheckDebuffStacks(StatusHandler.Debuff.Fear) >= 3) {
                    _rangedCombat.Nightmare();
                }
            }
        }
    }

    public override void PlayDeathSound() {
        attackAudio.clip = _clipTrollDeath;
        // The death clip plays at a lowered pitch between 0.6 and 0.8 on the attack source.
        attackAudio.pitch = Random.Range(0.6f, 0.8f);
        attackAudio.Play();
    }
}
