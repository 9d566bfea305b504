/*
 * Base component for projectiles. It holds the shooter, the projectile kind and the helmet-stuck
 * flag that subclasses set.
 */
using UnityEngine;

public class Projectile : MonoBehaviour
{
    public DwarfCombat combatOrigin;
    public bool isStuckInHelmet;

    public enum ProjectileType
    {
        Arrow,
        PiercingArrow,
        Fireball,
        Phoenix,
        HealOrb,
        ThrowingAxe,
        StaggeringShot,
        Arrowgance,
        Raven,
        Cannonball,
        Grenade,
        Tornado,
    };

    public ProjectileType projectileType;

    /// <summary>
    /// Fallback payload built from the shooter's base attack and stat-derived impact force;
    /// overriding subclasses return their own prepared container instead.
    /// </summary>
    public virtual DamageAndEffectContainer GetDamageAndEffects()
    {
        DwarfStats stats = combatOrigin.dwarfStats;
        return new DamageAndEffectContainer(false, combatOrigin.combatStats.GetBaseAttackAmount(), stats.getImpactForce())
        {
            attacker = combatOrigin
        };
    }
    virtual public void DestroyGracefully()
    {
        Destroy(gameObject);
    }

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
