/*
 * Fills a results-panel text with a reward or hint line chosen from the run state. The hide-UI key
 * toggles it to a summary of total damage dealt, damage received and healing done. Awake caches
 * the text and three localized labels, and Init must then be called to show the first hint. Each
 * toggle back from the stats view picks a new random hint.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class HintPanel : MonoBehaviour
{
    /// <summary>
    /// Localized labels for the stats view, looked up once in Awake so ShowStats does no lookups.
    /// </summary>
    private Dictionary<string, string> _localizedStrings = new Dictionary<string, string>();
    private TMP_Text _hintText;
    private string _localizedHint;
    /// <summary>
    /// Starts false, so the first key press switches to the stats view.
    /// </summary>
    private bool _showStats;

    private void Awake()
    {
        _hintText = GetComponentInChildren<TMP_Text>();

        _localizedStrings.Add("damage dealt", LocalizationManager.Instance.GetLocalizedString("Battle Results", "damage dealt"));
        _localizedStrings.Add("damage received", LocalizationManager.Instance.GetLocalizedString("Battle Results", "damage received"));
        _localizedStrings.Add("healing done", LocalizationManager.Instance.GetLocalizedString("Battle Results", "healing done"));
    }

    public void Init()
    {
        ShowRandomHint();
    }

    private void ShowRandomHint()
    {
        string hintLocKey = "";
        int gemsAcquired = MainManager.Instance.GetGemReward();

        // Zero battle exp cancels the gem reward, the same test LootLayoutCreator uses to show a
        // retreat.
        if (MainManager.Instance.totalBattleStats["exp"] == 0)
        {
            gemsAcquired = 0;
        }

        // Branch order sets the priority: game over, then a gem reward, then level 2, then random
        // hints. For example, 3 gems at level 5 shows the plural gem text with 3 filled in;
        // exactly 1 gem uses the singular text.
        if (MainManager.Instance.isGameOver())
        {
            hintLocKey = "gem hint 0";
            _localizedHint = string.Format(LocalizationManager.Instance.GetLocalizedString("Battle Results", hintLocKey), MainManager.Instance.GetAcquiredGems());
        }
        else if (gemsAcquired > 0)
        {
            if (gemsAcquired == 1)
            {
                hintLocKey = "gem reward singular";
            }
            else
            {
                hintLocKey = "gem reward plural";
            }

            _localizedHint = string.Format(LocalizationManager.Instance.GetLocalizedString("Battle Results", hintLocKey), gemsAcquired);
        }
        else if (MainManager.Instance.level == 2)
        {
            hintLocKey = "beginner hint 0";
            _localizedHint = LocalizationManager.Instance.GetLocalizedString("Battle Results", hintLocKey);
        }
        else if (MainManager.Instance.level <= 10 || Random.Range(0f, 1f) < 0.5f)
        {
           // The integer Random.Range excludes its maximum, so the keys run from "beginner hint 0"
           // to "beginner hint 16".
           int randomHint = Random.Range(0, 17);
           hintLocKey = "beginner hint " + randomHint;
           _localizedHint = LocalizationManager.Instance.GetLocalizedString("Battle Results", hintLocKey);
        }
        else
        {
            // The keys run from "intermediate hint 0" to "intermediate hint 9".
            int randomHint = Random.Range(0, 10);
            hintLocKey = "intermediate hint " + randomHint;
            _localizedHint = LocalizationManager.Instance.GetLocalizedString("Battle Results", hintLocKey);
        }

        _hintText.text = _localizedHint;
    }

    private void ShowStats()
    {
        int damageDone = MainManager.Instance.totalBattleStats["damageDealt"];
        int damageReceived = MainManager.Instance.totalBattleStats["damageReceived"];
        int healingDone = MainManager.Instance.totalBattleStats["healDone"];
        // Each line puts its number at a fixed indent so the values line up in a column after the
        // labels.
        _hintText.text = "<align=left><color=#ffff00ff>" + _localizedStrings["damage dealt"] + ":<indent=150>" + damageDone.ToString() + "</indent></color>\n";
        _hintText.text += "<color=#ff8000ff>" + _localizedStrings["damage received"] + ":<indent=150>" + damageReceived.ToString() + "</indent></color>\n";
        _hintText.text += "<color=#00bc00ff>" + _localizedStrings["healing done"] + ":<indent=150>" + healingDone.ToString() + "</indent></color>\n";
    }

    private void Update()
    {
        if (Input.GetKeyDown(SaveDataManager.Instance.playerSettings.keybindings["HideBattleUIKey"]))
        {
            _showStats = !_showStats;

            if (_showStats)
            {
                ShowStats();
            }
            else
            {
                ShowRandomHint();
            }
        }
    }
}
