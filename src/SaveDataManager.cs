/*
 * Persists and restores a dwarf-clan game's state with the Save Game Free library, held in one
 * object that survives scene loads. Awake loads the version string, the player settings and the
 * global data shared by all slots. Per-slot run state lives in _gameData and _checksumData:
 * SaveProgress fills them from MainManager, and SyncVersionNumberAndSave writes both files with
 * one fresh random number as their shared checksum. Loading runs the other way: GetGameData or
 * LoadOldSaveGame read files, and RestoreGameStateFromGameData pushes the data back into
 * MainManager. Version strings are compared so that saves from another minor version, or below
 * _minVersion, are replaced by fresh objects.
 */
using System;
using System.Collections.Generic;
using BayatGames.SaveGameFree;
using UnityEngine;
using OPS.AntiCheat;
using OPS.AntiCheat.Field;

public class SaveDataManager : MonoBehaviour
{
    /// <summary>
    /// Current version, stamped into saves by SyncVersionNumberAndSave and SaveSkillTree. Its first
    /// dot-separated part keeps the 'v', and CanLoadOldVersion compares it that way as text.
    /// </summary>
    public static string versionString = "v1.0.6";
    /// <summary>
    /// Lowest accepted version, written without a leading 'v'. CheckVersionLowerThan strips the 'v'
    /// only from the saved string, so this value must stay in plain major.minor.patch form.
    /// </summary>
    private static string _minVersion = "1.0.0";

    /// <summary>
    /// Set by the first Awake. Later copies destroy themselves, so every caller shares this one
    /// instance and its state.
    /// </summary>
    public static SaveDataManager Instance;

    // DataObjects
    public string versionStringSaveData;
    public PlayerSettings playerSettings;
    /// <summary>
    /// Null until Reset, SetChecksumData or LoadOldSaveGame assigns it. DeserterCounter,
    /// SaveHighscores and SyncVersionNumberAndSave all read it.
    /// </summary>
    private ChecksumData _checksumData;
    /// <summary>
    /// Run state of the current slot. SaveProgress refreshes it from MainManager before each write,
    /// and RestoreGameStateFromGameData replaces it on load.
    /// </summary>
    private GameData _gameData;
    /// <summary>
    /// One copy for all slots, stored in the single file globalData.save.
    /// </summary>
    public GlobalData globalData;

    /// <summary>
    /// Static, so every checksum is drawn from the same generator sequence.
    /// </summary>
    private static readonly System.Random _rdm = new System.Random();
    /// <summary>
    /// Set only by CheatDetected in Death mode. After that, SaveProgress and SaveHighscores return
    /// early for the rest of the session. The value is kept in the anti-cheat library's protected
    /// type.
    /// </summary>
    private ProtectedBool _cheatDetected = false;

    private void Awake()
    {
        if (Instance != null)
        {
            // A second manager removes itself and leaves the existing instance's loaded state
            // untouched.
            Destroy(gameObject);
            return;
        }

        Instance = this;
        DontDestroyOnLoad(gameObject);

        // Encode save games
        SaveGame.Encode = true;
        // Saves are written as encoded files rather than through Unity's PlayerPrefs.
        SaveGame.UsePlayerPrefs = false;

        //Get GameData from Save File
        _gameData = new GameData();
        try
        {
            // The presence of version.save marks the current naming with the .save suffix. Without
            // it, the legacy keys 'version' and 'playerSettings' are read instead. Missing keys
            // fall back to the given defaults.
            if (SaveGame.Exists("version.save"))
            {
                versionStringSaveData = SaveGame.Load<string>("version.save", "v0.0.0");
                playerSettings = SaveGame.Load<PlayerSettings>("playerSettings.save", new PlayerSettings());
            }
            else
            {
                versionStringSaveData = SaveGame.Load<string>("version", "v0.0.0");
                playerSettings = SaveGame.Load<PlayerSettings>("playerSettings", new PlayerSettings());
            }
            globalData = SaveGame.Load<GlobalData>("globalData.save", new GlobalData());
        }
        catch (Exception ex)
        {
            // Any load error resets all three objects to defaults. The version check below
            // therefore still has a non-null GlobalData, carrying version 'v0.0.0'.
            Debug.Log("Could not load global data and settings: " + ex.Message);
            playerSettings = new PlayerSettings();
            versionStringSaveData = "v0.0.0";
            globalData = new GlobalData();
        }
        // Global data older than 1.0.0 keeps at most 30 bought skill points and loses all gems;
        // for example, 'v0.9.2' with 45 points becomes 30 points and 0 gems. A fresh GlobalData
        // carries 'v0.0.0' and also enters this branch, where its zeros stay zero. These changes
        // stay in memory until globalData.save is next written.
        if (CheckVersionLowerThan(globalData.version, _minVersion))
        {
            if (globalData.skillPointsBought >= 30)
                globalData.skillPointsBought = 30;
            
            Debug.Log(String.Format("Granted {0} Skill Points from old version.", globalData.skillPointsBought));
            globalData.gems = 0;
        }
    }

    public void SetLastArtifactPicked()
    {
        // Records the current battle level. It reaches disk only with the next save of _gameData.
        _gameData.lastArtifactPicked = MainManager.Instance.level;
    }

    public int GetLastArtifactPicked()
    {
        return _gameData.lastArtifactPicked;
    }

    // Player Settings
    public void SavePlayerSettings()
    {
        // Only this method writes settings to disk; the toggles below change them in memory only.
        SaveGame.Save("playerSettings.save", playerSettings);
    }
    public void AutosellOnOff()
    {
        // Any value other than 'off', including an unexpected one, becomes 'off'. The other On/Off
        // toggles below work the same way on their own field.
        if (playerSettings.autosell == "off")
            playerSettings.autosell = "on";
        else
            playerSettings.autosell = "off";
    }
    public void EventPromptOnOff()
    {
        if (playerSettings.eventPrompt == "off")
            playerSettings.eventPrompt = "on";
        else
            playerSettings.eventPrompt = "off";
    }
    public void VSyncOnOff()
    {
        if (playerSettings.vsync == "off")
            playerSettings.vsync = "on";
        else
            playerSettings.vsync = "off";
    }
    public void HealthbarsOnOff()
    {
        if (playerSettings.healthbars == "off")
            playerSettings.healthbars = "on";
        else
            playerSettings.healthbars = "off";
    }
    public void ShowTutorialOnOff()
    {
        if (playerSettings.showTutorial == "off")
            playerSettings.showTutorial = "on";
        else
            playerSettings.showTutorial = "off";
    }
    public void LeaderboardsOnOff()
    {
        if (playerSettings.leaderboards == "off")
            playerSettings.leaderboards = "on";
        else
            playerSettings.leaderboards = "off";
    }
    public void ScreenShakeOnOff()
    {
        if (playerSettings.screenShake == "off")
            playerSettings.screenShake = "on";
        else
            playerSettings.screenShake = "off";
    }

    public void SwitchShowDmg()
    {
        string currentMode = playerSettings.showDmg;
        string newMode = "";
        // Cycles from off to crit to all and back to off. A value outside these three leaves
        // newMode empty, and the empty string is stored.
        switch (currentMode)
        {
            case "off":
                newMode = "crit";
                break;
            case "crit":
                newMode = "all";
                break;
            case "all":
                newMode = "off";
                break;
        }
        playerSettings.showDmg = newMode;
    }

    public void SwitchMode()
    {
        string currentMode = playerSettings.mode;
        string newMode = "";
        // Swaps Death and Glory. Any other value is stored as an empty string.
        switch (currentMode)
        {
            case "Death":
                newMode = "Glory";
                break;
            case "Glory":
                newMode = "Death";
                break;
        }
        playerSettings.mode = newMode;
    }

    public int DeserterCounter(int change)
    {
        // change may be negative. The new total is written to the current slot's checksumData file
        // at once; for example, a counter of 2 with change 1 is saved and returned as 3.
        _checksumData.deserterCounter += change;
        SaveGame.Save("checksumData" + MainManager.Instance.saveSlotID.ToString() + ".save", _checksumData);
        return _checksumData.deserterCounter;
    }

    public void Reset(int slotID = 0)
    {
        // Slot 0 is refused here, as it is in SaveProgress and LoadSkillTree.
        if (slotID == 0)
        {
            Debug.Log("Cannot reset slot 0!");
            return;
        }
        // Fresh objects are written over this slot's files with a new matching checksum. The
        // version and global files are rewritten as well.
        _checksumData = new ChecksumData();
        _gameData = new GameData();
        SyncVersionNumberAndSave(slotID);
    }

    public void SaveProgress()
    {
        // Once a cheat has been flagged, no further progress is written this session.
        if (_cheatDetected)
            return;

        int saveSlotID = MainManager.Instance.saveSlotID;
        if (saveSlotID == 0)
        {
            Debug.Log("Cannot save data for slot 0!");
            return;
        }

        Debug.Log(String.Format("Saving data in slot {0} for battle {1}", saveSlotID, MainManager.Instance.level));
        List<Dwarf> validPlayerDwarfs = new List<Dwarf>();
        // Fallen dwarves are left out of the save, except in Glory mode, where they are kept.
        foreach (Dwarf dwarf in MainManager.Instance.playerDwarfs)
        {
            if (!dwarf.hasFallen || GetModeForClan() == "Glory")
                validPlayerDwarfs.Add(dwarf);
        }

        // Each item in both lists is checked against its own checksum. A mismatch calls
        // CheatDetected, which acts only in Death mode.
        foreach (Item item in MainManager.Instance.playerItems) 
        {
            if (!item.CompareChecksum())
            {
                Debug.Log("Data manipulation detected for item: " + item.title);
                CheatDetected();
            }
        }
        foreach (Item item in MainManager.Instance.storageItems)
        {
            if (!item.CompareChecksum())
            {
                Debug.Log("Data manipulation detected for item: " + item.title);
                CheatDetected();
            }
        }

        // The lists are assigned, not copied, so _gameData refers to MainManager's own lists until
        // the next load.
        _gameData.playerItems = MainManager.Instance.playerItems;
        _gameData.storageItems = MainManager.Instance.storageItems;
        _gameData.playerDwarfs = validPlayerDwarfs;
        _gameData.level = MainManager.Instance.level;
        _gameData.raidLevel = MainManager.Instance.raidLevel;
        _gameData.gold = MainManager.Instance.gold;
        _gameData.shopTier = MainManager.Instance.shopTier;
        // Stored so that RestoreGameStateFromGameData can resume the same random sequence.
        _gameData.state = UnityEngine.Random.state;
        // A finished run is stored with level 0, which RestoreGameStateFromGameData treats as
        // nothing to restore.
        if (MainManager.Instance.isGameOver())
            _gameData.level = 0;

        SyncVersionNumberAndSave(saveSlotID);
    }

    private void SyncVersionNumberAndSave(int slotID)
    {
        string checksumDataFile = "checksumData" + slotID.ToString() + ".save";
        string gameDataFile = "gameData" + slotID.ToString() + ".save";
        // Both slot files get the same value in the range 0 to 99999999, which pairs a game file
        // with the checksum file written beside it. For example, NextDouble returning 0.4217 gives
        // 42170000.
        int newChecksum = (int) (_rdm.NextDouble() * 100000000);

        // Updating this field here makes PatchNotesRead return true afterwards.
        versionStringSaveData = versionString;
        SaveGame.Save("version.save", versionString);

        _checksumData.checksum = newChecksum;
        _checksumData.version = versionString;
        SaveGame.Save<ChecksumData>(checksumDataFile, _checksumData);

        _gameData.checksum = newChecksum;
        _gameData.version = versionString;
        SaveGame.Save<GameData>(gameDataFile, _gameData);

        // The global file is stamped too, so later minimum-version checks on globalData.version
        // see the current version.
        globalData.version = versionString;
        SaveGame.Save<GlobalData>("globalData.save", globalData);
    }

    public void CheatDetected()
    {
        Debug.Log("Cheating was detected!");
        // In Glory mode, or with any other mode string, this call only logs.
        if (GetModeForClan() == "Death")
        {
            _cheatDetected = true;
            // Level 0 makes the saved run count as empty when the slot is next restored. The game
            // then quits.
            _gameData.level = 0;

            SaveGame.Save("gameData" + MainManager.Instance.saveSlotID.ToString() + ".save", _gameData);
            Application.Quit();
        }
    }

    public void SetModeForClan(string modeString)
    {
        _gameData.clanMode = modeString;
    }

    public string GetModeForClan()
    {
        // A fresh GameData defaults this value to 'Glory'.
        return _gameData.clanMode;
    }

    /// <summary>
    /// Per-slot companion to GameData, stored as checksumData plus the slot number plus .save.
    /// SyncVersionNumberAndSave gives its checksum the same value as the slot's GameData.
    /// </summary>
    public class ChecksumData
    {
        // Steam specific
        public int deserterCounter;
        public string version = "v0.0.0";

        // integrity measure
        public int checksum = 1337;
    }

    /// <summary>
    /// Per-slot run state, stored as gameData plus the slot number plus .save. Its defaults
    /// describe a fresh run at level 1 with 500 gold and shop tier 1.
    /// </summary>
    public class GameData
    {
        public int lastArtifactPicked;

        public string version = "v0.0.0";
        /// <summary>
        /// Captures the generator's state at construction, so each new GameData holds whatever
        /// state the generator had at that moment.
        /// </summary>
        public UnityEngine.Random.State state = UnityEngine.Random.state;

        public string clanMode = "Glory";

        public int gold = 500;
        public int level = 1;
        public int raidLevel = 0;

        public List<Dwarf> playerDwarfs = new List<Dwarf>();

        public List<Item> playerItems = new List<Item>();
        public List<Item> storageItems = new List<Item>();

        public int shopTier = 1;

        // integrity measure
        public int checksum = 1337;
    }

    /// <summary>
    /// Written by SyncVersionNumberAndSave, GrantGems and SaveSkillTree.
    /// </summary>
    public class GlobalData
    {
        // information about skill upgrades and gems is here
        public int skillPointsBought = 0;
        public int gems = 0;

        public string version = "v0.0.0";

        public List<ClanHelpers.Formation> unlockedFormations = new List<ClanHelpers.Formation>();
        public List<string> unlockedHalls = new List<string>();
    }

    /// <summary>
    /// Skill tree of one slot, stored as slotData plus the slot number plus .save by SaveSkillTree.
    /// </summary>
    public class SlotData
    {
        public int investedSkillPoints;
        public int slotID;

        public string version = "v0.0.0";
        public Dictionary<SkillTree.SkillName, int> skillData = new Dictionary<SkillTree.SkillName, int>();
    }

    /// <summary>
    /// Flags are the strings 'on' and 'off', flipped by the On/Off methods above. showDmg takes
    /// 'off', 'crit' or 'all', and mode takes 'Death' or 'Glory'.
    /// </summary>
    public class PlayerSettings
    {
        public string autosell = "off";
        public string showDmg = "all";
        public string healthbars = "off";
        public string screenShake = "on";
        public string mode = "Glory";
        public string language = "none";
        public string cameraMode = "automatic";
        public float cameraZoom = 1.35f;
        public int battleSpeed = 1;
        public float volumeMusic = 0.1f;
        public float volumeSound = 0.1f;
        public string eventPrompt = "on";
        public string vsync = "off";
        public string showTutorial = "on";
        public string leaderboards = "on";

        /// <summary>
        /// Default key for each named action.
        /// </summary>
        public Dictionary<string, KeyCode> keybindings = new Dictionary<string, KeyCode>() {
            { "PauseKey", KeyCode.Escape },
            { "WhiteFlagKey", KeyCode.UpArrow },
            { "SpeedUpKey", KeyCode.RightArrow },
            { "SpeedDownKey", KeyCode.LeftArrow },
            { "ChangeCameraModeKey", KeyCode.Mouse1 },
            { "HideBattleUIKey", KeyCode.H },
            { "RerollKey", KeyCode.R }
        };

        public PlayerSettings() { }
    }

    /// <summary>
    /// Return codes: 0 means nothing was loaded, 1 means an old run was loaded, and 2 means one was
    /// loaded with desertions on record. A save whose first two version parts differ from the current
    /// one returns 0 at once.
    /// </summary>
    private int LoadOldSaveGame()
    {
        // For example, against 'v1.0.6', a saved 'v1.0.3' goes on to load, while 'v1.1.0' returns
        // here.
        if (CanLoadOldVersion(versionStringSaveData))
            return 0;

        // create empty ChecksumData Object to store desertationNumbers in case we want them :)
        // there would have been no cheating detected in the old version anyways.
        _checksumData = new ChecksumData();

        // loadGameDataFromSaveFile
        if(!SaveGame.Exists("gameData"))
        {
            // Without a legacy 'gameData' key, the oldest format is read from separate keys, and
            // only when its stored level is above 1.
            try
            {
                if (SaveGame.Load<int>("level", 0) > 1)
                {
                    // Dwarfs
                    MainManager.Instance.playerDwarfs = SaveGame.Load<List<Dwarf>>("playerDwarfs", new List<Dwarf>());
                    // Dwarves are revived and renumbered in list order, and MainManager's ID
                    // counter is set to the last number; three dwarves get IDs 1 to 3 and a
                    // counter of 3. Checksums are recomputed after these changes.
                    int maxDwarfID = 0;
                    foreach (Dwarf dwarf in MainManager.Instance.playerDwarfs)
                    {
                        dwarf.ReloadItems();
                        dwarf.Revive();
                        dwarf.wasRevived = false;
                        dwarf.hasFallen = false;
                        maxDwarfID++;
                        dwarf.id = maxDwarfID;
                        dwarf.UpdateChecksum();
                    }
                    MainManager.Instance.SetDwarfID(maxDwarfID);

                    // Items
                    List<Item> itemsToLoad = SaveGame.Load<List<Item>>("playerItems", new List<Item>());
                    MainManager.Instance.playerItems.Clear();
                    foreach (Item item in itemsToLoad)
                    {
                        // Items whose profession counts as advanced are dropped when loading this
                        // format.
                        if (!ItemHelpers.Instance.IsAdvancedProfession(item.profession))
                            MainManager.Instance.playerItems.Add(new Item(item));
                    }
                    List<Item> storageItemsToLoad = SaveGame.Load<List<Item>>("storageItems", new List<Item>());
                    MainManager.Instance.storageItems.Clear();
                    foreach (Item item in storageItemsToLoad)
                    {
                        if (!ItemHelpers.Instance.IsAdvancedProfession(item.profession))
                            MainManager.Instance.storageItems.Add(new Item(item));
                    }

                    // Globals
                    MainManager.Instance.level = SaveGame.Load<int>("level", 1);
                    MainManager.Instance.gold = SaveGame.Load<int>("gold", 500);
                    MainManager.Instance.shopTier = SaveGame.Load<int>("shopTier", 1);

                    Debug.Log("Loaded old data with battle: " + MainManager.Instance.level);

                    // Desertions from the old save move into the fresh ChecksumData and are
                    // reported through return value 2.
                    int desertations = SaveGame.Load<int>("deserterCounter", 0);
                    if (desertations > 0)
                    {
                        Debug.Log("Old desertations: " + desertations);
                        _checksumData.deserterCounter = desertations;
                        return 2;
                    }
                    return 1;
                }
            }
            catch (Exception ex)
            {
                Debug.Log("Could not load SaveData: " + ex.Message);
            }
            // Reached when the old level is 1 or less, or when loading failed.
            return 0;
        }
        else
        {
            try
            {
                // Legacy single-file format. The loaded data goes through the same restore as
                // current saves.
                _gameData = SaveGame.Load<GameData>("gameData", new GameData());
                _checksumData = SaveGame.Load<ChecksumData>("checksumData", new ChecksumData());
                Debug.Log("Old desertations: " + _checksumData.deserterCounter);
                return RestoreGameStateFromGameData(_gameData);
            }
            catch (Exception ex)
            {
                Debug.Log("Could not load SaveData: " + ex.Message);
            }               
        }
        return 0;
    }

    public int RestoreGameStateFromGameData(GameData dataToLoad)
    {
        _gameData = dataToLoad;
        // A level of 1 or less, including a game-over save stored as 0, means there is no run to
        // restore. _gameData has still been replaced above.
        if (_gameData.level <= 1)
            return 0;

        // Resumes the random sequence saved with the run.
        UnityEngine.Random.state = _gameData.state;
        MainManager.Instance.playerDwarfs = _gameData.playerDwarfs;
        int maxDwarfID = 0;

        // Same renumbering as the old-save path: IDs 1 to n, a counter of n, and every dwarf
        // starts unfallen.
        foreach (Dwarf dwarf in MainManager.Instance.playerDwarfs)
        {
            dwarf.ReloadItems();
            dwarf.Revive();
            dwarf.wasRevived = false;
            dwarf.hasFallen = false;
            maxDwarfID++;
            dwarf.id = maxDwarfID;
            // Comparing Checksums against tampered Savefiles is not needed here anymore and we can reset all checksums at once when we're done
            dwarf.UpdateChecksum();
        }
        MainManager.Instance.SetDwarfID(maxDwarfID);

        List<Item> itemsToLoad = _gameData.playerItems;
        MainManager.Instance.playerItems.Clear();
        // Each item is rebuilt through Item's copy constructor into MainManager's cleared lists.
        // Unlike the old-save path, no profession filter is applied.
        foreach (Item item in itemsToLoad)
        {
            MainManager.Instance.playerItems.Add(new Item(item));
        }
        List<Item> storageItemsToLoad = _gameData.storageItems;
        MainManager.Instance.storageItems.Clear();
        foreach (Item item in storageItemsToLoad)
        {
            MainManager.Instance.storageItems.Add(new Item(item));
        }

        MainManager.Instance.level = _gameData.level;
        MainManager.Instance.raidLevel = _gameData.raidLevel;
        MainManager.Instance.gold = _gameData.gold;
        MainManager.Instance.shopTier = _gameData.shopTier;

        Debug.Log("Loaded data with battle: " + MainManager.Instance.level);
        Debug.Log("Raid Level: " + MainManager.Instance.raidLevel);
        // This method returns only 0 or 1, so desertions are never reported here as 2.
        return 1;
    }

    public void SetChecksumData(ChecksumData dataToSet)
    {
        // Lets the caller supply checksum data, for example from GetChecksumData, before saving or
        // counting desertions.
        _checksumData = dataToSet;
    }

    public void SaveHighscores(bool live = false)
    {
        if (_cheatDetected)
            return;

        // check settings if we even want to save to the leaderboards
        if (playerSettings.leaderboards == "off")
            return;

        // The score is the last level completed, so dying at level 12 scores 11. A result of 0 or
        // less posts nothing.
        ProtectedInt32 levelOfDeath = MainManager.Instance.level - 1;
        if (levelOfDeath <= 0)
        {
            return;
        }
        ProtectedInt32 desertationCount = _checksumData.deserterCounter;
        // The second argument to UpdateScore is 0 for Death without desertions, 1 for Death with
        // desertions, 2 for Glory without and 3 for Glory with. Any other mode posts nothing.
        if (GetModeForClan() == "Death")
        {
            if (desertationCount == 0)
            {
                SteamManagerDwarves.UpdateScore(levelOfDeath, 0, live);
            }
            else
            {
                SteamManagerDwarves.UpdateScore(levelOfDeath, 1, live);
            }
        }
        else if (GetModeForClan() == "Glory")
        {
            if (desertationCount == 0)
            {
                SteamManagerDwarves.UpdateScore(levelOfDeath, 2, live);
            }
            else
            {
                SteamManagerDwarves.UpdateScore(levelOfDeath, 3, live);
            }
        }
    }

    public void GrantGemsAfterBattle()
    {
        // Gems are added in memory only. They reach disk with the next write of globalData.save.
        int gems = MainManager.Instance.GetGemReward();

        if (gems == 0)
            return;
        else
        {
            Debug.Log("Granted gems: " + gems);
            globalData.gems += gems;
        }
    }

    public void GrantGems(int gemAmount)
    {
        Debug.Log("Granted gems: " + gemAmount);
        // Unlike GrantGemsAfterBattle, this method writes the global file at once.
        globalData.gems += gemAmount;
        SaveGame.Save<GlobalData>("globalData.save", globalData);
    }

    public void SaveSkillTree(int slotID)
    {
        // The slot file holds the tree itself; bought points and gems go to the shared global
        // file.
        string skillTreeFile = "slotData" + slotID.ToString() + ".save";

        SlotData skillTreeData = new SlotData();
        skillTreeData.version = versionString;
        skillTreeData.skillData = SkillTreeManager.Instance.skillData;
        skillTreeData.investedSkillPoints = SkillTreeManager.Instance.investedSkillPoints;
        skillTreeData.slotID = slotID;

        SaveGame.Save<SlotData>(skillTreeFile, skillTreeData);

        // save the info about skill points bought and gems in the global data file
        globalData.gems = SkillTreeManager.Instance.gems;
        globalData.version = versionString;
        // Total points bought is available plus invested; for example, 4 unspent and 11 spent
        // store 15.
        globalData.skillPointsBought = SkillTreeManager.Instance.availableSkillPoints + SkillTreeManager.Instance.investedSkillPoints;

        SaveGame.Save<GlobalData>("globalData.save", globalData);
    }

    public void LoadSkillTree(int slotID)
    {
        if (slotID == 0)
        {
            Debug.Log("Cannot load Skill Tree with ID 0!");
            return;
        }
        // GetSlotData returns a new SlotData with an empty skill dictionary when the file is
        // missing, outdated or unreadable.
        SlotData slotData = GetSlotData(slotID);
        SkillTreeManager.Instance.skillData = slotData.skillData;
    }

    public bool PatchNotesRead()
    {
        bool read = false;
        // True once the stored version equals the current one, which happens after the first save
        // under this version.
        if (versionStringSaveData == versionString)
        {
            read = true;
        }

        return read;
    }

    public GameData GetGameData(int slotID)
    {
        GameData data = null;
        string fileName = "gameData" + slotID.ToString() + ".save";

        // check if file exists. if not we return an empty object
        if (!SaveGame.Exists(fileName))
        {
            // A missing file, a version differing in its first two parts, or a read error each
            // give a fresh GameData at level 1.
            return new GameData();
        }

        try
        {
            data = SaveGame.Load<GameData>(fileName, new GameData());

            if (CanLoadOldVersion(data.version))
            {
                return new GameData();
            }
        }
        catch (Exception ex)
        {
            Debug.Log("Could not load " + fileName + ": " + ex.Message);
            data = new GameData();
        }

        return data;
    }


    private bool CanLoadOldVersion(string savedVersionString, int checkStrings = 2)
    {
        // Compares the first checkStrings dot-separated parts as text, 'v' included, and returns
        // true at the first difference. A saved string with fewer parts than checkStrings throws
        // IndexOutOfRangeException.
        string[] savedVersionStrings = savedVersionString.Split('.');
        string[] currentVersionStrings = versionString.Split('.');
        for(int i = 0; i < checkStrings; i++)
        {
            if (savedVersionStrings[i] != currentVersionStrings[i])
            {
                Debug.Log("Could not load save data because minor version increased.");
                return true;
            }
        }
        return false;
    }

    private bool CheckVersionLowerThan(string savedVersionString, string minVersionString)
    {
        // The saved string is split at 'v', then its parts are compared numerically from major to
        // patch, and the first unequal part decides. For example, 'v0.9.9' against '1.0.0' is
        // lower, while 'v1.0.0' is not, because equal versions fall through to false.
        string[] savedVersionStrings = savedVersionString.Split('v')[1].Split('.');
        string[] minVersionStrings = minVersionString.Split('.');
        for (int i = 0; i < 3; i++)
        {
            int savedCoat = Int32.Parse(savedVersionStrings[i]);
            int minCoat = Int32.Parse(minVersionStrings[i]);
            if (savedCoat > minCoat)
            {
                return false;
            }
            else if (savedCoat < minCoat)
            {
                Debug.Log("Could not load save data because version is too old.");
                Debug.Log("Versions: " + savedVersionString + " vs. " + minVersionString);
                return true;
            }
        }
        return false;
    }

    public SlotData GetSlotData(int slotID)
    {
        SlotData data = null;
        string fileName = "slotData" + slotID.ToString() + ".save";

        try
        {
            data = SaveGame.Load<SlotData>(fileName, new SlotData());
            // A version below _minVersion gives a fresh SlotData. In every case slotID is then
            // overwritten, so the result matches the requested slot.
            if (CheckVersionLowerThan(data.version, _minVersion))
            {
                return new SlotData();
            }
        }
        catch (Exception ex)
        {
            Debug.Log("Could not load " + fileName + ": " + ex.Message);
            data = new SlotData();
        }
        data.slotID = slotID;

        return data;
    }

    public ChecksumData GetChecksumData(int slotID)
    {
        ChecksumData data = null;
        string fileName = "checksumData" + slotID.ToString() + ".save";

        // check if file exists. if not we return an empty object
        if (!SaveGame.Exists(fileName))
        {
            return new ChecksumData();
        }

        try
        {
            data = SaveGame.Load<ChecksumData>(fileName, new ChecksumData());
            // This minimum-version test uses globalData.version, not the version in the loaded
            // file.
            if (CheckVersionLowerThan(globalData.version, _minVersion))
            {
                return new ChecksumData();
            }
        }
        catch (Exception ex)
        {
            Debug.Log("Could not load " + fileName + ": " + ex.Message);
            data = new ChecksumData();
        }

        return data;
    }

    public void SaveLeaderboard(int id, string text)
    {
        // Leaderboard text is cached per id in a .tmp file.
        string leaderboardFile = "leaderboard" + id.ToString() + ".tmp";
        SaveGame.Save<string>(leaderboardFile, text);
    }

    public string LoadLeaderboard(int id)
    {
        string leaderboardFile = "leaderboard" + id.ToString() + ".tmp";
        string returnList = "";
        try
        {
            // A missing or unreadable file gives an empty string.
            returnList = SaveGame.Load<string>(leaderboardFile, "");
        }
        catch
        {
            returnList = "";
            Debug.Log("Could not read file: " + leaderboardFile);
        }

        return returnList;
    }
}
