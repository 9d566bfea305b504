using System;
using System.Collections.Generic;
using UnityEngine;
using TMPro;

/// <summary>
/// The skill-tree screen: its node buttons invest available points into skills, ButtonsSkills buys
/// points and resets the tree, and leaving the screen saves the tree for the current slot.
/// </summary>
public class SkillTree : MonoBehaviour
{
    /// <summary>
    /// Saved as the keys of SlotData.skillData: new members go at the end.
    /// </summary>
    public enum SkillName
    {
        KnightsDevotion, PriestsKnowledge, WarriorsVigor, MagesWrath, ThiefsGreed, ArchersAim,
        Block, BlessingOfProtection, ScentOfBlood, Elementalist, Focus, Duality,
        StoneSkin, Hope, MagicResistance, Plea,
        BloodThirst, Frostbringer, EternalFlame, Overcharged, Havoc,
        HeavyFire, AdvancedWarfare,
        Paladin, Warpriest, Reaper, Warlock, Cannoneer
    }

    /// <summary>
    /// Points a skill takes at most: the maximum in its description divided by its per-point value.
    /// Where that does not divide evenly or the skill's numbers disagree (StoneSkin, MagicResistance,
    /// Overcharged), the most points that keep every number within its shown maximum.
    /// </summary>
    public static Dictionary<SkillName, int> MaxPoints = new Dictionary<SkillName, int>()
    {
        { SkillName.KnightsDevotion, 5 }, { SkillName.PriestsKnowledge, 5 }, { SkillName.WarriorsVigor, 5 },
        { SkillName.MagesWrath, 5 }, { SkillName.ThiefsGreed, 5 }, { SkillName.ArchersAim, 5 },

        { SkillName.Block, 3 }, { SkillName.BlessingOfProtection, 3 }, { SkillName.ScentOfBlood, 3 },
        { SkillName.Elementalist, 3 }, { SkillName.Focus, 3 }, { SkillName.Duality, 3 },

        { SkillName.StoneSkin, 1 }, { SkillName.Hope, 3 }, { SkillName.MagicResistance, 1 }, { SkillName.Plea, 5 },

        { SkillName.BloodThirst, 3 }, { SkillName.Frostbringer, 5 }, { SkillName.EternalFlame, 3 },
        { SkillName.Overcharged, 3 }, { SkillName.Havoc, 3 },

        { SkillName.HeavyFire, 3 }, { SkillName.AdvancedWarfare, 3 },

        { SkillName.Paladin, 1 }, { SkillName.Warpriest, 1 }, { SkillName.Reaper, 1 },
        { SkillName.Warlock, 1 }, { SkillName.Cannoneer, 1 }
    };

    public static SkillTree Instance;
    public ButtonsSkills buttonsSkills;
    public TMP_Text gemsText;
    public TMP_Text skillPointsText;
    public TMP_Text skillPointCostText;
    public TMP_Text resetCostText;

    /// <summary>
    /// The tree is loaded for the current slot on every visit: the slot's skill button opens it
    /// without loading, and gems won in battle are only added to globalData.
    /// </summary>
    private void Awake()
    {
        if (Instance != null)
        {
            Destroy(gameObject);
            return;
        }
        Instance = this;
        SkillTreeManager.Instance.Init(MainManager.Instance.saveSlotID);
    }

    private void Start()
    {
        buttonsSkills.OnSkillPointBought += ButtonsSkillsChanged;
        buttonsSkills.OnResetClicked += ButtonsSkillsChanged;
        buttonsSkills.OnResetConfirmed += ButtonsSkillsChanged;
        UpdateUI();
    }

    public void SaveSkillTree()
    {
        SaveDataManager.Instance.SaveSkillTree(MainManager.Instance.saveSlotID);
    }

    /// <summary>
    /// One gem for each of the first ten points bought, then one more for every further ten.
    /// </summary>
    public int GetNextSkillPointCost()
    {
        int pointsBought = SkillTreeManager.Instance.availableSkillPoints + SkillTreeManager.Instance.investedSkillPoints;
        return 1 + pointsBought / 10;
    }

    /// <summary>
    /// One gem per invested point.
    /// </summary>
    public int GetResetCost()
    {
        return SkillTreeManager.Instance.investedSkillPoints;
    }

    /// <summary>
    /// Returns every invested point; the caller has already taken the gems and raises
    /// OnResetConfirmed, which redraws the screen.
    /// </summary>
    public void Reset()
    {
        SkillTreeManager.Instance.availableSkillPoints += SkillTreeManager.Instance.investedSkillPoints;
        SkillTreeManager.Instance.investedSkillPoints = 0;
        foreach (SkillName skill in Enum.GetValues(typeof(SkillName)))
        {
            SkillTreeManager.Instance.skillData[skill] = 0;
        }
    }

    /// <summary>
    /// For a node button's OnClick, which passes the skill's name as a string.
    /// </summary>
    public void InvestPoint(string skillName)
    {
        InvestPoint((SkillName)Enum.Parse(typeof(SkillName), skillName));
    }

    /// <summary>
    /// Nothing happens without an available point or when the skill is at its maximum.
    /// </summary>
    public void InvestPoint(SkillName skill)
    {
        if (SkillTreeManager.Instance.availableSkillPoints <= 0 || SkillTreeManager.Instance.skillData[skill] >= MaxPoints[skill])
            return;
        SkillTreeManager.Instance.skillData[skill]++;
        SkillTreeManager.Instance.availableSkillPoints--;
        SkillTreeManager.Instance.investedSkillPoints++;
        UpdateUI();
    }

    // A point bought, the reset popout opened (it shows the reset cost) or the reset confirmed.
    private void ButtonsSkillsChanged(object sender, EventArgs e)
    {
        UpdateUI();
    }

    private void UpdateUI()
    {
        gemsText.text = SkillTreeManager.Instance.gems.ToString();
        skillPointsText.text = SkillTreeManager.Instance.availableSkillPoints.ToString();
        skillPointCostText.text = GetNextSkillPointCost().ToString();
        resetCostText.text = GetResetCost().ToString();
    }
}
