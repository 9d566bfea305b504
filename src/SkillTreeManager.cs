using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Persistent holder of the skill tree for the current slot: gems and bought points are global
/// (globalData), the points invested in each skill belong to the slot (slotData&lt;slot&gt;.save).
/// Skill values are the per-point numbers of SkillDescriptions times the invested points.
/// </summary>
public class SkillTreeManager : MonoBehaviour
{
    public static SkillTreeManager Instance;

    public int gems;
    public int availableSkillPoints;
    public int investedSkillPoints;
    // Set by the save slot that opens the tree on a fresh clan; ResetButtonSkills clears it.
    public bool canReset;
    // Holds every SkillName as a key; callers index it directly.
    public Dictionary<SkillTree.SkillName, int> skillData = GetEmptySkillData();

    private void Awake()
    {
        if (Instance != null)
        {
            Destroy(gameObject);
            return;
        }
        Instance = this;
        DontDestroyOnLoad(gameObject);
    }

    /// <summary>
    /// Loads the slot's invested points and the global gems and bought points. A missing or old
    /// slot file gives an empty dictionary, so every missing skill is added with 0 points.
    /// </summary>
    public void Init(int slotID)
    {
        SaveDataManager.Instance.LoadSkillTree(slotID);
        investedSkillPoints = 0;
        foreach (SkillTree.SkillName skill in Enum.GetValues(typeof(SkillTree.SkillName)))
        {
            if (!skillData.ContainsKey(skill))
                skillData.Add(skill, 0);
            investedSkillPoints += skillData[skill];
        }
        gems = SaveDataManager.Instance.globalData.gems;
        // Bought points are saved as available plus invested.
        availableSkillPoints = SaveDataManager.Instance.globalData.skillPointsBought - investedSkillPoints;
    }

    /// <summary>
    /// The skill's per-point numbers times its invested points, in placeholder order; e.g. Hope
    /// with 2 points gives { 10 }. Unlock skills give an empty array.
    /// </summary>
    public float[] GetSkillNumbers(SkillTree.SkillName skill)
    {
        List<int> perPoint = SkillDescriptions.SkillScalingNumbers[skill];
        float[] numbers = new float[perPoint.Count];
        for (int i = 0; i < perPoint.Count; i++)
        {
            numbers[i] = perPoint[i] * skillData[skill];
        }
        return numbers;
    }

    /// <summary>
    /// Thief's Greed adds 100 starting gold per point.
    /// </summary>
    public int GetExtraGold()
    {
        return (int)GetSkillNumbers(SkillTree.SkillName.ThiefsGreed)[1];
    }

    /// <summary>
    /// Main stat bonus to every dwarf, with all seven stat keys; Speed and Weight get none.
    /// </summary>
    public Dictionary<string, int> GetMainStatIncrease()
    {
        return new Dictionary<string, int>()
        {
            { "Stamina", (int)GetSkillNumbers(SkillTree.SkillName.KnightsDevotion)[0] },
            { "Wisdom", (int)GetSkillNumbers(SkillTree.SkillName.PriestsKnowledge)[0] },
            { "Intelligence", (int)GetSkillNumbers(SkillTree.SkillName.MagesWrath)[0] },
            { "Strength", (int)GetSkillNumbers(SkillTree.SkillName.WarriorsVigor)[0] },
            { "Dexterity", (int)GetSkillNumbers(SkillTree.SkillName.ArchersAim)[0] },
            { "Speed", 0 },
            { "Weight", 0 }
        };
    }

    private static Dictionary<SkillTree.SkillName, int> GetEmptySkillData()
    {
        Dictionary<SkillTree.SkillName, int> data = new Dictionary<SkillTree.SkillName, int>();
        foreach (SkillTree.SkillName skill in Enum.GetValues(typeof(SkillTree.SkillName)))
        {
            data.Add(skill, 0);
        }
        return data;
    }
}
