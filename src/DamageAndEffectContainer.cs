/*
 * Carries one hit from the attacker to DamageHandler.ReceiveDamage. It holds the amount, crit
 * flag, knockback, lifesteal fraction, damage type and debuff chances, plus source and ultimate
 * tags that decide which of the attacker's BattleStats totals records the hit.
 */
using System.Collections.Generic;
using UnityEngine;

public class DamageAndEffectContainer
{
    public enum DamageType { 
        Normal, 
        Thunder,
        Fire,
        Ice,
        Holy,
        Dark
    }

    public bool crit;
    public string source;
    public bool displayDmg = true;
    public float dmg;
    public float lifesteal;
    public Vector2 impactForce;
    /// <summary>
    /// Each value holds the chance as a fraction at index 0 and the duration at index 1.
    /// </summary>
    public Dictionary<StatusHandler.Debuff, List<float>> debuffs = new Dictionary<StatusHandler.Debuff, List<float>>();
    public string ultimate;
    public DwarfCombat attacker;
    public DamageType damageType;
    
    public DamageAndEffectContainer()
    {
        crit = false;
        // These defaults matter: ReceiveDamage credits a hit as ultimate damage whenever ultimate
        // isn't "None".
        source = "Empty";
        dmg = 0f;
        lifesteal = 0;
        impactForce = new Vector2(0, 0);
        ultimate = "None";
        damageType = DamageType.Normal;
    }

    public DamageAndEffectContainer(bool c, float d, Vector2 i) : this()
    {
        crit = c;
        dmg = d;
        impactForce = i;
    }
    
    public DamageAndEffectContainer(DamageAndEffectContainer copy)
    {
        crit = copy.crit;
        source = copy.source;
        dmg = copy.dmg;
        lifesteal = copy.lifesteal;
        impactForce = new Vector2(copy.impactForce.x, copy.impactForce.y);
        ultimate = copy.ultimate;
        damageType = copy.damageType;
        // New dictionary with new lists, so editing a copy's chances leaves the original's alone.
        debuffs = new Dictionary<StatusHandler.Debuff, List<float>>();
        foreach (var debuff in copy.debuffs) debuffs.Add(debuff.Key, new List<float>(debuff.Value));
        attacker = copy.attacker;
    }
}
