using System.Collections.Generic;

/// <summary>
/// Turns skill-tree values into heals, buffs and attack debuffs; each skill is read through
/// GetSkillNumbers and a value of zero or less leaves the skill unused.
/// </summary>
public class SkillTreeEffects {
    public SkillTreeEffects() {
    }

    /// <summary>
    /// Only a Priest healer grants Blessing of Protection; the skill value is passed as the buff
    /// quantity for three seconds.
    /// </summary>
    public void SignalCritHeal(DwarfCombat healer, DwarfCombat target) {
        if (healer.dwarfStats.profession != "Priest") {
            return;
        }
        float[] skillNumbers = SkillTreeManager.Instance.GetSkillNumbers(SkillTree.SkillName.BlessingOfProtection);
        float num = skillNumbers[0];
        if (num > 0f) {
            target.statusHandler.ApplyBuff(StatusHandler.Buff.BlessingOfProtection, 3f, healer, num);
        }
    }

    /// <summary>
    /// Each skill below is checked on its own, so one ultimate can trigger several of them in turn.
    /// </summary>
    public void SignalUltimateUse(DwarfCombat dwarfCombat) {
        float[] skillNumbers = SkillTreeManager.Instance.GetSkillNumbers(SkillTree.SkillName.Hope);
        float num = skillNumbers[0];
        if (num > 0f) {
            // Hope heals a percentage of max health, then scales by the heal multiplier: 10 with
            // max health 200 and multiplier 1.5 heals 30.
            float num2 = num / 100f * dwarfCombat.dwarfStats.getMaxHealth();
            num2 *= dwarfCombat.combatStats.GetHealMultiplier();
            dwarfCombat.ReceiveHealing(num2, false, dwarfCombat, "ultimate");
        }
        float num3 = SkillTreeManager.Instance.GetSkillNumbers(SkillTree.SkillName.Plea)[0];
        // Plea applies only to weapons whose type contains "Holy".
        if (num3 > 0f && dwarfCombat.dwarfStats.weaponType.Contains("Holy")) {
            // Shield size is intelligence times percent: intelligence 40 with Plea 25 gives a
            // shield of 10.
            float num4 = dwarfCombat.dwarfStats.intelligence * num3 / 100f;
            DwarfCombat dwarfCombat2 = dwarfCombat.teamManager.FindLowestHealthAlly(false, false);
            dwarfCombat2.statusHandler.ApplyBuff(StatusHandler.Buff.Shield, 30f, dwarfCombat, num4);
        }
        float num5 = SkillTreeManager.Instance.GetSkillNumbers(SkillTree.SkillName.HeavyFire)[0];
        if (num5 > 0f) {
            dwarfCombat.statusHandler.ApplyBuff(StatusHandler.Buff.HeavyFire, 3f, dwarfCombat, num5 / 100f);
        }
        // Overcharged uses its second number here; the first feeds the ranged shock chance.
        float num6 = SkillTreeManager.Instance.GetSkillNumbers(SkillTree.SkillName.Overcharged)[1];
        if (num6 > 0f) {
            dwarfCombat.statusHandler.ApplyBuff(StatusHandler.Buff.Overcharged, 3f, dwarfCombat, num6 / 100f);
        }
    }

    /// <summary>
    /// Frostbringer adds to an existing Frozen entry instead of replacing it, because
    /// Dictionary.Add throws on a duplicate key.
    /// </summary>
    public void AddMeleeAttackEffects(DamageAndEffectContainer attackEffects) {
        float[] skillNumbers = SkillTreeManager.Instance.GetSkillNumbers(SkillTree.SkillName.Frostbringer);
        float num = skillNumbers[0];
        if (num > 0f) {
            if (attackEffects.debuffs.ContainsKey(StatusHandler.Debuff.Frozen)) {
                Dictionary<StatusHandler.Debuff, List<float>> debuffs = attackEffects.debuffs;
                StatusHandler.Debuff debuff = StatusHandler.Debuff.Frozen;
                List<float> list = debuffs[debuff];
                // The first list element holds the chance as a fraction, so 20 becomes 0.2; the
                // second holds the duration.
                list[0] += num / 100f;
            } else {
                attackEffects.debuffs.Add(StatusHandler.Debuff.Frozen, new List<float> {
                    num / 100f,
                    2.5f
                });
            }
        }
        float[] skillNumbers2 = SkillTreeManager.Instance.GetSkillNumbers(SkillTree.SkillName.BloodThirst);
        float num2 = skillNumbers2[1];
        if (num2 > 0f) {
            // Lifesteal is overwritten rather than added to.
            attackEffects.lifesteal = num2 / 100f;
        }
    }

    /// <summary>
    /// Same merge rule as melee: add to an existing Shocked chance or create one with a five-second
    /// duration.
    /// </summary>
    public void AddRangedAttackEffects(DamageAndEffectContainer attackEffects) {
        float num = SkillTreeManager.Instance.GetSkillNumbers(SkillTree.SkillName.Overcharged)[0];
        if (num > 0f) {
            if (attackEffects.debuffs.ContainsKey(StatusHandler.Debuff.Shocked)) {
                Dictionary<StatusHandler.Debuff, List<float>> debuffs = attackEffects.debuffs;
                StatusHandler.Debuff debuff = StatusHandler.Debuff.Shocked;
                List<float> list = debuffs[debuff];
                list[0] += num / 100f;
            } else {
                attackEffects.debuffs.Add(StatusHandler.Debuff.Shocked, new List<float> {
                    num / 100f,
                    5f
                });
            }
        }
    }

    /// <summary>
    /// Only Frozen triggers the Frostbringer shield, using that skill's second number.
    /// </summary>
    public void SignalDebuffApplied(DwarfCombat dwarfCombat, StatusHandler.Debuff debuff) {
        if (debuff != StatusHandler.Debuff.Frozen) {
            return;
        }
        float[] skillNumbers = SkillTreeManager.Instance.GetSkillNumbers(SkillTree.SkillName.Frostbringer);
        float num = skillNumbers[1];
        if (num > 0f) {
            dwarfCombat.statusHandler.ApplyBuff(StatusHandler.Buff.Shield, 30f, dwarfCombat, dwarfCombat.dwarfStats.intelligence * num / 100f);
        }
    }
}
