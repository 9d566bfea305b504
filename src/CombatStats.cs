/*
 * Derives one combatant's live combat numbers from its DwarfStats values and the buffs and debuffs
 * in its StatusHandler, both taken from the DwarfCombat passed in. These cover damage, healing,
 * mana regeneration, movement and attack timing, crit, DoT and debuff bonuses. Most damage getters
 * go through GetDamageMultiplier, which combines the damageIncrease stat with
 * GetCombatDamageMultiplier's item and position effects. It also keeps per-battle state:
 * BattleStats totals that DamageHandler adds to, the arrow stack that slows movement, and an
 * ultimate count. SignalUltimateUse raises that count, and both the orb-of-mana damage bonus and
 * mana regeneration read it.
 */
using System.Collections.Generic;
using UnityEngine;


public class CombatStats
{
    /// <summary>
    /// Running totals for one battle. DamageHandler credits damage to the attacker's buckets and
    /// blocked, dodged, reduced and taken amounts to the defender's.
    /// </summary>
    public class BattleStats
    {
        public float damageAutoAttack;
        public float damageUltimate;
        public float damageDoT;
        public float damageReflected;
        public float defenseTaken;
        public float defenseReduction;
        public float defenseDodged;
        public float defenseBlocked;
        public float supportHealAutoAttack;
        public float supportHealUltimate;
        public float supportShield;
        public float supportRegeneration;
        public int killCount;
    }

    public BattleStats battleStats;
    /// <summary>
    /// Slowing stack, capped at 6 by AddArrow; separate from _arrows, which holds stuck arrow
    /// objects up to 16.
    /// </summary>
    public int arrowCount;
    bool _isPlayer;
    DwarfStats _dwarfStats;
    StatusHandler _statusHandler;
    DwarfCombat _dwarfCombat;
    int _numUltimatesUsed;
    float _manaRegenBase;
    float _currentManaRegen;
    public MainManager.ActiveFormation activeFormation;
    List<GameObject> _arrows = new List<GameObject>();

    public CombatStats(DwarfCombat dwarfCombat)
    {
        _dwarfCombat = dwarfCombat;
        _dwarfStats = dwarfCombat.dwarfStats;
        _statusHandler = dwarfCombat.statusHandler;
        _isPlayer = dwarfCombat.isPlayer;
        battleStats = new BattleStats();
        // Non-player combatants always use FreeForAll; players take the formation chosen in
        // MainManager.
        activeFormation = MainManager.ActiveFormation.FreeForAll;
        if (_isPlayer)
        {
            activeFormation = MainManager.Instance.activeFormation;
        }
        
        // Base regen is 1 plus wisdom/20, scaled by the manaRegenIncrease percent: wisdom 20 with
        // 50% gives 2 × 1.5 = 3.
        _manaRegenBase = 1.0f + (_dwarfStats.wisdom / 20f);
        _manaRegenBase *= 1f + (_dwarfStats.secondaryStats["manaRegenIncrease"] / 100f);
        _currentManaRegen = _manaRegenBase;
    }

    public float GetSmiteDamage(DwarfCombat target)
    {
        // Scales from 1× against a full-health target to 2× against an empty one; at 25% health
        // the factor is 1.75.
        return (_dwarfStats.strength + _dwarfStats.intelligence) * GetDamageMultiplier() * (2f-target.dwarfStats.getHealthPerc());
    }

    public float GetMagicDamage()
    {
        return _dwarfStats.intelligence * GetDamageMultiplier();
    }

    public float GetHealAmount()
    {
        return _dwarfStats.intelligence * GetHealMultiplier();
    }

    public float GetManaRegenAmount()
    {
        float manaRegen = _currentManaRegen;
        // Modifiers stack multiplicatively: Drunk with Encouragement gives 1.875×, and Shocked
        // with Chilled gives 0.25×.
        if (_statusHandler.HasBuff(StatusHandler.Buff.Drunk))
        {
            manaRegen *= 1.5f;
        }

        if (_statusHandler.HasBuff(StatusHandler.Buff.Encouragement))
        {
            manaRegen *= 1.25f;
        }

        if (_statusHandler.HasDebuff(StatusHandler.Debuff.Shocked))
        {
            manaRegen *= 0.5f;
        }

        if (_statusHandler.HasDebuff(StatusHandler.Debuff.Chilled))
        {
            manaRegen *= 0.5f;
        }
        return manaRegen;
    }

    public float GetDamageMultiplier()
    {
        return (1f + _dwarfStats.secondaryStats["damageIncrease"] / 100f) * GetCombatDamageMultiplier();
    }

    public float GetCombatDamageMultiplier()
    {
        float multiplier = 1.0f;
        
        // check rage
        if (_dwarfStats.specialItems.Contains("Rage"))
        {
            // Rage sets the base rather than adding to it, so it must come first. The later
            // bonuses each add at most +1: rage 1.5 with three burning opponents gives 1.8.
            if (_dwarfStats.getHealthPerc() < _dwarfStats.rageThreshold)
            {
                multiplier = _dwarfStats.rageMultiplier;
            }
        }
        
        // check burn
        if (_dwarfStats.specialItems.Contains("Ashbringer"))
        {
            // Adds +0.1 per burning opponent, reaching the +1 cap at ten.
            float burnMultiplier = Mathf.Min((BattleManager.Instance.GetTeamManagerOpponent(_isPlayer).FindAlliesWithDebuff(StatusHandler.Debuff.Burning).Count / 10f), 1.0f);
            multiplier += burnMultiplier;
        }
        
        // check orb of mana
        if (_dwarfStats.orbOfMana > 0)
        {
            // Adds orbOfMana percent per ultimate used; for example, 10 with 4 ultimates gives
            // +0.4.
            float manaOrbMultiplier = Mathf.Min((_dwarfStats.orbOfMana/100f) * _numUltimatesUsed, 1);
            multiplier += manaOrbMultiplier;
        }
        
        // check berserker
        if (_dwarfStats.specialItems.Contains("Berserker"))
        {
            // Adds +0.05 per kill, capped after 20 kills.
            float berserkerMultiplier = Mathf.Min(0.05f * battleStats.killCount, 1);
            multiplier += berserkerMultiplier;
        }

        // check for decimate
        if (CanDecimate())
        {
            // Decimate replaces everything above with a flat 10×.
            multiplier = 10.0f;
        }
        
        return multiplier;
    }

    public bool CanDecimate()
    {
        // Non-player X is negated, so a player qualifies beyond x = 50 and an opponent beyond x =
        // −50. An opponent at −60 gives 60 and qualifies.
        var xpos = _dwarfCombat.transform.position.x;
        if (!_isPlayer)
        {
            xpos *= -1;
        }
        
        if (xpos > 50)
        {
            return true;
        }
        
        return false;
    }

    public float GetHealMultiplier()
    {
        return 1f + _dwarfStats.secondaryStats["healIncrease"] / 100f;
    }

    public float GetDodgeChance()
    {
        return _dwarfStats.secondaryStats["dodgeChance"] / 100.0f;
    }

    public float GetCurrentMovementSpeed()
    {
        float movementSpeedCurrent = _dwarfStats.getMovementSpeed();
        if (_statusHandler.HasDebuff(StatusHandler.Debuff.Bleeding))
        {
            movementSpeedCurrent *= 0.5f;
        }

        if (_statusHandler.HasDebuff(StatusHandler.Debuff.Chilled))
        {
            movementSpeedCurrent *= 0.5f;
        }

        if (_statusHandler.HasBuff(StatusHandler.Buff.Inspire))
        {
            movementSpeedCurrent *= 1.25f;
        }

        if (_dwarfCombat.isUltimateTimerActive("Blade Dance"))
        {
            movementSpeedCurrent *= 1.25f;
        }

        if (activeFormation == MainManager.ActiveFormation.StrengthInNumbers)
        {
            // Speed drops by half per unit ahead of the team centroid, down to 10%: 1 unit ahead
            // gives 0.5×, and 1.8 or more gives 0.1×. At or behind the centroid, speed is
            // unchanged.
            float xpos = _dwarfCombat.transform.position.x - _dwarfCombat.teamManager.GetTeamCentroid();
            float multiplier = 1f;
            if (xpos > 0)
            {
                multiplier = Mathf.Max(1f - (xpos / 2), 0.1f);
            }

            movementSpeedCurrent *= multiplier;
        }

        // With the 6-arrow cap, the largest slow is 30%.
        movementSpeedCurrent *= (1.0f - arrowCount / 20.0f); // arrow stack reduces movement speed by 5% per arrow

        return movementSpeedCurrent;
    }

    public float GetCurrentAttackSpeed()
    {
        // Works as a delay, not a rate: 100/attackSpeed gives 1 at 100 and 0.5 at 200, so a larger
        // value is slower. Shocked lengthens it; Inspire shortens it.
        float attackSpeedCurrent = 100f / _dwarfStats.secondaryStats["attackSpeed"];
        if (_statusHandler.HasDebuff(StatusHandler.Debuff.Shocked))
        {
            attackSpeedCurrent *= 1.5f;
        }

        if (_statusHandler.HasBuff(StatusHandler.Buff.Inspire))
        {
            attackSpeedCurrent *= 0.75f;
        }

        if (_statusHandler.HasBuff(StatusHandler.Buff.Overcharged))
        {
            // Overcharged's quantity is a fraction taken off the delay; 0.2 shortens it by 20%.
            attackSpeedCurrent *= (1.0f - _statusHandler.buffs[StatusHandler.Buff.Overcharged].quantity);
        }

        return attackSpeedCurrent;
    }

    public float GetCurrentCastSpeedModifier()
    {
        // The factor is 1 at zero wisdom and halves to 0.5 at wisdom 100.
        return (100f / (100f + _dwarfStats.wisdom));
    }

    public void AddArrow(GameObject arrow)
    {
        // arrowCount stops at 6, but every arrow object is kept; beyond 16, the oldest is
        // destroyed.
        if (arrowCount < 6)
        {
            arrowCount++;
        }
        
        _arrows.Add(arrow);
        if (_arrows.Count > 16)
        {
            _arrows[0].GetComponent<Projectile>().DestroyGracefully();
            _arrows.RemoveAt(0);
        }
    }

    public void RemoveArrow()
    {
        // Removes one stack and the oldest arrow object.
        if (arrowCount > 0)
        {
            arrowCount--;
        }

        if (_arrows.Count > 0)
        {
            _arrows[0].GetComponent<Projectile>().DestroyGracefully();
            _arrows.RemoveAt(0);
        }

    }

    public void RemoveAllArrows()
    {
        if (_arrows.Count > 0)
        {
            foreach (var arrow in _arrows)
            {
                arrow.GetComponent<Projectile>().DestroyGracefully();
            }
            _arrows.Clear();
        }

        arrowCount = 0;
    }

    public float GetAttackMelee()
    {
        // Strength plus a random weapon roll, scaled by the full damage multiplier including
        // damageIncrease.
        return (_dwarfStats.strength + UnityEngine.Random.Range(_dwarfStats.weaponAttackMin, _dwarfStats.weaponAttackMax)) *
               GetDamageMultiplier();
    }

    public float GetBaseAttackAmount()
    {
        // Uses only the combat multiplier, not the damageIncrease stat. One base number is a fixed
        // amount; two form a random range.
        float multiplier = (GetCombatDamageMultiplier());
        
        float baseAmount = _dwarfStats.baseAttackNumbers[0];
        if (_dwarfStats.baseAttackNumbers.Count > 1)
        {
            baseAmount = UnityEngine.Random.Range(_dwarfStats.baseAttackNumbers[0], _dwarfStats.baseAttackNumbers[1]);
        }

        return baseAmount * multiplier;
    }

    public float GetUltimateAmount()
    {
        float multiplier = (GetCombatDamageMultiplier());
        // Defaults to a base attack roll when the ultimate has no numbers of its own. That roll is
        // already multiplied, so the combat multiplier goes onto the ultimate's own numbers only.
        float ultimateAmount = GetBaseAttackAmount();
        if (_dwarfStats.ultimateAttackNumbers.Count == 1)
        {
            ultimateAmount = _dwarfStats.ultimateAttackNumbers[0] * multiplier;
        }

        if (_dwarfStats.ultimateAttackNumbers.Count == 2)
        {
            ultimateAmount = UnityEngine.Random.Range(_dwarfStats.ultimateAttackNumbers[0], _dwarfStats.ultimateAttackNumbers[1]) * multiplier;
        }

        return ultimateAmount;
    }
    
    public bool IsCriticalHit()
    {
        float chance = Random.Range(0f, 1f);
        float critChance = _dwarfStats.getCritChance();
        // HeavyFire's quantity adds straight onto the crit chance, which is compared against a
        // roll in 0–1.
        if (_statusHandler.HasBuff(StatusHandler.Buff.HeavyFire))
        {
            critChance += _statusHandler.buffs[StatusHandler.Buff.HeavyFire].quantity;
        }
        if (chance < critChance)
        {
            return true;
        }

        return false;
    }

    public float GetPoisonDamage()
    {
        // dexterity/10, raised by the poisonDamage percent, then by the damage multiplier:
        // dexterity 50 with 20% gives 6 before the multiplier.
        float dmg = _dwarfStats.dexterity / 10f;
        if (_dwarfStats.secondaryStats["poisonDamage"] > 0)
        {
            dmg *= (1f + _dwarfStats.secondaryStats["poisonDamage"] / 100f);
        }
        dmg *= GetDamageMultiplier();

        return dmg;
    }

    public float GetBurnDamage()
    {
        float dmg = _dwarfStats.intelligence / 10f;
        if (_dwarfStats.secondaryStats["burnDamage"] > 0)
        {
            dmg *= (1f + _dwarfStats.secondaryStats["burnDamage"] / 100f);
        }
        dmg *= GetDamageMultiplier();
        return dmg;
    }

    public float GetHealingRainAmount()
    {
        float healingRainDuration = 3f;

        // Splits one ultimate amount across six ticks, 3 seconds at 0.5-second intervals; an
        // amount of 120 heals 20 per tick.
        float healingAmount = GetUltimateAmount() / (healingRainDuration / 0.5f);
        return healingAmount;
    }

    public float GetAdditionalChanceForDebuff(StatusHandler.Debuff debuff)
    {
        float chance = 0f;
        // Only Burning, Frozen and Shocked gain the elemental bonus. The percentage becomes a
        // fraction, so 15 gives 0.15, and other debuffs get 0.
        switch (debuff)
        {
            case StatusHandler.Debuff.Burning:
                chance += _dwarfStats.secondaryStats["chanceToElementalDebuff"];
                break;
            case StatusHandler.Debuff.Frozen:
                chance += _dwarfStats.secondaryStats["chanceToElementalDebuff"];
                break;
            case StatusHandler.Debuff.Shocked:
                chance += _dwarfStats.secondaryStats["chanceToElementalDebuff"];
                break;
        }
        
        return chance / 100.0f; 
    }

    public float GetExtendedDurationForDebuff(StatusHandler.Debuff debuff)
    {
        float extendedDuration = 0f;
        // Only Burning is lengthened, by increasedBurnDuration added as is.
        if (debuff == StatusHandler.Debuff.Burning)
        {
            extendedDuration += _dwarfStats.secondaryStats["increasedBurnDuration"];
        }

        return extendedDuration;
    }

    public void SignalUltimateUse()
    {
        _numUltimatesUsed++;

        // Regen becomes base × (1 + orbOfMana% × ultimates): 10 with 3 ultimates gives 1.3× base,
        // with no cap, unlike the damage bonus.
        if (_dwarfStats.orbOfMana > 0)
        {
            _currentManaRegen = _manaRegenBase * (1f + (_dwarfStats.orbOfMana/100f) * _numUltimatesUsed);
        }
    }
}
