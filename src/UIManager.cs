/*
 * Builds the battle results screen. Start runs once and applies the outcome. A game over or a
 * battle with zero exp plays the retreat theme. A won battle plays the victory theme, updates
 * stats, raises the orc or raid level and grants gems. It then fills the result texts, shows a
 * popout for each newly unlocked formation or hall while recording it in the global save data, and
 * saves progress.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System.Linq;

public class UIManager : MonoBehaviour
{
    public GameObject lootLayout;
    public GameObject popoutContainer;
    public GameObject unlockedInfoPrefab;

    public HintPanel hintPanel;

    /// <summary>
    /// Cached in Start from the save manager and read by UpdateUI for the desertion line.
    /// </summary>
    private int desertedBattles;

    /// <summary>
    /// Localized templates are fetched once in Awake, so that UpdateUI only formats them.
    /// </summary>
    private Dictionary<string, string> _localizedStrings = new Dictionary<string, string>();

    private void Awake()
    {
        _localizedStrings.Add("battles won", LocalizationManager.Instance.GetLocalizedString("Battle Results", "battles won"));
        _localizedStrings.Add("desertations", LocalizationManager.Instance.GetLocalizedString("Battle Results", "desertations"));
    }

    private void Start()
    {
        desertedBattles = SaveDataManager.Instance.DeserterCounter(-1);
        if (!MainManager.Instance.isGameOver())
        {
            // A battle that is not game over but gave zero exp counts as a retreat: no stats,
            // levels or gems change.
            if (MainManager.Instance.totalBattleStats["exp"] == 0)
            {
                SoundManager.Instance.PlayRetreatTheme();
            }
            else
            {
                SoundManager.Instance.PlayVictoryTheme();
                SteamManagerDwarves.UpdateSteamStats("battlesWon", 1);
                if (MainManager.Instance.battleType == MainManager.BattleType.Orc)
                {
                    SteamManagerDwarves.UpdateSteamStats("killsOrcs", MainManager.Instance.totalBattleStats["exp"]);
                    SaveDataManager.Instance.SaveHighscores(true);
                    // The level is raised here, before UpdateUI and CheckNewHallUnlocked run,
                    // which is why both read level - 1.
                    MainManager.Instance.IncreaseLevel();
                }
                else
                {
                    MainManager.Instance.IncreaseRaidLevel();
                }
                SaveDataManager.Instance.GrantGemsAfterBattle();
            }
        }
        else
        {
            SoundManager.Instance.PlayRetreatTheme();
            SaveDataManager.Instance.SaveHighscores(false);
        }
        UpdateUI();
        CheckNewHallUnlocked();

        SaveDataManager.Instance.SaveProgress();

        hintPanel.Init();
    }

    private void CheckNewHallUnlocked()
    {
        var unlockedHalls = SaveDataManager.Instance.globalData.unlockedHalls;
        List<string> hallsToUnlock = new List<string>();
        // The formation hall is queued first whenever the current dwarves form any formation at
        // all.
        if (CheckNewFormationUnlocked())
            hallsToUnlock.Add("formation");
        // For example, winning an orc battle at level 20 makes level 21, so 21 - 1 = 20 meets the
        // forge threshold.
        var level = MainManager.Instance.level - 1;
        if (level >= 20)
            hallsToUnlock.Add("forge");
        if (level >= 30)
            hallsToUnlock.Add("storage");
        if (level >= 50)
            hallsToUnlock.Add("raid");

        foreach (var hall in hallsToUnlock)
        {
            // Halls already recorded are skipped, so each hall's popout appears only once.
            if (!unlockedHalls.Contains(hall))
            {
                ShowUnlockedHallInfo(hall);
                SaveDataManager.Instance.globalData.unlockedHalls.Add(hall);
            }
        }
    }

    private bool CheckNewFormationUnlocked() {
        var unlockedFormations = SaveDataManager.Instance.globalData.unlockedFormations;
        var formation = ClanHelpers.GetFormations(MainManager.Instance.playerDwarfs);

        foreach (var frm in formation)
        {
            if (!unlockedFormations.Contains(frm.Key))
            {
                ShowUnlockedFormationInfo(frm.Key);
                SaveDataManager.Instance.globalData.unlockedFormations.Add(frm.Key);
            }
        }
        // Returns true whenever any formation exists, not only a new one. The hall check in the
        // caller prevents a repeated popout.
        return formation.Count > 0;
    }

    private void ShowUnlockedFormationInfo(ClanHelpers.Formation formation)
    {
        GameObject pop = Instantiate(unlockedInfoPrefab);
        pop.transform.SetParent(popoutContainer.transform);
        // SetParent keeps world position and scale by default, which can distort the popout under
        // a scaled canvas; resetting the local scale to 1 avoids that.
        pop.transform.localScale = new Vector3(1, 1, 1);
        pop.GetComponentInChildren<UnlockedInfoScript>().ShowFormationUnlockedText(formation);
    }
    private void ShowUnlockedHallInfo(string hallName)
    {
        GameObject pop = Instantiate(unlockedInfoPrefab);
        pop.transform.SetParent(popoutContainer.transform);
        pop.transform.localScale = new Vector3 (1, 1, 1);
        pop.GetComponentInChildren<UnlockedInfoScript>().ShowHallUnlockedText(hallName);
    }

    public void UpdateUI()
    {
        var texts = GetComponentsInChildren<TMP_Text>();
        foreach (var text in texts)
        {
            // ToString on a Unity object returns its name plus its type, so each text is matched
            // by its GameObject name.
            if (text.ToString().Contains("BattlesWon"))
            {
                int level = MainManager.Instance.level - 1;
                var minutes = Mathf.FloorToInt(MainManager.Instance.lastBattleTime / 60);
                var seconds = Mathf.FloorToInt(MainManager.Instance.lastBattleTime) % 60;
                // Placeholders are minutes, two-digit seconds and the level just completed. For
                // example, a lastBattleTime of 125.7 gives 2 minutes and "05" seconds.
                text.text = string.Format(_localizedStrings["battles won"], minutes, seconds.ToString("00"), level);
            }
            if (text.ToString().Contains("GameOver"))
            {
                if (MainManager.Instance.isGameOver())
                {
                    lootLayout.SetActive(false);
                    text.enabled = true;                    
                }
                else
                    text.enabled = false;
            }
            if (text.ToString().Contains("DesertedBattles"))
            {
                if (desertedBattles > 0)
                {
                    text.color = Color.red;
                    // Any positive desertion count turns the whole text red. Zero is shown in
                    // green through an inline color tag.
                    text.text = string.Format(_localizedStrings["desertations"] + ": {0}", desertedBattles);
                }
                else
                {
                    text.text = string.Format(_localizedStrings["desertations"] + ": <color=green>{0}</color>", desertedBattles);
                }
            }
        }
    }

    void Update()
    {

    }
}
