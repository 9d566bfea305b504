/*
 * Tracks timed buffs and debuffs for one combatant and turns them into damage, healing and
 * visuals. Two dictionaries map every Buff and Debuff enum value to an EffectContainer, and Init
 * must fill them before any other call because every method indexes them directly. Apply methods
 * set a container's duration, tick interval and tick amount and start body animations.
 * UpdateTimers counts durations down, fires DebuffTick or BuffTick on Time.time intervals, and
 * calls the matching Remove method once when an effect runs out. An activeTimer above zero means
 * active, and -20 means idle.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class StatusHandler : ScriptableObject {
    /// <summary>
    /// Default lengths in seconds for six debuffs; None, Chilled and FrozenTomb have no entry, so
    /// indexing with them throws KeyNotFoundException.
    /// </summary>
    public static Dictionary<StatusHandler.Debuff, float> DebuffStandardDuration = new() {
        {
            StatusHandler.Debuff.Burning,
            10f
        }, {
            StatusHandler.Debuff.Bleeding,
            5f
        }, {
            StatusHandler.Debuff.Frozen,
            2.5f
        }, {
            StatusHandler.Debuff.Shocked,
            5f
        }, {
            StatusHandler.Debuff.Poisoned,
            10f
        }, {
            StatusHandler.Debuff.Fear,
            10f
        }
    };

    private DwarfCombat _dwarfCombat;

    private BodyAnimation _bodyAnimator;

    /// <summary>
    /// Must run exactly once per instance, since Dictionary.Add throws when the keys already exist;
    /// None gets a container like every other enum value.
    /// </summary>
    public void Init(DwarfCombat dwarfCombat, BodyAnimation bodyAnimation) {
        _dwarfCombat = dwarfCombat;
        _bodyAnimator = bodyAnimation;
        foreach (StatusHandler.Debuff key in Enum.GetValues(typeof(StatusHandler.Debuff))) {
            debuffs.Add(key, new StatusHandler.EffectContainer());
        }
        foreach (StatusHandler.Buff buffKey in Enum.GetValues(typeof(StatusHandler.Buff))) {
            buffs.Add(buffKey, new StatusHandler.EffectContainer());
        }
    }

    /// <summary>
    /// Resets the buff's container to idle whether or not it was active and destroys its visual;
    /// HealingRain also stops the heal-over-time animation that ApplyBuff started.
    /// </summary>
    public void RemoveBuff(StatusHandler.Buff effect) {
        if (effect == StatusHandler.Buff.HealingRain) {
            _bodyAnimator.StopHealOverTimeAnimation();
        }
        StatusHandler.EffectContainer effectContainer = buffs[effect];
        // -20 is the idle marker: UpdateTimers neither counts it down nor removes it again,
        // because it only removes effects whose timer lies between -10 and 0.
        effectContainer.activeTimer = -20f;
        effectContainer.nextTickTimer = 0f;
        effectContainer.tickOccurance = 0f;
        effectContainer.tickAmount = 0f;
        effectContainer.quantity = 0f;
        effectContainer.combatOrigin = null;
        effectContainer.numStacks = 0;
        if (effectContainer.effectAnimation != null) {
            UnityEngine.Object.Destroy(effectContainer.effectAnimation.gameObject);
            effectContainer.effectAnimation = null;
        }
    }

    /// <summary>
    /// Reapplying overwrites the container: duration, origin and quantity are replaced rather than
    /// added, so a new shield discards the old one's remaining amount.
    /// </summary>
    public void ApplyBuff(StatusHandler.Buff effect, float duration, DwarfCombat buffOrigin, float quantity = 0f) {
        buffs[effect].activeTimer = duration;
        buffs[effect].nextTickTimer = 0f;
        buffs[effect].combatOrigin = buffOrigin;
        buffs[effect].quantity = quantity;
        // 1000 seconds acts as a single tick. nextTickTimer 0 makes the next UpdateTimers tick at
        // once, and the following tick would come 1000 seconds later. Only HealingRain and
        // RingOfRestoration replace this value, and BuffTick does nothing for other buffs.
        buffs[effect].tickOccurance = 1000f;
        // The old visual is destroyed first, so a buff applied again (a shield too) does not pile up
        // animations.
        if (buffs[effect].effectAnimation != null) {
            UnityEngine.Object.Destroy(buffs[effect].effectAnimation.gameObject);
            buffs[effect].effectAnimation = null;
        }

        if (effect == StatusHandler.Buff.HealingRain) {
            buffs[effect].tickOccurance = 0.5f;
            // The heal per tick is read from the caster once, at apply time; with 0.5 second ticks
            // it heals about twice a second.
            buffs[effect].tickAmount = buffOrigin.combatStats.GetHealingRainAmount();
            _bodyAnimator.StartHealOverTimeAnimation();
        } else if (effect == StatusHandler.Buff.RingOfRestoration) {
            buffs[effect].tickOccurance = buffOrigin.dwarfStats.lifeRegenInterval;
            // Ticks on the caster's regen interval for its lifeRegen secondary stat; the lookup
            // throws if that key is missing.
            buffs[effect].tickAmount = buffOrigin.dwarfStats.secondaryStats["lifeRegen"];
        } else if (effect == StatusHandler.Buff.Inspire) {
            buffs[effect].effectAnimation = _bodyAnimator.StartEffectAnimation("inspire", 0f, 1f);
        } else if (effect == StatusHandler.Buff.Encouragement) {
            buffs[effect].effectAnimation = _bodyAnimator.StartEffectAnimation("buff_mana_regen", duration, 1f);
        } else if (effect == StatusHandler.Buff.Drunk) {
            buffs[effect].effectAnimation = _bodyAnimator.StartEffectAnimation("drunk", duration, 1f);
        } else if (effect == StatusHandler.Buff.Shield) {
            // In sudden death the shield is left empty with a zero timer, so HasBuff reports false
            // and the next UpdateTimers removes it.
            if (_dwarfCombat.suddenDeath) {
                buffs[effect].quantity = 0f;
                buffs[effect].activeTimer = 0f;
            } else {
                buffs[effect].effectAnimation = _bodyAnimator.StartEffectAnimation("shield", duration, 0.7f);
            }
        }
    }

    public void RemoveAllDebuffs() {
        foreach (StatusHandler.Debuff key in Enum.GetValues(typeof(StatusHandler.Debuff))) {
            if (HasDebuff(key)) {
                RemoveDebuff(key);
            }
        }
    }

    /// <summary>
    /// Picks uniformly among active debuffs; integer Random.Range excludes its upper bound, so the
    /// index is always valid. With no active debuffs nothing happens.
    /// </summary>
    public void RemoveRandomDebuff() {
        var activeDebuffs = new List<StatusHandler.Debuff>();
        foreach (StatusHandler.Debuff key in Enum.GetValues(typeof(StatusHandler.Debuff))) {
            if (HasDebuff(key)) {
                activeDebuffs.Add(key);
            }
        }
        if (activeDebuffs.Count > 0) {
            var index = UnityEngine.Random.Range(0, activeDebuffs.Count);
            RemoveDebuff(activeDebuffs[index]);
        }
    }

    public void RemoveDebuff(StatusHandler.Debuff effect) {
        if (effect == StatusHandler.Debuff.Bleeding) {
            _bodyAnimator.Bleed(false);
        } else if (effect == StatusHandler.Debuff.Chilled) {
            _bodyAnimator.Chill(false);
        } else if (effect == StatusHandler.Debuff.Burning) {
            _bodyAnimator.Burn(false);
        } else if (effect == StatusHandler.Debuff.Frozen) {
            // Frozen and FrozenTomb share the freeze visual, so ending plain Frozen keeps it while
            // a tomb is still running.
            if (!HasDebuff(StatusHandler.Debuff.FrozenTomb)) {
                _bodyAnimator.Freeze(false);
            }
        } else if (effect == StatusHandler.Debuff.FrozenTomb) {
            _bodyAnimator.Freeze(false);
        } else if (effect == StatusHandler.Debuff.Shocked) {
            _bodyAnimator.Shock(false);
        } else if (effect == StatusHandler.Debuff.Poisoned) {
            // Zero stacks clears the poison visual, which ApplyDebuff drives with the stack count.
            _bodyAnimator.Poison(0);
        }
        // Like RemoveBuff, the container is reset to idle after its visual is turned off.
        StatusHandler.EffectContainer effectContainer = debuffs[effect];
        effectContainer.activeTimer = -20f;
        effectContainer.nextTickTimer = 0f;
        effectContainer.tickOccurance = 0f;
        effectContainer.tickAmount = 0f;
        effectContainer.quantity = 0f;
        effectContainer.combatOrigin = null;
        effectContainer.numStacks = 0;
        if (effectContainer.effectAnimation != null) {
            UnityEngine.Object.Destroy(effectContainer.effectAnimation.gameObject);
            effectContainer.effectAnimation = null;
        }
    }

    /// <summary>
    /// Ignored for dead units and while Immune is active. Burning, Poisoned, Frozen, Shocked and
    /// FrozenTomb read debuffOrigin's stats, so callers must pass an origin for them despite the
    /// null default.
    /// </summary>
    public void ApplyDebuff(StatusHandler.Debuff effect, float duration, DwarfCombat debuffOrigin = null) {
        if (_dwarfCombat.dwarfStats.isDead) {
            return;
        }
        if (HasBuff(StatusHandler.Buff.Immune)) {
            return;
        }
        // These are the defaults for types that do not tick; Burning, Poisoned, Shocked with
        // Stormbringer and FrozenTomb set their own interval below.
        debuffs[effect].tickOccurance = 1000f;
        debuffs[effect].quantity = 0f;
        // Burns do not stack: the stronger per-tick damage wins and the duration only grows. An
        // active 4-damage burn with 3 seconds left, hit by a 6-damage 10 second burn, becomes 6
        // damage for 10 seconds; a 3-damage 2 second burn changes nothing. The tick clock resets
        // only for a fresh burn, so reapplying does not delay the next tick.
        if (effect == StatusHandler.Debuff.Burning) {
            if (_dwarfCombat.dwarfStats.specialItems.Contains("Burn Immunity")) {
                return;
            }
            var burnDamage = debuffOrigin.combatStats.GetBurnDamage();
            if (HasDebuff(effect)) {
                if (burnDamage > debuffs[effect].tickAmount) {
                    debuffs[effect].combatOrigin = debuffOrigin;
                    debuffs[effect].tickAmount = burnDamage;
                }
            } else {
                debuffs[effect].combatOrigin = debuffOrigin;
                debuffs[effect].nextTickTimer = 0f;
                debuffs[effect].tickAmount = burnDamage;
            }
            debuffs[effect].tickOccurance = 0.5f;
            if (debuffs[effect].activeTimer < duration) {
                debuffs[effect].activeTimer = duration;
            }
            _bodyAnimator.Burn(true);
            return;
        }
        // Poison stacks up to five, and each application adds the origin's poison damage to the
        // per-second tick: three applications of 2 give 6 a second. At five stacks a further hit
        // only refreshes the duration and takes over the origin. RemoveDebuff resets the sum to
        // zero.
        if (effect == StatusHandler.Debuff.Poisoned) {
            if (debuffs[effect].activeTimer < duration) {
                debuffs[effect].activeTimer = duration;
            }
            debuffs[effect].combatOrigin = debuffOrigin;
            debuffs[effect].tickOccurance = 1f;
            if (debuffs[effect].numStacks >= 5) {
                return;
            }
            debuffs[effect].tickAmount += debuffOrigin.combatStats.GetPoisonDamage();
            debuffs[effect].numStacks++;
            _bodyAnimator.Poison(debuffs[effect].numStacks);
            return;
        }
        if (effect == StatusHandler.Debuff.Bleeding) {
            _bodyAnimator.Bleed(true);
        }
        if (effect == StatusHandler.Debuff.Chilled) {
            _bodyAnimator.Chill(true);
        }
        if (effect == StatusHandler.Debuff.Frozen) {
            if (_dwarfCombat.dwarfStats.specialItems.Contains("Freeze Immunity")) {
                return;
            }
            // With a Frostbringer item on the origin, a quarter of freezes become FrozenTomb
            // instead. The rest of the method then sets up FrozenTomb and leaves the Frozen
            // container untouched, and HasDebuff still counts that as frozen.
            if (debuffOrigin.dwarfStats.specialItems.Contains("Frostbringer") && UnityEngine.Random.Range(0f, 1f) < 0.25f) {
                effect = StatusHandler.Debuff.FrozenTomb;
            }
            _bodyAnimator.Freeze(true);
        }
        if (effect == StatusHandler.Debuff.Shocked) {
            if (_dwarfCombat.dwarfStats.specialItems.Contains("Shock Immunity")) {
                return;
            }
            // Stormbringer makes the shock tick once a second for the origin's intelligence, which
            // DebuffTick turns into mana burn and damage.
            if (debuffOrigin.dwarfStats.specialItems.Contains("Stormbringer")) {
                debuffs[effect].tickOccurance = 1f;
                debuffs[effect].tickAmount = debuffOrigin.dwarfStats.intelligence;
            }
            _bodyAnimator.Shock(true);
        }
        if (effect == StatusHandler.Debuff.Fear) {
            // Fear stacks up to five. Each application replaces the visual with one matching the
            // new stack count, and the shared tail below resets the duration.
            if (debuffs[effect].numStacks < 5) {
                debuffs[effect].numStacks++;
            }
            if (debuffs[effect].effectAnimation != null) {
                UnityEngine.Object.Destroy(debuffs[effect].effectAnimation.gameObject);
            }
            // Fear visual alpha grows by stack: one stack gives 0.4 and the cap of five gives 1.0.
            var alpha = 0.25f + debuffs[effect].numStacks * 0.15f;
            debuffs[effect].effectAnimation = _bodyAnimator.StartEffectAnimation("drain", duration, alpha);
        }
        if (effect == StatusHandler.Debuff.FrozenTomb) {
            if (debuffs[effect].effectAnimation != null) {
                UnityEngine.Object.Destroy(debuffs[effect].effectAnimation.gameObject);
            }
            _bodyAnimator.Freeze(true);
            debuffs[effect].tickOccurance = 1f;
            // FrozenTomb ticks each second. A dragon origin deals 30% of the target's max health,
            // so 150 a tick against 500 max health; any other origin deals its intelligence.
            if (debuffOrigin.dwarfStats.race == Dwarf.Race.Dragon) {
                debuffs[effect].tickAmount = _dwarfCombat.dwarfStats.getMaxHealth() * 0.3f;
            } else {
                debuffs[effect].tickAmount = debuffOrigin.dwarfStats.intelligence;
            }
            debuffs[effect].effectAnimation = _bodyAnimator.StartEffectAnimation("ice_pillar", duration, 0.7f);
        }
        // Shared tail for every type that did not return above: the next UpdateTimers ticks at
        // once, and the duration is overwritten rather than extended, unlike Burning and Poisoned.
        debuffs[effect].nextTickTimer = 0f;
        debuffs[effect].activeTimer = duration;
        debuffs[effect].combatOrigin = debuffOrigin;
    }

    /// <summary>
    /// Adds time only to an active debuff; an inactive one is logged and left alone, so this cannot
    /// start a debuff.
    /// </summary>
    public void ExtendDebuff(StatusHandler.Debuff debuff, float duration) {
        if (!HasDebuff(debuff)) {
            Debug.Log("Cannot extend duration on target without debuff: " + debuff);
            return;
        }
        debuffs[debuff].activeTimer += duration;
    }

    /// <summary>
    /// Durations shrink by Time.fixedDeltaTime per call, so the caller must step this once per
    /// physics step for effects to last their stated seconds. A timer at zero or below but above
    /// -10 triggers one removal and is then parked at -20.
    /// </summary>
    public void UpdateTimers() {
        foreach (StatusHandler.Debuff key in Enum.GetValues(typeof(StatusHandler.Debuff))) {
            if (debuffs[key].activeTimer > 0f) {
                debuffs[key].activeTimer -= Time.fixedDeltaTime;
                // A tick fires once Time.time passes nextTickTimer: with tickOccurance 0.5, an
                // effect ticks on the first call after applying and then on the first call more
                // than 0.5 seconds after each tick.
                if (Time.time > debuffs[key].nextTickTimer) {
                    debuffs[key].nextTickTimer = Time.time + debuffs[key].tickOccurance;
                    DebuffTick(key, debuffs[key]);
                }
            } else if (debuffs[key].activeTimer > -10f) {
                RemoveDebuff(key);
                debuffs[key].activeTimer = -20f;
            }
        }
        foreach (StatusHandler.Buff key in Enum.GetValues(typeof(StatusHandler.Buff))) {
            if (buffs[key].activeTimer > 0f) {
                buffs[key].activeTimer -= Time.fixedDeltaTime;
                if (Time.time > buffs[key].nextTickTimer) {
                    buffs[key].nextTickTimer = Time.time + buffs[key].tickOccurance;
                    BuffTick(key, buffs[key]);
                }
            } else if (buffs[key].activeTimer > -10f) {
                RemoveBuff(key);
                buffs[key].activeTimer = -20f;
            }
        }
    }

    /// <summary>
    /// A zero tickAmount skips the tick. Only Burning, Poisoned, FrozenTomb and Shocked have a
    /// branch, so Bleeding, Chilled, Fear and plain Frozen deal no tick damage here. Each hit goes
    /// to ReceiveDamage tagged "DoT" with the debuff's origin as attacker.
    /// </summary>
    private void DebuffTick(StatusHandler.Debuff debuff, StatusHandler.EffectContainer effectContainer) {
        if (effectContainer.tickAmount == 0f) {
            return;
        }
        var attackEffects = new DamageAndEffectContainer();
        attackEffects.dmg = effectContainer.tickAmount;
        attackEffects.attacker = effectContainer.combatOrigin;
        if (debuff == StatusHandler.Debuff.Burning) {
            attackEffects.damageType = DamageAndEffectContainer.DamageType.Fire;
            attackEffects.source = "DoT";
            _dwarfCombat.ReceiveDamage(attackEffects, true, false);
        } else if (debuff == StatusHandler.Debuff.Poisoned) {
            attackEffects.damageType = DamageAndEffectContainer.DamageType.Normal;
            attackEffects.source = "DoT";
            _dwarfCombat.ReceiveDamage(attackEffects, true, false);
        } else if (debuff == StatusHandler.Debuff.FrozenTomb) {
            attackEffects.damageType = DamageAndEffectContainer.DamageType.Ice;
            attackEffects.source = "DoT";
            _dwarfCombat.ReceiveDamage(attackEffects, true, false);
        } else if (debuff == StatusHandler.Debuff.Shocked) {
            attackEffects.damageType = DamageAndEffectContainer.DamageType.Thunder;
            attackEffects.source = "DoT";
            // The target burns mana for the tick amount and takes twice what BurnMana returns as
            // thunder damage.
            attackEffects.dmg = 2f * _dwarfCombat.BurnMana(attackEffects.dmg);
            _dwarfCombat.ReceiveDamage(attackEffects, true, false);
        }
    }

    /// <summary>
    /// HealingRain heals and also clears Burning on every tick, and RingOfRestoration calls
    /// RemoveArrow before its regeneration heal; other buffs have no tick effect.
    /// </summary>
    private void BuffTick(StatusHandler.Buff buff, StatusHandler.EffectContainer effectContainer) {
        if (buff == StatusHandler.Buff.HealingRain) {
            _dwarfCombat.ReceiveHealing(effectContainer.tickAmount, false, effectContainer.combatOrigin, "ultimate");
            RemoveDebuff(StatusHandler.Debuff.Burning);
        } else if (buff == StatusHandler.Buff.RingOfRestoration) {
            _dwarfCombat.combatStats.RemoveArrow();
            _dwarfCombat.ReceiveHealing(effectContainer.tickAmount, false, effectContainer.combatOrigin, "regeneration");
        }
    }

    public bool HasDebuff(StatusHandler.Debuff checkDebuff) {
        // && binds tighter than ||, so Frozen also counts as present while FrozenTomb is active;
        // every other type checks only its own timer.
        return checkDebuff == StatusHandler.Debuff.Frozen && debuffs[StatusHandler.Debuff.FrozenTomb].activeTimer > 0f || debuffs[checkDebuff].activeTimer > 0f;
    }

    /// <summary>
    /// Only Poisoned and Fear ever gain stacks in this class; other types read zero.
    /// </summary>
    public int CheckDebuffStacks(StatusHandler.Debuff checkDebuff) {
        return debuffs[checkDebuff].numStacks;
    }

    public bool HasBuff(StatusHandler.Buff checkBuff) {
        return buffs[checkBuff].activeTimer > 0f;
    }

    /// <summary>
    /// Absorbs damage with the shield, returns what gets through and credits the absorbed amount to
    /// the caster's supportShield. A shield of 30 against 50 damage credits 30, removes the shield
    /// and returns 20; against 10 it credits 10, leaves 20 and returns 0. The shield must still
    /// hold an origin, so call this only while Shield is active.
    /// </summary>
    public float ApplyDamageToShield(float dmg) {
        var shieldLeft = buffs[StatusHandler.Buff.Shield].quantity - dmg;
        if (shieldLeft <= 0f) {
            buffs[StatusHandler.Buff.Shield].combatOrigin.combatStats.battleStats.supportShield += buffs[StatusHandler.Buff.Shield].quantity;
            RemoveBuff(StatusHandler.Buff.Shield);
            return -1f * shieldLeft;
        }
        buffs[StatusHandler.Buff.Shield].combatOrigin.combatStats.battleStats.supportShield += dmg;
        buffs[StatusHandler.Buff.Shield].quantity -= dmg;
        return 0f;
    }

    /// <summary>
    /// Both dictionaries stay empty until Init adds one container per enum value.
    /// </summary>
    public Dictionary<StatusHandler.Debuff, StatusHandler.EffectContainer> debuffs = new();

    public Dictionary<StatusHandler.Buff, StatusHandler.EffectContainer> buffs = new();

    public enum Debuff {
        None,
        Burning,
        Bleeding,
        Frozen,
        Shocked,
        Poisoned,
        Fear,
        Chilled,
        FrozenTomb
    }

    public enum Buff {
        None,
        HealingRain,
        Inspire,
        RingOfRestoration,
        Drunk,
        Immune,
        Shield,
        BlessingOfProtection,
        HeavyFire,
        Overcharged,
        Encouragement,
        LastStand
    }

    public class EffectContainer {
        /// <summary>
        /// Starts at the idle marker, so a fresh container is neither active nor due for removal.
        /// </summary>
        public float activeTimer = -20f;

        /// <summary>
        /// Absolute Time.time of the next tick, not a countdown.
        /// </summary>
        public float nextTickTimer;

        public float tickOccurance;

        /// <summary>
        /// Damage or healing per tick.
        /// </summary>
        public float tickAmount;

        /// <summary>
        /// Holds the quantity passed to ApplyBuff; for Shield it is the remaining absorb pool that
        /// ApplyDamageToShield draws down.
        /// </summary>
        public float quantity;

        public int numStacks;

        /// <summary>
        /// Ticks and shield credit are attributed to this unit.
        /// </summary>
        public DwarfCombat combatOrigin;

        /// <summary>
        /// Destroyed whenever the effect is removed and before a replacement visual is started.
        /// </summary>
        public SpecialEffectBehavior effectAnimation;
    }
}
