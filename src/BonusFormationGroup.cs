/*
 * Builds one entry for each formation unlocked in the global save data. Each entry is instantiated
 * from a prefab under this object, and its symbol is loaded from Resources "formations/" using a
 * name from a fixed map. A formation that appears among the keys returned by
 * ClanHelpers.GetFormations for the player's dwarfs is drawn with the active sprite and a white
 * symbol, and isInEffect is set. Each entry receives the shared formation tooltip found in Awake.
 */
using UnityEngine;
using System.Collections.Generic;

public class BonusFormationGroup : MonoBehaviour
{
    public GameObject bonusFormationPrefab;
    public Sprite spriteIdle;
    public Sprite spriteActive;
    private Dictionary<ClanHelpers.Formation, int> _formations;
    private List<ClanHelpers.Formation> _unlockedFormations;
    private Dictionary<ClanHelpers.Formation, string> _formationSymbols;
    private TooltipInfoFormation _tooltip;

    private void Awake()
    {
        // Every formation that can appear in unlockedFormations needs an entry here, or the lookup
        // in Start throws KeyNotFoundException.
        _formationSymbols = new Dictionary<ClanHelpers.Formation, string>();
        _formationSymbols.Add(ClanHelpers.Formation.Bannerlords, "formation_bannerlords");
        _formationSymbols.Add(ClanHelpers.Formation.BurningLegion, "formation_burning_legion");
        _formationSymbols.Add(ClanHelpers.Formation.Crusade, "formation_crusade");
        _formationSymbols.Add(ClanHelpers.Formation.PackOfThieves, "formation_pack_of_thieves");
        _formationSymbols.Add(ClanHelpers.Formation.Ragtag, "formation_ragtag");

        _tooltip = GameObject.Find("TooltipInfoFormation").GetComponent<TooltipInfoFormation>();
    }

    void Start()
    {
        _unlockedFormations = SaveDataManager.Instance.globalData.unlockedFormations;
        _formations = ClanHelpers.GetFormations(MainManager.Instance.playerDwarfs);
        foreach (ClanHelpers.Formation formation in _unlockedFormations)
        {
            GameObject newFormationObject = Instantiate(bonusFormationPrefab);
            newFormationObject.transform.SetParent(this.transform);
            // SetParent keeps world transform by default, which alters local scale under a scaled
            // parent, so scale is reset to 1.
            newFormationObject.transform.localScale = new Vector3(1, 1, 1);
            BonusFormationScript newFormation = newFormationObject.GetComponentInChildren<BonusFormationScript>();
            newFormation.formation = formation;
            newFormation.background.sprite = spriteIdle;
            newFormation.symbol.sprite = Resources.Load<Sprite>("formations/" + _formationSymbols[formation]);
            newFormation.symbol.color = Color.black;
            newFormation.tooltip = _tooltip;

            // Only the presence of the key is checked; the int value is not used here.
            if (_formations.ContainsKey(formation))
            {
                newFormation.background.sprite = spriteActive;
                newFormation.symbol.color = Color.white;
                newFormation.isInEffect = true;
            }
        }
    }

    void Update()
    {
        
    }
}
