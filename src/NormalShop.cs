/*
 * Runs the normal shop panel, where gold buys a higher shop tier or refills retreat charges to
 * five. The panel also displays the tier, the per-rarity item chances and the current prices.
 * Purchases only proceed when MainManager.ReduceGold returns true. After a purchase the panel
 * redraws and the shared GoldCounter refreshes. ShowUpgradePreview and CloseUpgradePreview switch
 * the chance table to the next tier and back without changing any state.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.UI;



public class NormalShop : MonoBehaviour
{
    public TMP_Text titleText;
    public TMP_Text percentagesText1;
    public TMP_Text percentagesText2;
    public TMP_Text upgradeCostText;
    public TMP_Text retreatCostText;
    public TMP_Text shopButtonText;

    public GoldCounter goldCounter;
    public GameObject retreatBar;

    float _maxValue;

    void Start()
    {
        UpdateInfo((int)MainManager.Instance.shopTier);
        UpdateRetreatItem();
    }

    public void ShopUpgrade()
    {
        // The price comes from the tier before the increment, so a tier 1 shop costs 800 to reach
        // tier 2.
        if (MainManager.Instance.ReduceGold(GetNextShopTierCost()))
        {
            SoundManager.Instance.PlaySound("buy", false);
            MainManager.Instance.shopTier += 1;
            // ReduceGold saved a Death clan before the tier rose, so it is saved again.
            if (SaveDataManager.Instance.GetModeForClan() == "Death")
                SaveDataManager.Instance.SaveProgress();
            SteamManagerDwarves.UpdateSteamStats("maxShopTier", (int)MainManager.Instance.shopTier);
            UpdateInfo((int)MainManager.Instance.shopTier);
            
            
            goldCounter.UpdateUI();
        }
    }

    public void BuyRetreat()
    {
        int currentCharges = MainManager.Instance.GetRetreatCharges();
        if (currentCharges >= 5)
        {
            Debug.Log("Charges already full!");
            return;
        }

        Debug.Log("Charges: " + currentCharges);
        // One reroll price is charged per missing charge. With 2 charges and a reroll cost of 50,
        // the refill costs (5 - 2) * 50 = 150 gold.
        int totalCost = (5 - currentCharges) * MainManager.Instance.GetCurrentRerollCosts();
        if (MainManager.Instance.ReduceGold(totalCost))
        {
            SoundManager.Instance.PlaySound("buy", false);
            MainManager.Instance.IncreaseRetreatCharges(5);
            UpdateRetreatItem();

            goldCounter.UpdateUI();
            // White replaces the light blue that ShopButton sets on Start whenever charges are
            // below five.
            shopButtonText.color = Color.white;
        }
    }

    void UpdateRetreatItem()
    {
        Vector3 scale = retreatBar.transform.localScale;
        int currentCharges = MainManager.Instance.GetRetreatCharges();
        // The bar grows 0.2 per charge, so 5 charges give full width 1.0 and 3 charges give 0.6.
        float value = 0.2f * currentCharges;
        scale.x = value;
        retreatBar.transform.localScale = scale;
        // This shows the same formula BuyRetreat charges, so a full bar reads 0.
        retreatCostText.text = "<color=yellow>" + (MainManager.Instance.GetCurrentRerollCosts() * (5 - currentCharges)).ToString() + "</color>";
    }

    public void UpdateInfo(int shopTier)
    {
        titleText.text = LocalizationManager.Instance.GetLocalizedString("Battle Preparation", "shop tier") + ":  <color=#40c4ffff>" + shopTier.ToString() + "</color>";

        // The chances are read as cumulative values: each rarity's share is its value minus the
        // next higher rarity's, and normal is 100 minus "good". For example, good 40 and rare 15
        // display good as 25.00%.
        Dictionary<string, float> chanceByRarity = ItemHelpers.Instance.GetRarityChanceForShopTier(shopTier);
        percentagesText1.text = LocalizationManager.Instance.GetLocalizedString("Items", "normal") + ":<indent=120>";
        percentagesText1.text += (100f - chanceByRarity["good"]).ToString("0.00") + "%</indent>\n";
        percentagesText1.text += "<color=" + ItemHelpers.Instance.GetRarityColorHex("good") + ">";
        percentagesText1.text += LocalizationManager.Instance.GetLocalizedString("Items", "good") + ":<indent=120>";
        percentagesText1.text += (chanceByRarity["good"] - chanceByRarity["rare"]).ToString("0.00") + "%</color></indent>\n";
        percentagesText1.text += "<color=" + ItemHelpers.Instance.GetRarityColorHex("rare") + ">";
        percentagesText1.text += LocalizationManager.Instance.GetLocalizedString("Items", "rare") + ":<indent=120>";
        percentagesText1.text += (chanceByRarity["rare"] - chanceByRarity["epic"]).ToString("0.00") + "%</color></indent>\n";


        percentagesText2.text = "<color=" + ItemHelpers.Instance.GetRarityColorHex("epic") + ">";
        percentagesText2.text += LocalizationManager.Instance.GetLocalizedString("Items", "epic") + ":<indent=120>";
        percentagesText2.text += (chanceByRarity["epic"] - chanceByRarity["legendary"]).ToString("0.00") + "%</color></indent>\n";
        percentagesText2.text += "<color=" + ItemHelpers.Instance.GetRarityColorHex("legendary") + ">";
        percentagesText2.text += LocalizationManager.Instance.GetLocalizedString("Items", "legendary") + ":<indent=120>";
        percentagesText2.text += (chanceByRarity["legendary"] - chanceByRarity["mythic"]).ToString("0.00") + "%</color></indent>\n";
        percentagesText2.text += "<color=" + ItemHelpers.Instance.GetRarityColorHex("mythic") + ">";
        percentagesText2.text += LocalizationManager.Instance.GetLocalizedString("Items", "mythic") + ":<indent=120>";
        percentagesText2.text += chanceByRarity["mythic"].ToString("0.00") + "%</color></indent>\n";


        upgradeCostText.text = "<color=yellow>" + GetNextShopTierCost().ToString() + "</color>";
    }

    /// <summary>
    /// The lookup is keyed by the current tier, not the tier being bought. Tiers 1 to 4 use fixed
    /// prices; any other tier uses the formula.
    /// </summary>
    public int GetNextShopTierCost()
    {
        int nextTier = (int)MainManager.Instance.shopTier;

        switch (nextTier)
        {
            case 1:
                return 800;

            case 2:
                return 1200;

            case 3:
                return 2000;

            case 4:
                return 3500;

            default:
                // The int cast comes before the multiplication by 1000, so prices land on whole
                // thousands. For tier 5: 7^1.8 is about 33.2, minus 30, plus 3, gives 6.2, which
                // truncates to 6, so the price is 6000.
                return (int)(Mathf.Pow(nextTier + 2, 1.8f) - 5 * (nextTier + 1) + 3f) * 1000;
        }
    }

    public void ShowUpgradePreview()
    {
        // Only the chance table previews the next tier. The upgrade cost text still shows the
        // current price, because GetNextShopTierCost reads the real tier.
        UpdateInfo(MainManager.Instance.shopTier + 1);
    }

    public void CloseUpgradePreview()
    {
        UpdateInfo((int)MainManager.Instance.shopTier);
    }
}
