/*
 * Runs one card slot of the pre-battle shop. RollEvent decides whether the slot shows an orc
 * battle, an item for sale, a recruit or a free artifact, fills the matching panel, and keeps the
 * offer in eventNumber, buyItem and recruitDwarf. CanClick and ButtonClick read that same state to
 * check and then carry out the deal, and a completed purchase, recruitment or artifact pick ends
 * in RollEvent so the slot is refilled. Offers the player locked are kept per slot in
 * MainManager's lockedItems and lockedRecruits, indexed by buttonNumber, and RollEvent shows them
 * instead of a fresh roll. Awake must run before any roll, since it finds the tooltips and the
 * reroll button and sets the level-based special event.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using TMPro;

public class ButtonCreator : MonoBehaviour
{
    /// <summary>
    /// Slot index; it selects this slot's entries in MainManager.lockedItems and lockedRecruits and
    /// is passed to the reroll button.
    /// </summary>
    public int buttonNumber;
    public GameObject characterPrefab;
    public Transform characterPanel;
    public TMP_Text cardNameText;

    public GoldCounter goldCounter;
    public RerollButton rerollButton;

    public UIBuy uIBuy;
    public UIRecruit uIRecruit;

    public int numberOfSlots = 6;

    /// <summary>
    /// Current offer: 0 orc battle, 1 item shop, 2 recruit, 3 free artifact; every branch in
    /// CanClick, ButtonClick and RollEvent keys on this value.
    /// </summary>
    public int eventNumber;
    public TMP_Text buttonText;
    /// <summary>
    /// The dwarf offered when eventNumber is 2 and the item offered when it is 1 or 3.
    /// </summary>
    private Dwarf recruitDwarf;
    private Item buyItem;

    /// <summary>
    /// Looked up by name in Awake, where GameObject.Find only returns active objects; RollEvent
    /// switches them on while it rebuilds the card and off at the end.
    /// </summary>
    private GameObject _tooltipEnemy;
    private GameObject _tooltipDwarf;
    private GameObject _tooltipItem;


    /// <summary>
    /// One UIEnemy per enemy group on a battle card; enemyObjects holds the instantiated panels so
    /// RollEvent can destroy them before the next roll.
    /// </summary>
    public List<UIEnemy> uIEnemys = new List<UIEnemy>();
    private List<GameObject> enemyObjects = new List<GameObject>();

    /// <summary>
    /// Stays 0 up to level 10; any value above 0 makes CreateOrc swap in elite picks for the groups
    /// with counters 0 and 1.
    /// </summary>
    public int eliteLevel;
    public SpecialEvent specialEvent;
    public SpecialCard specialCard;

    /// <summary>
    /// Counter value, from 0 to the group count minus one, of the group that CreateOrc turns into a
    /// rare orc.
    /// </summary>
    private int rareOrcPos;

    public enum SpecialEvent
    {
        None,
        FirstRound,
        Artifact
    }

    public enum SpecialCard
    {
        None,
        RareOrc,
        Dragonkeeper,
        ShinyDwarf
    }

    /// <summary>
    /// Level 1 gets FirstRound; above level 10 the artifact event may be chosen and the elite level
    /// is read, so levels 2 to 10 keep None and an elite level of 0.
    /// </summary>
    void Awake()
    {
        specialEvent = SpecialEvent.None;
        specialCard = SpecialCard.None;
        rerollButton = GameObject.Find("RerollButton").GetComponent<RerollButton>();

        _tooltipItem = GameObject.Find("Tooltip");
        _tooltipDwarf = GameObject.Find("TooltipDwarf");
        _tooltipEnemy = GameObject.Find("TooltipEnemy");

        if (MainManager.Instance.level == 1)
        {
            specialEvent = SpecialEvent.FirstRound;
        }

        if (MainManager.Instance.level > 10)
        {
            if (MainManager.Instance.IsArtifactEvent())
            {
                specialEvent = SpecialEvent.Artifact;
            }

            eliteLevel = MainManager.Instance.GetEliteLevel();
        }
    }

    void Start()
    {
    }

    /// <summary>
    /// Checks, without spending gold, whether a left click may complete the offer, using the same
    /// conditions as ButtonClick. It also advances the tutorial: step 1 moves to 2 and goes on to
    /// the normal checks, step 12 allows only a recruit card (without the gold and space checks)
    /// and moves to 13, and any other step above 2 blocks every card.
    /// </summary>
    public bool CanClick()
    {
        if (MainManager.Instance.tutorialNumber == 1)
        {
            MainManager.Instance.tutorialNumber += 1;
        }

        if (MainManager.Instance.tutorialNumber == 12)
        {
            if (eventNumber == 2)
            {
                MainManager.Instance.tutorialNumber += 1;
                return true;
            }
            else
            {
                return false;
            }
        }

        if (MainManager.Instance.tutorialNumber > 2)
        {
            return false;
        }

        if (eventNumber == 0)
        {
            return true;
        }

        if (eventNumber == 1 && MainManager.Instance.playerItems.Count < MainManager.Instance.maxInventorySpace && MainManager.Instance.gold >= ItemHelpers.Instance.GetItemTotalCost(buyItem))
        {
            return true; //Do we have space to buy and enough gold?
        }

        if (eventNumber == 2 && MainManager.Instance.playerDwarfs.Count < 10 && MainManager.Instance.gold >= uIRecruit.recruitCost)
        {
            return true; //Do we have space to recruit and enough gold?
        }

        if (eventNumber == 3 && MainManager.Instance.playerItems.Count < MainManager.Instance.maxInventorySpace)
        {
            return true; //Do we have space to get the artifact?
        }
        return false;
    }

    /// <summary>
    /// Carries out the current offer. Only the shop, recruit and artifact branches set dealDone, so
    /// choosing a battle keeps the card, while a completed deal rerolls this slot.
    /// </summary>
    public void ButtonClick()
    {
        bool dealDone = false;

        if (eventNumber == 0) //Orc Army
        {
            MainManager.Instance.enemyOrcs.Clear();
            MainManager.Instance.enemyTrolls.Clear();
            MainManager.Instance.enemyDragons.Clear();

            // i keeps counting across groups, so positions and ids are unique in the whole army:
            // groups of 3 and 2 enemies give ids 0 to 4.
            int i = 0;
            foreach (UIEnemy uIEnemy in uIEnemys)
            {
                for (int j = 0; j < uIEnemy.enemyAmount; j++)
                {
                    Dwarf tmpDwarf = new Dwarf(uIEnemy.dwarf);
                    // copy the dict and roll stats here - they are the same for each enemy in the group, but may be different for next enemy
                    Dictionary<string, int> tmpDwarfStats = new Dictionary<string, int>(tmpDwarf.stats);
                    EnemyDatabase.Instance.RollStats(tmpDwarfStats);
                    tmpDwarf.stats = tmpDwarfStats;

                    tmpDwarf.position = i;
                    tmpDwarf.id = i;
                    MainManager.Instance.enemyOrcs.Add(tmpDwarf);
                    i++;
                }
            }
            MainManager.Instance.battleChosen = true;
            MainManager.Instance.battleType = MainManager.BattleType.Orc;
        }

        if (eventNumber == 1) //Item Shop
        {
            // The && short-circuits, so ReduceGold is called only when the inventory has room.
            if (
                MainManager.Instance.playerItems.Count < MainManager.Instance.maxInventorySpace /*Check if we have space for items*/
                && MainManager.Instance.ReduceGold(ItemHelpers.Instance.GetItemTotalCost(buyItem)) /*Check If we have to pay for Items*/
            )
            {
                MainManager.Instance.playerItems.Add(new Item(buyItem));
                dealDone = true;
            }
        }

        if (eventNumber == 2) //Recruitment
        {
            if (MainManager.Instance.playerDwarfs.Count < 10 && MainManager.Instance.ReduceGold(uIRecruit.recruitCost))
            {
                // The id is drawn only on hiring, and the offered Dwarf object itself joins
                // playerDwarfs; RollEvent then clears this slot's reference to it.
                recruitDwarf.id = MainManager.Instance.GetDwarfID();
                Debug.Log("Added Dwarf with ID: " + recruitDwarf.id);
                MainManager.Instance.playerDwarfs.Add(recruitDwarf);
                dealDone = true;
            }
        }

        if (eventNumber == 3)
        {
            // Artifacts are free, so only inventory space is checked; the pick is recorded and
            // saved at once, and the reroll button is told which slot it came from.
            if (MainManager.Instance.playerItems.Count < MainManager.Instance.maxInventorySpace)
            {
                MainManager.Instance.playerItems.Add(new Item(buyItem));
                SaveDataManager.Instance.SetLastArtifactPicked();
                SaveDataManager.Instance.SaveProgress();
                rerollButton.RerollAfterArtifactEvent(buttonNumber);
                dealDone = true;

            }
        }

        if (dealDone)
        {
            // ReduceGold saved a Death clan before the purchase was added, so it is saved again.
            if (SaveDataManager.Instance.GetModeForClan() == "Death")
                SaveDataManager.Instance.SaveProgress();
            RollEvent();
        }
    }

    /// <summary>
    /// Picks the slot's next offer and rebuilds its panel. With a recruit chance of 0.2, values
    /// below 0.48 give a battle, values below 0.8 the shop, and the rest a recruit. Later checks
    /// override this in order: shiny dwarf, tutorial steps, first round, then either the artifact
    /// event or the slot's locked item and locked recruit.
    /// </summary>
    public void RollEvent()
    {
        specialCard = SpecialCard.None;
        float rand = Random.Range(0f, 1f);
        eventNumber = 1;

        float recruitChance = MainManager.Instance.GetRecruitChance();
        float nonBattleChance = 1f - recruitChance;
        float battleChance = nonBattleChance * 0.6f;

        recruitDwarf = null;
        buyItem = null;

        if (rand < battleChance)
        {
            eventNumber = 0;
        }
        else if (rand < nonBattleChance)
        {
            eventNumber = 1;
        }
        else
        {
            eventNumber = 2;
        }

        // chance for a shiny dwarf, capped at 1 in 200
        float cardRarity = ItemHelpers.Instance.GetRarityChanceForShopTier((int)MainManager.Instance.shopTier)["legendary"];
        // A legendary chance of 0.3 becomes 0.003; any value of 0.5 or more is held at 0.005.
        cardRarity = Mathf.Min(0.005f, cardRarity / 100f);

        if (Random.Range(0, 1f) < cardRarity)
        {
            specialCard = SpecialCard.ShinyDwarf;
            eventNumber = 2;
        }

        if (MainManager.Instance.tutorialNumber == 3)
        {
            eventNumber = 2;
        }

        if (MainManager.Instance.tutorialNumber == 13)
        {
            eventNumber = 1;
        }

        // Tutorial step 14 moves on as soon as a battle card is dealt.
        if (MainManager.Instance.tutorialNumber == 14 && eventNumber == 0) {
            MainManager.Instance.tutorialNumber += 1;
        }

        // The item branch below swaps in the first-round item and clears this event, so only the
        // first roll that makes a new item is affected.
        if (specialEvent == SpecialEvent.FirstRound)
        {
            eventNumber = 1; // Item Shop
        }

        if (specialEvent == SpecialEvent.Artifact)
        {
            eventNumber = 3;
        }
        else
        {
            // Locked entries are read after the random roll, so a locked offer survives every
            // reroll; the recruit is checked second and wins if both are set.
            buyItem = MainManager.Instance.lockedItems[buttonNumber];
            if (buyItem != null)
            {
                eventNumber = 1; // Item Shop
            }

            recruitDwarf = MainManager.Instance.lockedRecruits[buttonNumber];
            if (recruitDwarf != null)
            {
                eventNumber = 2; // Recruit
            }
        }

        foreach (GameObject obj in enemyObjects)
        {
            Destroy(obj);
        }

        enemyObjects.Clear();
        uIEnemys.Clear();

        _tooltipDwarf.SetActive(true);
        _tooltipEnemy.SetActive(true);
        _tooltipItem.SetActive(true);

        if (eventNumber == 0) //Orc Army
        {
            buttonText.text = LocalizationManager.Instance.GetLocalizedString("Battle Preparation", "battle");
            uIBuy.gameObject.SetActive(false);
            uIRecruit.gameObject.SetActive(false);

            // difficulty is the number of enemy groups, one panel each.
            int bossLevel = (int)MainManager.Instance.level;
            int difficulty = EnemyDatabase.Instance.GetNumUniqueEnemies(bossLevel, eliteLevel);
            int bounty = 0;
            int amountCount = 0;

            // Rare orcs (5%) and the Dragonkeeper card (3%, cave biome, elite level 0) appear only
            // above level 15; the Dragonkeeper roll comes second and replaces a rare orc result.
            // Its group count is 3 + floor((level + 10) / 30) - 1, capped at 6: level 50 gives 4,
            // and level 140 gives 7, held at 6.
            if (bossLevel > 15)
            {
                if (Random.Range(0f, 1f) < 0.05f)
                {
                    rareOrcPos = Random.Range(0, difficulty);

                    specialCard = SpecialCard.RareOrc;
                }

                if (bossLevel > 15)
                {
                    if (eliteLevel == 0 && MainManager.Instance.GetBiome() == MainManager.Biome.Cave && Random.Range(0f, 1f) < 0.03f)
                    {
                        specialCard = SpecialCard.Dragonkeeper;
                        difficulty = 3 + (Mathf.FloorToInt((MainManager.Instance.level + 10) / 30) - 1);
                        difficulty = Mathf.Min(6, difficulty);
                    }
                }
            }

            // Ids seen once go to the primary list and ids seen again to the secondary list; both
            // are passed to the enemy database for each later pick in this battle.
            List<int> primaryOrcIds = new List<int>();
            List<int> secondaryOrcIds =  new List<int>();

            // The counter falls as difficulty - i - 1, so with 4 groups CreateOrc gets 3, 2, 1 and
            // 0, and the last panel built has counter 0.
            for (int i = 0; i < difficulty; i++)
            {
                GameObject tmpObject = Instantiate(characterPrefab);
                tmpObject.transform.SetParent(characterPanel);
                tmpObject.transform.localScale = new Vector3(1, 1, 1);
                Vector3 tmpPosition = tmpObject.transform.position;
                tmpPosition.z = characterPanel.transform.position.z;
                tmpObject.transform.position = tmpPosition;
                tmpObject.transform.rotation = Quaternion.Euler(0, 180, 0);
                enemyObjects.Add(tmpObject);
                UIEnemy tmpComponent = tmpObject.GetComponentInChildren<UIEnemy>();
                tmpComponent.renderColor = Color.black;
                Dwarf dwarf = CreateOrc(difficulty - i - 1, primaryOrcIds, secondaryOrcIds);

                if (primaryOrcIds.Contains(dwarf.id))
                {
                    secondaryOrcIds.Add(dwarf.id);
                }
                else
                {
                    primaryOrcIds.Add(dwarf.id);
                }

                // Bounty and head count add up over all groups: 3 orcs with bounty 5 and 2 with
                // bounty 8 show a bounty of 31 for 5 enemies.
                tmpComponent.enemyAmount = EnemyDatabase.Instance.GetMaxSquadNum(bossLevel, eliteLevel, dwarf.id);
                uIEnemys.Add(tmpComponent);
                tmpComponent.UpdateDwarf(dwarf);
                bounty += tmpComponent.dwarf.bounty * tmpComponent.enemyAmount;
                amountCount += tmpComponent.enemyAmount;
            }
            cardNameText.text = string.Format(
                LocalizationManager.Instance.GetLocalizedString("Battle Preparation", "bounty description"),
                bounty,
                amountCount
            );
        }

        if (eventNumber == 1) //Item Shop
        {
            buttonText.text = LocalizationManager.Instance.GetLocalizedString("Battle Preparation", "buy");
            uIBuy.gameObject.SetActive(true);

            float chanceForLevel = ArtifactDatabase.Instance.GetChanceForLevel((int)MainManager.Instance.level);
            // A locked item is shown unchanged; an empty slot rolls an artifact with the level's
            // chance, or otherwise an item for the shop tier.
            if (buyItem == null)
            {
                if (Random.Range(0f, 1f) < chanceForLevel)
                {
                    buyItem = ArtifactDatabase.Instance.GetRandomArtifactForLevel((int)MainManager.Instance.level);
                }
                else {
                    buyItem = ItemHelpers.Instance.GetRandomItemForShopTier((int)MainManager.Instance.shopTier);
                }
                if (specialEvent == SpecialEvent.FirstRound)
                {
                    buyItem = ItemHelpers.Instance.GetUniqueFirstRoundItem();
                    specialEvent = SpecialEvent.None;
                }
            }

            uIBuy.UpdateItem(buyItem);
            uIRecruit.gameObject.SetActive(false);



            // The name opens with a rich-text colour tag for the rarity and is looked up in the
            // Artifacts or Items table by item type.
            cardNameText.text = "<color=" + ItemHelpers.Instance.GetRarityColorHex(buyItem.rarity) + ">";
            if (buyItem.type == "Artifact")
            {
                cardNameText.text += LocalizationManager.Instance.GetLocalizedString("Artifacts", buyItem.title);
            } else {
                cardNameText.text += LocalizationManager.Instance.GetLocalizedString("Items", buyItem.title);
            }
        }

        if (eventNumber == 2) //Recruiting Dialog
        {
            buttonText.text = LocalizationManager.Instance.GetLocalizedString("Battle Preparation", "recruit");
            uIRecruit.gameObject.SetActive(true);

            // A locked recruit is shown unchanged; otherwise a shiny dwarf is made only when the
            // rarity roll chose one.
            if (recruitDwarf == null)
            {
                if (specialCard == SpecialCard.ShinyDwarf)
                {
                    recruitDwarf = CreateShinyDwarf();
                }
                else
                {
                    recruitDwarf = CreateDwarf();
                }
            }

            uIRecruit.UpdateDwarf(recruitDwarf);
            uIBuy.gameObject.SetActive(false);
            cardNameText.text = recruitDwarf.name;
        }

        // The artifact card always rolls a fresh artifact, whatever is locked, and shows its cost
        // as free because ButtonClick charges nothing for it.
        if (eventNumber == 3)
        {
            buttonText.text = LocalizationManager.Instance.GetLocalizedString("Battle Preparation", "choose");
            uIBuy.gameObject.SetActive(true);
            buyItem = ArtifactDatabase.Instance.GetRandomArtifactForLevel((int)MainManager.Instance.level);
            uIBuy.UpdateItem(buyItem);
            uIBuy.ChangeItemCostText(LocalizationManager.Instance.GetLocalizedString("Battle Preparation", "free"));
            uIRecruit.gameObject.SetActive(false);

            cardNameText.text = "<color=" + ItemHelpers.Instance.GetRarityColorHex(buyItem.rarity) + ">";
            cardNameText.text += LocalizationManager.Instance.GetLocalizedString("Artifacts", buyItem.title);
        }

        _tooltipDwarf.SetActive(false);
        _tooltipEnemy.SetActive(false);
        _tooltipItem.SetActive(false);

        rerollButton.UpdateRerollCosts();
        goldCounter.UpdateUI();
    }

    public void CheckHover()
    {
        uIRecruit.CheckHover();
        uIBuy.CheckHover();
    }

    public bool isEvent(SpecialEvent checkEvent)
    {
        return specialEvent == checkEvent;
    }

    /// <summary>
    /// Unity's integer Random.Range excludes its upper bound, so Stamina is 15 to 23, the four
    /// attributes 1 to 9, Speed 5 to 14, Weight 80 to 149 and the id 1 to 25.
    /// </summary>
    private Dwarf CreateDwarf()
    {
        Dictionary<string, int> dwarfStats = new Dictionary<string, int>
        {
            {"Stamina", Random.Range(15, 24)},
            {"Wisdom", Random.Range(1, 10)},
            {"Intelligence", Random.Range(1, 10)},
            {"Strength", Random.Range(1, 10)},
            {"Dexterity", Random.Range(1, 10)},
            {"Speed", Random.Range(5, 15)},
            {"Weight", Random.Range(80, 150)},
        };
        int id = Random.Range(1, 26);
        Dwarf dwarf = new Dwarf(-1, id, MainManager.Instance.GetDwarfName(), dwarfStats)
        {
            bodyId = 1
        };

        dwarf.GiveItem(ItemHelpers.Instance.GetItem("Recruit Helmet", "normal", false));
        dwarf.GiveItem(ItemHelpers.Instance.GetItem("Recruit Spear", "normal", false));
        return dwarf;
    }

    /// <summary>
    /// Higher ranges than an ordinary recruit: Stamina 40 to 49, attributes 10 to 14, Speed 12 to
    /// 16, Weight 120 to 189, id 101 to 109.
    /// </summary>
    private Dwarf CreateShinyDwarf()
    {
        Dictionary<string, int> dwarfStats = new Dictionary<string, int>
        {
            {"Stamina", Random.Range(40, 50)},
            {"Wisdom", Random.Range(10, 15)},
            {"Intelligence", Random.Range(10, 15)},
            {"Strength", Random.Range(10, 15)},
            {"Dexterity", Random.Range(10, 15)},
            {"Speed", Random.Range(12, 17)},
            {"Weight", Random.Range(120, 190)},
        };
        int id = Random.Range(101, 110);
        // The items initializer writes into the dictionary the constructor left in place rather
        // than creating one, so items must already be set when the constructor returns.
        Dwarf dwarf = new Dwarf(-1, id, MainManager.Instance.GetDwarfVeteranName(), dwarfStats)
        {
            bodyId = 2,
            items = { ["Passive"] = ItemPassiveDatabase.Instance.GetRandomPassivItem() }
        };

        dwarf.GiveItem(ItemHelpers.Instance.GetItem("Veteran Helmet", "normal", false));
        dwarf.GiveItem(ItemHelpers.Instance.GetItem("Veteran Hammer", "normal", false));
        return dwarf;
    }

    /// <summary>
    /// Picks the orc for one group. Later checks override earlier ones: the base orc, then the rare
    /// orc at rareOrcPos, then the Dragonkeeper set, then the elite picks for counters 0 and 1.
    /// </summary>
    private Dwarf CreateOrc(int orcCounter, List<int> orcIdsPrimary, List<int> orcIdsSecondary)
    {
        int currentLevel = (int)MainManager.Instance.level;
        Dwarf orc = EnemyDatabase.Instance.GetRandomOrcForLevel(
            currentLevel, orcIdsPrimary, orcIdsSecondary
        );

        if (specialCard == SpecialCard.RareOrc && rareOrcPos == orcCounter)
        {
            orc = EnemyDatabase.Instance.GetRandomRareOrcForLevel(currentLevel);
        }

        if (specialCard == SpecialCard.Dragonkeeper)
        {
            // Above level 50 the Dragonkeeper orcs use 1.25 times the level, floored: level 60
            // uses 75 and level 51 uses 63. Counters 0 to 2 get fixed rare types, and higher
            // counters get random ones.
            int dragonLevel = currentLevel;
            if (currentLevel > 50)
            {
                dragonLevel = Mathf.FloorToInt(currentLevel * 1.25f);
            }

            switch (orcCounter)
            {
                case 0:
                    orc = EnemyDatabase.Instance.GetRareOrcForLevel(dragonLevel, EnemyDatabase.RareOrc.AvatarOfFire);
                    break;
                case 1:
                    orc = EnemyDatabase.Instance.GetRareOrcForLevel(dragonLevel, EnemyDatabase.RareOrc.HealingRain);
                    break;
                case 2:
                    orc = EnemyDatabase.Instance.GetRareOrcForLevel(dragonLevel, EnemyDatabase.RareOrc.Barrier);
                    break;
                default:
                    orc = EnemyDatabase.Instance.GetRandomRareOrcForLevel(dragonLevel);
                    break;
            }

        }

        if (eliteLevel > 0 && orcCounter == 0)
        {
            orc = EnemyDatabase.Instance.GetEliteOrcForLevel(currentLevel);
        }

        // From level 110 the pattern repeats every 20 levels: 110 and 130 give the reaper, 120 and
        // 140 the warlock, and 115 keeps the orc already chosen. Below 110 a normal orc is drawn
        // at 1.25 times the level, so level 80 draws for 100.
        if (eliteLevel > 0 && orcCounter == 1)
        {
            if (currentLevel >= 110)
            {
                if ((currentLevel - 110) % 20 == 0)
                {
                    orc = EnemyDatabase.Instance.GetEliteOrcReaperForLevel(currentLevel);
                }
                else if ((currentLevel - 120) % 20 == 0)
                {
                    orc = EnemyDatabase.Instance.GetEliteOrcWarlockForLevel(currentLevel);
                }
            }
            else
            {
                orc = EnemyDatabase.Instance.GetRandomOrcForLevel(
                    (int)(currentLevel * 1.25f), orcIdsPrimary, orcIdsSecondary
                );
            }
        }
        return orc;
    }

}
