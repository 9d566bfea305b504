/*
 * Runs the forge screen, with three ingredient slots and one anvil slot that hold items. When all
 * three ingredients are filled, the hammer button turns green and the hammer cost becomes the
 * anvil item's total cost. Pressing the hammer charges that gold, takes the ingredients and
 * upgrades the anvil item. Artifacts play the hammer animation at once, while other items open the
 * upgrade panel, whose choices call AddStatModifier and then play the same animation. The gold
 * label is rebuilt whenever the shared gold value no longer matches the cached one.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using OPS.AntiCheat.Field;

public class ForgeManager : MonoBehaviour
{
    /// <summary>
    /// Static handle that cards and buttons use to reach the forge; the first instance keeps it and
    /// later copies destroy their GameObject.
    /// </summary>
    public static ForgeManager Instance;
    public UIItemForge anvilItem;
    public UIItemForge ingredientItem1;
    public UIItemForge ingredientItem2;
    public UIItemForge ingredientItem3;
    public TMP_Text hammerButtonText;
    public TMP_Text goldText;
    public TMP_Text hammerCostText;
    public GameObject upgradePanel;
    public GameObject animationPanel;
    public GameObject forgePanel;
    /// <summary>
    /// Set by ItemsChanged once all three ingredients are present, and also charged for each reroll
    /// by the reforge button.
    /// </summary>
    [HideInInspector]
    public int hammerCost;
    /// <summary>
    /// Cached copy of the last gold value written to the label, so Update rebuilds the text only
    /// when gold changes.
    /// </summary>
    private int _currentGoldDisplayed;

    private void Awake()
    {
        if (Instance != null)
        {
            Destroy(gameObject);
            return;
        }

        Instance = this;

        _currentGoldDisplayed = (int)MainManager.Instance.gold;
    }

    private void Start()
    {
        UpdateGoldText();
    }

    private void Update()
    {
        // Only gold changes are detected here; code that changes hammerCost calls UpdateGoldText
        // itself.
        if (_currentGoldDisplayed != MainManager.Instance.gold)
        {
            UpdateGoldText();
        }
    }

    public void UpdateGoldText()
    {
        _currentGoldDisplayed = (int)MainManager.Instance.gold;
        goldText.text = LocalizationManager.Instance.GetLocalizedString("Battle Preparation", "gold") + ": <color=yellow>" + _currentGoldDisplayed.ToString() + "</color>";
        // The hammer cost line is rebuilt together with the gold line, so a new cost appears only
        // after UpdateGoldText runs.
        hammerCostText.text = LocalizationManager.Instance.GetLocalizedString("Battle Preparation", "hammer cost")  + ": <color=yellow>" + hammerCost.ToString() + "</color>";
    }

    public void ItemsChanged()
    {
        if (AreIngredientsFull())
        {
            hammerButtonText.color = Color.green;
        }
        else
        {
            hammerButtonText.color = Color.grey;
        }

        // The cost is recalculated only when the slots are full; emptying a slot leaves the last
        // cost in place.
        if (AreIngredientsFull())
        {
            hammerCost = ItemHelpers.Instance.GetItemTotalCost(anvilItem.item);
            UpdateGoldText();
        }
    }

    public bool AreIngredientsFull()
    {
        if (ingredientItem1.item != null &&
            ingredientItem2.item != null &&
            ingredientItem3.item != null)
        {
            return true;
        }
        return false;
    }

    public bool AreIngredientsEmpty()
    {
        if (ingredientItem1.item == null &&
            ingredientItem2.item == null &&
            ingredientItem3.item == null)
        {
            return true;
        }
        return false;
    }

    public void HammerButton()
    {
        // Without all three ingredients the press does nothing and costs nothing.
        if (!AreIngredientsFull())
        {
            return;
        }

        // Nothing is consumed or upgraded unless ReduceGold reports that the gold was taken.
        if (MainManager.Instance.ReduceGold(hammerCost))
        {
            ingredientItem1.RemoveItem();
            ingredientItem2.RemoveItem();
            ingredientItem3.RemoveItem();

            // Items other than artifacts go to the upgrade panel to choose a stat; artifacts skip
            // the choice and go straight to the animation.
            if (anvilItem.item.type != "Artifact")
            {
                forgePanel.SetActive(false);
                upgradePanel.SetActive(true);
            }
            else
            {
                StartCoroutine(HammerAndAnvilAnimationRoutine());
            }
            
            anvilItem.UpgradeItem();
            // ReduceGold saved a Death clan before the ingredients were used and the item upgraded,
            // so it is saved again.
            if (SaveDataManager.Instance.GetModeForClan() == "Death")
                SaveDataManager.Instance.SaveProgress();
            UpdateGoldText();
        }
    }

    /// <summary>
    /// Adds to an existing modifier or creates the key, so an existing value of 3 plus 2 becomes 5,
    /// while a new key starts at 2.
    /// </summary>
    public void AddStatModifier(string identifier, int value)
    {
        if (anvilItem.item.statModifiers.ContainsKey(identifier))
        {
            anvilItem.item.statModifiers[identifier] += value;
        }
        else
        {
            anvilItem.item.statModifiers.Add(identifier, value);
        }

        // Picking a modifier always ends with the animation, which closes the upgrade panel.
        StartCoroutine(HammerAndAnvilAnimationRoutine());
    }

    /// <summary>
    /// Hides both panels, plays the forge sound, shows the animation for 1.7 seconds and then
    /// reopens only the forge panel.
    /// </summary>
    private IEnumerator HammerAndAnvilAnimationRoutine()
    {
        forgePanel.SetActive(false);
        upgradePanel.SetActive(false);

        SoundManager.Instance.PlaySound("forge", false);

        animationPanel.SetActive(true);

        yield return new WaitForSeconds(1.7f);

        animationPanel.SetActive(false);

        forgePanel.SetActive(true);
    }
}
