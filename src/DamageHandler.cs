/*
 * Resolves each incoming hit on one combatant. ReceiveDamage adjusts the amount in a fixed order:
 * crit, block, Shieldwall, knockback resistance, CheckStatEffects' debuff rolls and reductions,
 * Execute, dodge, shield, Warding Amulet, then immunity. It then applies lifesteal, diverts
 * elemental damage into crystal pools, reduces health and credits totals to both combatants'
 * BattleStats. Crystal stack counts, crystal pools and the Piercing Arrow dampening factor persist
 * between hits. Survivors left below 25% health trigger low-health effects.
 */
using System.Collections.Generic;
using UnityEngine;

public class DamageHandler
{
    DwarfCombat dwarfCombat;
    DwarfStats dwarfStats;
    CombatStats combatStats;
    StatusHandler statusHandler;
    /// <summary>
    /// Hits counted toward the next crystal explosion; each count resets after its fifth.
    /// </summary>
    int _holyCrystalStacks;
    int _darkCrystalStacks;
    float _holyCrystalAmount;
    float _darkCrystalAmount;
    /// <summary>
    /// Grows fourfold per Piercing Arrow hit landing during a pushback and resets to 1 otherwise,
    /// so successive hits divide knockback by 4, 16, 64.
    /// </summary>
    float _impactDampening = 1.0f;

    public DamageHandler(DwarfCombat dwarfCombat)
    {
        this.dwarfCombat = dwarfCombat;
        dwarfStats = dwarfCombat.dwarfStats;
        combatStats = dwarfCombat.combatStats;
        statusHandler = dwarfCombat.statusHandler;
        _holyCrystalStacks = 0;
        _holyCrystalAmount = 0;
        _darkCrystalStacks = 0;
        _darkCrystalAmount = 0;
    }

    public (bool, float) ReceiveDamage(DamageAndEffectContainer attackEffects, bool isDodgeable = true)
    {
        var attacker = attackEffects.attacker;
        float dmgAmount = attackEffects.dmg;
        // Raw amount kept for Execute, which discards the adjustments made before it.
        float finalDmg = attackEffects.dmg;
        bool crit = attackEffects.crit;
        Vector2 impactForce = new Vector2(attackEffects.impactForce.x, attackEffects.impactForce.y);
        if (crit)
        {
            // Crit multiplies damage by the attacker's crit damage and knockback by 1.2.
            dmgAmount *= attacker.dwarfStats.getCritDamage();
            impactForce *= 1.2f;
        }

        if (attackEffects.ultimate == "Piercing Arrow")
        {
            if (dwarfCombat.IsBeingPushedBack())
            {
                _impactDampening *= 4.0f;
                impactForce /= _impactDampening;
            }
            else
            {
                // The hit that resets the factor keeps its full knockback.
                _impactDampening = 1.0f;
            }
        }

        if (attackEffects.ultimate == "Staggering Shot")
        {
            dwarfCombat.StopForwardMovement();
        }

        // check blocking
        // animation and damage reduction
        if (UnityEngine.Random.Range(0f, 1f) < dwarfStats.getBlockChance() || dwarfCombat.isUltimateActive("Leap of Faith") || dwarfCombat.isUltimateTimerActive("Leap of Faith"))
        {
            // A block from the chance roll or from either Leap of Faith state zeroes damage,
            // records the whole amount as blocked and halves knockback.
            combatStats.battleStats.defenseBlocked += dmgAmount;
            dwarfCombat.BlockEffects(dmgAmount);
            dmgAmount = 0f;

            if (dwarfStats.profession == "Paladin") // paladin blocks have "thorns" aoe effect that damages enemies around the blocker
            {
                dwarfCombat.HolyBlock();
            }
            impactForce /= 2.0f;
        }

        if (dwarfCombat.isUltimateTimerActive("Shieldwall"))
        {
            impactForce /= 4f;
            // Halves the remaining damage and records the removed half, equal to what is left, as
            // reduction; knockback drops to a quarter.
            dmgAmount /= 2f;
            combatStats.battleStats.defenseReduction += dmgAmount;

        }

        // Resistance here scales only knockback: capped at 95, and raised by 25 under LastStand
        // for Normal damage. Resistance 40 leaves 60% of the force; damage resistance is applied
        // in CheckStatEffects.
        float resist = dwarfStats.resistances[attackEffects.damageType];
        if (statusHandler.HasBuff(StatusHandler.Buff.LastStand) && attackEffects.damageType == DamageAndEffectContainer.DamageType.Normal)
        {
            resist += 25f;
        }

        resist = Mathf.Min(resist, 95f);

        impactForce *= 1 - (resist / 100f);

        // Knockback is applied now, so a hit that is later dodged or shielded still pushes.
        dwarfCombat.ApplyImpact(impactForce);

        // check effects of attack and defender's stat to alter the damage amount, add new statuses, etc.
        dmgAmount *= CheckStatEffects(attackEffects);

        // check execute, have to do it down here so it goes through the above and blocking can still work
        if (attackEffects.ultimate == "Execute")
        {
            // Execute ignores dodge and reverts to the raw amount, undoing crit, block, Shieldwall
            // and stat reductions; shield and immunity below still apply.
            isDodgeable = false;
            dmgAmount = finalDmg;
        }

        // dodge roll
        bool dodge = UnityEngine.Random.Range(0f, 1f) < combatStats.GetDodgeChance();
        // The dodge roll happens even for undodgeable hits. Dancing Dagger in either state counts
        // as a dodge.
        if (isDodgeable)
        {
            if (dodge || (dwarfCombat.isUltimateActive("Dancing Dagger") || dwarfCombat.isUltimateTimerActive("Dancing Dagger")))
            {
                combatStats.battleStats.defenseDodged += dmgAmount;
                dwarfCombat.DodgeEffects(dmgAmount);

                dmgAmount = 0f;
            }
        }

        // apply shield
        if (statusHandler.HasBuff(StatusHandler.Buff.Shield))
        {
            // The shield absorbs first and returns what gets through.
            dmgAmount = statusHandler.ApplyDamageToShield(dmgAmount);
        }

        // A killing hit consumes the amulet once, clears debuffs and grants 3 seconds of Immune.
        // The immunity check below then cancels this same hit.
        if (dwarfStats.wouldKill(dmgAmount) && dwarfStats.specialItems.Contains("Warding Amulet"))
        {
            dwarfStats.specialItems.Remove("Warding Amulet");
            dwarfStats.specialItemsUsed.Add("Warding Amulet");
            statusHandler.RemoveAllDebuffs();
            statusHandler.ApplyBuff(StatusHandler.Buff.Immune, 3.0f, dwarfCombat);
        }

        // check for immunity
        if (dmgAmount > 0f && statusHandler.HasBuff(StatusHandler.Buff.Immune))
        {
            // Only positive damage triggers the immune effects, so fully blocked or dodged hits
            // don't show them.
            dwarfCombat.ImmuneEffects();
            dmgAmount = 0f;
        }

        // check bloodseeker
        float lifeStealAmount = attackEffects.lifesteal;
        if (attackEffects.ultimate == "Bloodseeker")
        {
            // Bloodseeker adds 0.5 lifesteal, plus another 0.5 against a bleeding target.
            lifeStealAmount += 0.5f;
            if (statusHandler.HasDebuff(StatusHandler.Debuff.Bleeding))
            {
                lifeStealAmount += 0.5f;
            }
        }

        // check bleed for lifesteal
        if (statusHandler.HasDebuff(StatusHandler.Debuff.Bleeding) && lifeStealAmount > 0f)
        {
            // Lifesteal heals the attacker only when the target bleeds. It uses the damage left
            // after the shield and before crystals: 40 damage at 1.0 heals 40.
            attackEffects.attacker.ReceiveHealing(dmgAmount * lifeStealAmount, false, attackEffects.attacker);
        }

        bool deadOrDying;

        if (attackEffects.damageType != DamageAndEffectContainer.DamageType.Normal)
        {
            // handle elemental
            // dark and holy crystals
            if (dwarfStats.darkCrystal > 0)
            {
                // DoT ticks feed the pool but don't count toward the five-hit trigger.
                if (attackEffects.source != "DoT")
                {
                    _darkCrystalStacks++;
                }

                // darkCrystal percent of the hit is held back: 20 on 50 damage stores 10 and lets
                // 40 through. Holy then applies to what remains after dark.
                float remove = dmgAmount * dwarfStats.darkCrystal / 100f;
                _darkCrystalAmount += remove;
                dmgAmount -= remove;
                // The fifth counted hit releases the pooled amount as an explosion and empties the
                // pool.
                if (_darkCrystalStacks == 5)
                {
                    dwarfCombat.DarkCrystalExplosion(_darkCrystalAmount);
                    _darkCrystalStacks = 0;
                    _darkCrystalAmount = 0;
                }
            }
            
            if (dwarfStats.holyCrystal > 0)
            {
                if (attackEffects.source != "DoT")
                {
                    _holyCrystalStacks++;
                }

                float remove = dmgAmount * dwarfStats.holyCrystal / 100f;
                _holyCrystalAmount += remove;
                dmgAmount -= remove;
                if (_holyCrystalStacks == 5)
                {
                    dwarfCombat.HolyCrystalExplosion(_holyCrystalAmount);
                    _holyCrystalStacks = 0;
                    _holyCrystalAmount = 0;
                }
            }
        }
        
        // now reduce hp
        (deadOrDying, dmgAmount) = dwarfStats.reduceHealth(dmgAmount);
        
        

        // The amount returned by reduceHealth replaces dmgAmount, so every total below records
        // that figure.
        combatStats.battleStats.defenseTaken += dmgAmount;
        

        // Ultimate damage is checked first, so a reflected or DoT hit tagged with an ultimate
        // counts as ultimate damage.
        if (attackEffects.ultimate != "None")
        {
            attackEffects.attacker.combatStats.battleStats.damageUltimate += dmgAmount;
        } 
        else if (attackEffects.source == "Reflected")
        {
            attackEffects.attacker.combatStats.battleStats.damageReflected += dmgAmount;
        }
        else if (attackEffects.source == "DoT")
        {
            attackEffects.attacker.combatStats.battleStats.damageDoT += dmgAmount;
        }
        else
        {
            attackEffects.attacker.combatStats.battleStats.damageAutoAttack += dmgAmount;
        }

        if (!deadOrDying)
        {
            // Low-health effects run only for survivors below 25%.
            if (dwarfStats.getHealthPerc() < 0.25f)
            {
                CheckLowHealthEffects();
            }
        }
        
        return (deadOrDying, dmgAmount);

    }

    void CheckLowHealthEffects()
    {
        // Bock Beer is consumed once: it heals bockBeerHealPerc of max health and adds 10 seconds
        // of Drunk. The early return skips the team's low-health signal that time.
        if (dwarfStats.specialItems.Contains("Bock Beer"))
        {
            dwarfStats.specialItems.Remove("Bock Beer");
            dwarfStats.specialItemsUsed.Add("Bock Beer");
            dwarfCombat.BeerEffects();
            float amount = dwarfStats.getMaxHealth() * dwarfStats.bockBeerHealPerc;
            dwarfCombat.ReceiveHealing(amount, false, dwarfCombat);
            statusHandler.ApplyBuff(StatusHandler.Buff.Drunk, 10f, dwarfCombat);
            return;
        }

        dwarfCombat.teamManager.SignalLowHealth(dwarfCombat);
    }

    float CheckStatEffects(DamageAndEffectContainer attackEffectsOrig)
    {
        // copy the attack effects and apply all debuffs from attack
        DamageAndEffectContainer attackEffects = new DamageAndEffectContainer(attackEffectsOrig);

        var attackerStats = attackEffectsOrig.attacker.dwarfStats;

        float multiplier = 1f;

        // Added secondary-stat chances go only into the copy, leaving the caller's container
        // unchanged.
        AddEffectsFromSecondaryStats(attackEffects, "chanceToPoison", StatusHandler.Debuff.Poisoned);
        AddEffectsFromSecondaryStats(attackEffects, "chanceToBleed", StatusHandler.Debuff.Bleeding);
        AddEffectsFromSecondaryStats(attackEffects, "chanceToBurn", StatusHandler.Debuff.Burning);
        AddEffectsFromSecondaryStats(attackEffects, "chanceToShock", StatusHandler.Debuff.Shocked);
        AddEffectsFromSecondaryStats(attackEffects, "chanceToFreeze", StatusHandler.Debuff.Frozen);

        // apply debuffs
        if (attackEffects.debuffs.Count > 0)
        {
            foreach (var item in attackEffects.debuffs)
            {
                // Each debuff rolls once against its chance plus the elemental bonus; chanceToBurn
                // 10 with chanceToElementalDebuff 15 gives 0.25. The duration is the stored one
                // plus any extension.
                float chanceOfEffect = item.Value[0] + attackEffects.attacker.combatStats.GetAdditionalChanceForDebuff(item.Key);
                if (UnityEngine.Random.Range(0f, 1f) < chanceOfEffect)
                {
                    float statusDuration = item.Value[1];
                    statusDuration += attackEffects.attacker.combatStats.GetExtendedDurationForDebuff(item.Key);
                    statusHandler.ApplyDebuff(item.Key, statusDuration, attackEffects.attacker);
                    attackEffects.attacker.teamManager.skillTreeEffects?.SignalDebuffApplied(attackEffects.attacker, item.Key);
                }
            }
        }

        // check items using attackerStats.specialItems
        if (attackerStats.specialItems.Contains("Poison Vial"))
        {
            // Poison Vial poisons for 10 seconds on every single-target ultimate, with no roll.
            if (attackEffects.ultimate != "None" && attackerStats.isUltimateSingleTarget)
            {
                statusHandler.ApplyDebuff(StatusHandler.Debuff.Poisoned, 10f, attackEffects.attacker);
                attackEffects.attacker.teamManager.skillTreeEffects?.SignalDebuffApplied(attackEffects.attacker, StatusHandler.Debuff.Poisoned);
            }
        }
        
        // check secondaryStats in attackerStats
        if (statusHandler.HasDebuff(StatusHandler.Debuff.Bleeding))
        {
            multiplier *= 1f + attackerStats.secondaryStats["damageAgainstBleeding"] / 100f;
        }
        if (attackEffects.attacker.statusHandler.HasDebuff(StatusHandler.Debuff.Fear))
        {
            // Each Fear stack on the attacker cuts 5%, so 20 stacks reach zero.
            multiplier *= 1f - (0.05f * attackEffects.attacker.statusHandler.debuffs[StatusHandler.Debuff.Fear].numStacks);
        }

        // Resistance, then damageReduction capped at 95%, multiply in: resistance 20 and reduction
        // 10 give 0.8 × 0.9 = 0.72.
        multiplier *= 1f - dwarfStats.resistances[attackEffects.damageType]/100f;

        float reduce = Mathf.Min(0.95f, dwarfStats.secondaryStats["damageReduction"] / 100f);
        multiplier *= 1f - reduce;
        
        if (statusHandler.HasBuff(StatusHandler.Buff.BlessingOfProtection))
        {
            multiplier *= 1f - statusHandler.buffs[StatusHandler.Buff.BlessingOfProtection].quantity / 100f;
        }

        // Fear above 20 stacks or resistance over 100 would make the factor negative; clamping to
        // 0 keeps a hit from turning into healing.
        if (multiplier < 0f)
        {
            Debug.LogError("Damage multiplier below 0!");
            multiplier = 0f;
        }

        return multiplier;
    }

    private void AddEffectsFromSecondaryStats(DamageAndEffectContainer attackEffects, string secondaryStatName,
        StatusHandler.Debuff debuff)
    {
        var attackerStats = attackEffects.attacker.dwarfStats;
        // Attackers without this stat add nothing.
        if (!attackerStats.secondaryStats.ContainsKey(secondaryStatName))
        {
            return;
        }
        
        if (attackerStats.secondaryStats[secondaryStatName] > 0)
        {
            // A new entry uses the debuff's standard duration. An existing one keeps its duration
            // and only gains chance: 0.2 from the attack plus chanceToPoison 15 gives 0.35.
            if (!attackEffects.debuffs.ContainsKey(debuff))
            {
                attackEffects.debuffs.Add(debuff,
                    new List<float> { attackerStats.secondaryStats[secondaryStatName] / 100f,
                        StatusHandler.DebuffStandardDuration[debuff]});
            }
            else
            {
                attackEffects.debuffs[debuff][0] += attackerStats.secondaryStats[secondaryStatName] / 100f;
            }
        }
    }

}
