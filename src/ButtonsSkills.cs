/*
 * Button handlers for the skill tree screen. Leaving saves the tree. Buying spends gems on a skill
 * point. Resetting takes two steps: ResetButton opens a confirmation popout, then ConfirmReset
 * charges the reset cost, clears the tree and closes the popout. Each successful action raises its
 * event for listeners.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System;

public class ButtonsSkills : MonoBehaviour
{
    public GameObject resetPopout;
    public event EventHandler OnResetClicked;
    public event EventHandler OnResetConfirmed;
    public event EventHandler OnSkillPointBought;

    public void BackButton()
    {
        SkillTree.Instance.SaveSkillTree();
        // LoadLastScene signals failure by returning false; in that case the skill tree scene is
        // unloaded by its build index instead.
        if (!SceneControlManager.Instance.LoadLastScene()) SceneManager.UnloadSceneAsync((int)MainManager.Scenes.SKILLTREE);
    }

    public void ButtonHalls()
    {
        SkillTree.Instance.SaveSkillTree();
    }

    public void BuyButton()
    {
        // Nothing happens when gems fall short. The cost is read again for the deduction, so it
        // must not change between the check and the subtraction.
        if (SkillTreeManager.Instance.gems >= SkillTree.Instance.GetNextSkillPointCost())
        {
            SkillTreeManager.Instance.gems -= SkillTree.Instance.GetNextSkillPointCost();
            SkillTreeManager.Instance.availableSkillPoints++;
            OnSkillPointBought?.Invoke(this, EventArgs.Empty);
        }
    }

    public void ResetButton()
    {
        // The popout opens only when at least one point is invested, so there is always something
        // to reset.
        if (SkillTreeManager.Instance.investedSkillPoints > 0)
        {
            OnResetClicked?.Invoke(this, EventArgs.Empty);
            resetPopout.SetActive(true);
        }
            
    }

    public void ConfirmReset()
    {
        if (SkillTreeManager.Instance.gems >= SkillTree.Instance.GetResetCost())
        {
            SkillTreeManager.Instance.gems -= SkillTree.Instance.GetResetCost();
            SkillTree.Instance.Reset();
            OnResetConfirmed?.Invoke(this, EventArgs.Empty);
            resetPopout.SetActive(false);
        }
    }
}
