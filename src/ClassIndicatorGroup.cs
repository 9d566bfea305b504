/*
 * For each profession in DwarfDatabase.ProfessionAttributes that at least one player dwarf has, as
 * counted by ClanHelpers.CountClass, creates a class indicator under this object showing the
 * profession's skill sprite and its count. Awake builds a fixed map from profession names to
 * sprite names and finds the shared formation tooltip, which each indicator receives.
 */
using UnityEngine;
using TMPro;
using System.Collections.Generic;

public class ClassIndicatorGroup : MonoBehaviour
{
    public GameObject classIndicatorPrefab;

    private TooltipInfoFormation _tooltip;

    private Dictionary<string, string> _classSymbols;

    private void Awake()
    {
        // Any profession key with a nonzero count in Start must be present here, or the lookup
        // throws KeyNotFoundException.
        _classSymbols = new Dictionary<string, string>();
        _classSymbols.Add("Knight", "skill_00");
        _classSymbols.Add("Priest", "skill_01");
        _classSymbols.Add("Warrior", "skill_02");
        _classSymbols.Add("Mage", "skill_03");
        _classSymbols.Add("Thief", "skill_04");
        _classSymbols.Add("Archer", "skill_05");
        _classSymbols.Add("Supporter", "skill_supporter");
        _classSymbols.Add("Paladin", "skill_23");
        _classSymbols.Add("Warpriest", "skill_24");
        _classSymbols.Add("Reaper", "skill_25");
        _classSymbols.Add("Warlock", "skill_26");
        _classSymbols.Add("Cannoneer", "skill_27");

        _tooltip = GameObject.Find("TooltipInfoFormation").GetComponent<TooltipInfoFormation>();
    }

    void Start()
    {
        List<Dwarf> dwarfs = MainManager.Instance.playerDwarfs;
        foreach (KeyValuePair<string, List<string>> profession in DwarfDatabase.ProfessionAttributes)
        {
            int classCount = ClanHelpers.CountClass(dwarfs, profession.Key);
            // Professions with no dwarfs get no indicator. Indicators appear in the dictionary's
            // enumeration order.
            if (classCount != 0)
            {
                GameObject newClassObject = Instantiate(classIndicatorPrefab);
                newClassObject.transform.SetParent(this.transform);
                // Reset to 1 because SetParent keeps world scale by default.
                newClassObject.transform.localScale = new Vector3(1, 1, 1);
                ClassIndicatorScript newClass = newClassObject.GetComponentInChildren<ClassIndicatorScript>();
                newClass.symbol.sprite = Resources.Load<Sprite>("Sprites/Skills/" + _classSymbols[profession.Key]);
                // For example, three Knights display as "x3".
                newClass.amountText.text = ("x" + classCount);
                newClass.tooltip = _tooltip;
            }
        }
    }

    void Update()
    {
        
    }
}
