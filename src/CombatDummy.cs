/*
 * Holds whichever combat component is assigned and returns it from GetCombatHandler. When several
 * are set, dragon wins over troll and troll over dwarf; TrollCombat and DragonCombat are both
 * assignable to DwarfCombat.
 */
using UnityEngine;

public class CombatDummy : MonoBehaviour
{
    public DwarfCombat dwarfCombat;
    public TrollCombat trollCombat;
    public DragonCombat dragonCombat;
    DwarfCombat _combatHandler;

    void Awake()
    {
        if (dwarfCombat != null)
            _combatHandler = dwarfCombat;
        if (trollCombat != null)
            _combatHandler = trollCombat;
        if (dragonCombat != null)
            _combatHandler = dragonCombat;
    }

    public DwarfCombat GetCombatHandler()
    {
        return _combatHandler;
    }
}
