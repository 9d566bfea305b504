/*
 * Applies skill-tree bonuses at combat hook points: crit heals, ultimate use, building melee and
 * ranged attacks, and a debuff landing. Each hook reads a skill's numbers from
 * SkillTreeManager.Instance by index and acts only when the value is above zero, mostly treating
 * it as a percentage. The class keeps no state of its own.
 */
using System.Collections.Generic;

public class SkillTreeEffects {
    public SkillTreeEffects() {
    }

    /// <summary>
    /// Only a priest's crit counts; the target gets a 3 second BlessingOfProtection buff that
    /// carries the skill value as its quantity.
    /// </summary>
    public void SignalCritHeal(DwarfCombat healer, DwarfCombat target) {
        if (healer.dwarfStats.profession != "Priest") {
            return;
        }
        float blessingOfProtection = SkillTreeManager.Instance.GetSkillNumbers(SkillTree.SkillName.BlessingOfProtection)[0];
        if (blessingOfProtection > 0f) {
            target.statusHandler.ApplyBuff(StatusHandler.Buff.BlessingOfProtection, 3f, healer, blessingOfProtection);
        }
    }

    public void SignalUltimateUse(DwarfCombat dwarfCombat) {
        float hope = SkillTreeManager.Instance.GetSkillNumbers(SkillTree.SkillName.Hope)[0];
        if (hope > 0f) {
            // Hope 10 on a unit with 200 max health and a 1.5 heal multiplier heals it for 10 /
            // 100 * 200 * 1.5 = 30.
            float heal = hope / 100f * dwarfCombat.dwarfStats.getMaxHealth();
            heal *= dwarfCombat.combatStats.GetHealMultiplier();
            dwarfCombat.ReceiveHealing(heal, false, dwarfCombat, "ultimate");
        }
        float plea = SkillTreeManager.Instance.GetSkillNumbers(SkillTree.SkillName.Plea)[0];
        // Plea needs a weapon type containing "Holy". The shield is intelligence times the
        // percentage, and it goes for 30 seconds to the lowest-health ally the team manager finds.
        if (plea > 0f && dwarfCombat.dwarfStats.weaponType.Contains("Holy")) {
            float shield = dwarfCombat.dwarfStats.intelligence * plea / 100f;
            DwarfCombat weakestAlly = dwarfCombat.teamManager.FindLowestHealthAlly(false, false);
            weakestAlly.statusHandler.ApplyBuff(StatusHandler.Buff.Shield, 30f, dwarfCombat, shield);
        }
        float heavyFire = SkillTreeManager.Instance.GetSkillNumbers(SkillTree.SkillName.HeavyFire)[0];
        if (heavyFire > 0f) {
            dwarfCombat.statusHandler.ApplyBuff(StatusHandler.Buff.HeavyFire, 3f, dwarfCombat, heavyFire / 100f);
        }
        // Overcharged uses its second number here; its first number feeds AddRangedAttackEffects.
        float overcharged = SkillTreeManager.Instance.GetSkillNumbers(SkillTree.SkillName.Overcharged)[1];
        if (overcharged > 0f) {
            dwarfCombat.statusHandler.ApplyBuff(StatusHandler.Buff.Overcharged, 3f, dwarfCombat, overcharged / 100f);
        }
    }

    public void AddMeleeAttackEffects(DamageAndEffectContainer attackEffects) {
        float frostbringer = SkillTreeManager.Instance.GetSkillNumbers(SkillTree.SkillName.Frostbringer)[0];
        if (frostbringer > 0f) {
            // An existing Frozen entry has its first value raised; otherwise a new entry holds the
            // fraction and 2.5, which is Frozen's standard duration in StatusHandler.
            if (attackEffects.debuffs.ContainsKey(StatusHandler.Debuff.Frozen)) {
                attackEffects.debuffs[StatusHandler.Debuff.Frozen][0] += frostbringer / 100f;
            } else {
                attackEffects.debuffs.Add(StatusHandler.Debuff.Frozen, new List<float> {
                    frostbringer / 100f,
                    2.5f
                });
            }
        }
        float bloodThirst = SkillTreeManager.Instance.GetSkillNumbers(SkillTree.SkillName.BloodThirst)[1];
        if (bloodThirst > 0f) {
            // Lifesteal is overwritten, not added to any earlier value.
            attackEffects.lifesteal = bloodThirst / 100f;
        }
    }

    public void AddRangedAttackEffects(DamageAndEffectContainer attackEffects) {
        float overcharged = SkillTreeManager.Instance.GetSkillNumbers(SkillTree.SkillName.Overcharged)[0];
        if (overcharged > 0f) {
            // This merges like Frostbringer: it raises an existing Shocked first value or adds an
            // entry with 5, Shocked's standard duration.
            if (attackEffects.debuffs.ContainsKey(StatusHandler.Debuff.Shocked)) {
                attackEffects.debuffs[StatusHandler.Debuff.Shocked][0] += overcharged / 100f;
            } else {
                attackEffects.debuffs.Add(StatusHandler.Debuff.Shocked, new List<float> {
                    overcharged / 100f,
                    5f
                });
            }
        }
    }

    public void SignalDebuffApplied(DwarfCombat dwarfCombat, StatusHandler.Debuff debuff) {
        // Only Frozen triggers this. The given unit gets a 30 second shield worth its own
        // intelligence times Frostbringer's second number as a percentage.
        if (debuff != StatusHandler.Debuff.Frozen) {
            return;
        }
        float frostbringer = SkillTreeManager.Instance.GetSkillNumbers(SkillTree.SkillName.Frostbringer)[1];
        if (frostbringer > 0f) {
            dwarfCombat.statusHandler.ApplyBuff(StatusHandler.Buff.Shield, 30f, dwarfCombat, dwarfCombat.dwarfStats.intelligence * frostbringer / 100f);
        }
    }
}
