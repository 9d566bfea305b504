/*
 * Shows one raid boss card. Awake builds the boss for the raid MainManager reports, Start fills
 * the reward and title texts from that boss, and hovering hands it to a shared enemy tooltip. The
 * battle methods load the boss into MainManager's enemy lists and add the battle scene on top.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using TMPro;

public class BossInfo : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    public TMP_Text rewardText;
    public TMP_Text titleText;

    public int bossRaidID;

    /// <summary>
    /// Found by object name in Awake, so an object named TooltipEnemy carrying this component must
    /// exist when the card wakes.
    /// </summary>
    private TooltipEnemy _tooltip;

    private Dwarf _boss;

    private void Awake()
    {
        _tooltip = GameObject.Find("TooltipEnemy").GetComponent<TooltipEnemy>();
        // Raid values 1 to 6 each pick one boss. For any other value _boss stays null, yet Start,
        // the tooltip and both battle methods read it.
        if (MainManager.Instance.GetAvailableRaid() == 1)
        {
            _boss = EnemyDatabase.Instance.GetCaveTroll(50);
        } else if (MainManager.Instance.GetAvailableRaid() == 2)
        {
            _boss = EnemyDatabase.Instance.GetFlameWyvern(100);
        } else if (MainManager.Instance.GetAvailableRaid() == 3)
        {
            _boss = EnemyDatabase.Instance.GetMountainTroll(150);
        } else if (MainManager.Instance.GetAvailableRaid() == 4)
        {
            _boss = EnemyDatabase.Instance.GetIceWyvern(200);
        } else if (MainManager.Instance.GetAvailableRaid() == 5)
        {
            _boss = EnemyDatabase.Instance.GetForestTroll(250);
        } else if (MainManager.Instance.GetAvailableRaid() == 6)
        {
            _boss = EnemyDatabase.Instance.GetStormWyvern(350);
        }
    }

    void Start()
    {
        int gold = 1000, exp = 100, gems = 10;

        // A boss of neither Troll nor Dragon race keeps the defaults of 1000 gold, 100 exp and 10
        // gems.
        if (_boss.race == Dwarf.Race.Troll)
        {
            gold = EnemyDatabase.TrollInfo.gold;
            exp = EnemyDatabase.TrollInfo.exp;
            gems = EnemyDatabase.TrollInfo.gems;
        } else if (_boss.race == Dwarf.Race.Dragon)
        {
            gold = EnemyDatabase.DragonInfo.gold;
            exp = EnemyDatabase.DragonInfo.exp;
            gems = EnemyDatabase.DragonInfo.gems;
        }


        // The localized template takes gold, exp and gems as placeholders 0, 1 and 2.
        rewardText.text = string.Format(LocalizationManager.Instance.GetLocalizedString("Raid", "reward info"), gold, exp, gems);

        titleText.text = LocalizationManager.Instance.GetLocalizedString("Orcs", _boss.name);
    }

    public void BattleTroll()
    {
        int curRaid = (int)(MainManager.Instance.raidLevel);
        // All three enemy lists are cleared so the battle scene sees only this boss.
        MainManager.Instance.enemyOrcs.Clear();
        MainManager.Instance.enemyTrolls.Clear();
        MainManager.Instance.enemyDragons.Clear();
        MainManager.Instance.enemyTrolls.Add(_boss);
        // In raid 5 the same Dwarf object is added again, so the list holds two references to one
        // boss.
        if (MainManager.Instance.GetAvailableRaid() == 5)
        {
            MainManager.Instance.enemyTrolls.Add(_boss);
        }
        MainManager.Instance.battleChosen = true;
        MainManager.Instance.battleType = MainManager.BattleType.RaidTroll;
        SoundManager.Instance.PlaySound("drum", false);
        // The additive load keeps the current scene loaded beneath the battle scene.
        SceneManager.LoadSceneAsync(2, LoadSceneMode.Additive);
    }

    public void BattleDragon()
    {
        int curRaid = (int)(MainManager.Instance.raidLevel);
        MainManager.Instance.enemyOrcs.Clear();
        MainManager.Instance.enemyTrolls.Clear();
        MainManager.Instance.enemyDragons.Clear();
        MainManager.Instance.enemyDragons.Add(_boss);
        MainManager.Instance.battleChosen = true;
        MainManager.Instance.battleType = MainManager.BattleType.RaidDragon;
        SoundManager.Instance.PlaySound("drum", false);
        SceneManager.LoadSceneAsync(2, LoadSceneMode.Additive);
    }

    private void Update()
    {
        
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        _tooltip.GenerateTooltip(_boss);
    }
    public void OnPointerExit(PointerEventData eventData)
    {
        _tooltip.gameObject.SetActive(false);
    }
}
