/*
 * Drives one save slot's menu entry. Start loads the slot's game, slot and checksum data, falls
 * back to new game and checksum data on a checksum mismatch, and fills the labels either as a
 * running clan (level above 1) or as a new one. Button handlers then start or continue the clan,
 * open the skill tree, toggle the mode while the clan is still new, or open the retire popout. The
 * popout's confirmation calls Reset, which submits highscores when the restore returns 1, wipes
 * the slot and reruns Start to refresh the labels.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using TMPro;

public class SaveSlot : MonoBehaviour
{
    public int slotID;
    public TMP_Text startButtonText;
    public TMP_Text modeButtonText;
    public TMP_Text skillsButtonText;
    public TMP_Text infoText;
    public RetirePopout retirePopout;
    public TutorialPopout tutorialPopout;
    /// <summary>
    /// Slot state read in Start; ModeButton also changes _gameData.clanMode before NewClan stores
    /// it.
    /// </summary>
    private SaveDataManager.GameData _gameData;
    private SaveDataManager.SlotData _slotData;
    private SaveDataManager.ChecksumData _checksumData;
    private Dictionary<string, string> _localizedStrings = new ();

    /// <summary>
    /// Start reads these strings, so they must be added here first; Awake does not run again when
    /// Reset calls Start, which keeps Add from meeting duplicate keys.
    /// </summary>
    private void Awake()
    {
        // Localized Strings
        _localizedStrings.Add("Glory", LocalizationManager.Instance.GetLocalizedString("Main Menu", "glory mode"));
        _localizedStrings.Add("Death", LocalizationManager.Instance.GetLocalizedString("Main Menu", "death mode"));
        _localizedStrings.Add("mode", LocalizationManager.Instance.GetLocalizedString("Main Menu", "MainMenu/Canvas/PopoutContainer/OptionsPopout/ModeButton/DescriptionText (TMP)"));
        _localizedStrings.Add("battle", LocalizationManager.Instance.GetLocalizedString("Main Menu", "battle") + " ");
        _localizedStrings.Add("skills", LocalizationManager.Instance.GetLocalizedString("Main Menu", "skills"));
        _localizedStrings.Add("new clan", LocalizationManager.Instance.GetLocalizedString("Main Menu", "new clan"));
        _localizedStrings.Add("deserted battles", LocalizationManager.Instance.GetLocalizedString("Main Menu", "deserted battles"));
        _localizedStrings.Add("dwarves", LocalizationManager.Instance.GetLocalizedString("Main Menu", "dwarves"));
    }

    void Start()
    {
        _gameData = SaveDataManager.Instance.GetGameData(slotID);
        _slotData = SaveDataManager.Instance.GetSlotData(slotID);
        _checksumData = SaveDataManager.Instance.GetChecksumData(slotID);

        //verify checksum
        if (_gameData.checksum != _checksumData.checksum)
        {
            // On mismatch the game and checksum data are replaced with new default objects; the
            // slot data and its skill points are kept.
            Debug.Log("Savedata checksum does not match!");
            _gameData = new SaveDataManager.GameData();
            _checksumData = new SaveDataManager.ChecksumData();
        }

        int investedSkillPoints = _slotData.investedSkillPoints;
        int skillPointsBought = SaveDataManager.Instance.globalData.skillPointsBought;

        // Load Data
        if (_gameData.level > 1)
        {
            // A level above 1 marks a clan in progress; clanMode must be "Glory" or "Death", the
            // only mode keys in _localizedStrings.
            startButtonText.text = "<color=yellow>" + _localizedStrings["battle"] + _gameData.level.ToString() + "</color>";
            modeButtonText.text = "<color=orange>" + _localizedStrings[_gameData.clanMode] + "</color>";

            // Deserted battles turn red once the counter is above zero; the dwarf count is shown
            // out of 10.
            if(_checksumData.deserterCounter > 0)
            {
                infoText.text = $"<color=red>{_localizedStrings["deserted battles"]}{_checksumData.deserterCounter}</color>" +
                    $"\n{_localizedStrings["dwarves"]}{_gameData.playerDwarfs.Count}/10";
            }
            else
            {
                infoText.text = $"{_localizedStrings["deserted battles"]}{_checksumData.deserterCounter}" +
                    $"\n{_localizedStrings["dwarves"]}{_gameData.playerDwarfs.Count}/10";
            }

            skillsButtonText.text = "<color=orange>" + _localizedStrings["skills"] + $" ({investedSkillPoints}/{skillPointsBought})</color>";
        }
        else
        {
            // A new clan takes its mode from the player settings, replacing any mode stored in the
            // slot.
            _gameData.clanMode = SaveDataManager.Instance.playerSettings.mode;

            startButtonText.text = "<color=green>" + _localizedStrings["new clan"] + "</color>";
            modeButtonText.text = "<color=#40c4ffff>" + _localizedStrings[_gameData.clanMode] + "</color>";
            infoText.text = $"{_localizedStrings["deserted battles"]}0\n{_localizedStrings["dwarves"]}0/10";
            skillsButtonText.text = "<color=#40c4ffff>" + _localizedStrings["skills"] + $" ({investedSkillPoints}/{skillPointsBought})</color>";
        }
    }

    // Button Funtions
    public void StartGameButton()
    {
        // Ignored while the tutorial popout is open, so a second press cannot start the slot
        // again.
        if (tutorialPopout.gameObject.activeSelf)
            return;
        MainManager.Instance.saveSlotID = slotID;
        MainManager.Instance.UseRetreatCharges();
        MainManager.Instance.IncreaseRetreatCharges(1);
            
        SaveDataManager.Instance.SetChecksumData(_checksumData);
        SkillTreeManager.Instance.Init(slotID);
        // A new clan either opens the tutorial popout, which loads the map itself, or loads the
        // map directly; other clans continue.
        if (_gameData.level <= 1)
        {
            NewClan();
            if (SaveDataManager.Instance.playerSettings.showTutorial == "on")
            {
                tutorialPopout.Show(slotID);
            }
            else
            {
                SceneManager.LoadScene((int)MainManager.Scenes.MAP);
            }
        }
        else
        {
            Continue();
        }
    }
    
    public void SkillButton()
    {
        MainManager.Instance.saveSlotID = slotID;
        if (_gameData.level <= 1)
            SkillTreeManager.Instance.canReset = true;
        SceneControlManager.Instance.UnloadAndLoadScene((int)MainManager.Scenes.SAVE_SLOT, (int)MainManager.Scenes.SKILLTREE);
    }

    public void ModeButton()
    {
        // The mode can only be toggled before the clan starts; values other than Death or Glory
        // are left as they are.
        if (_gameData.level > 1)
            return;

        switch (_gameData.clanMode)
        {
            case ("Death"):
                _gameData.clanMode = "Glory";
                break;
            case ("Glory"):
                _gameData.clanMode = "Death";
                break;
            default:
                break;
        }
        modeButtonText.text = "<color=#40c4ffff>" + _localizedStrings[_gameData.clanMode] + "</color>";
    }

    public void ResetClanButton()
    {
        retirePopout.Show(this);
    }

    // Called directly by the retirement popout.
    public void Reset()
    {
        // Sets the same slot context as StartGameButton before restoring state, then wipes the
        // slot and reruns Start so the labels reflect the reset data.
        MainManager.Instance.saveSlotID = slotID;

        SaveDataManager.Instance.SetChecksumData(_checksumData);
        SkillTreeManager.Instance.Init(slotID);

        // A slot at level 1 or less restores nothing, and its score (level - 1) is 0: nothing to submit.
        if (SaveDataManager.Instance.RestoreGameStateFromGameData(_gameData) == 1)
            SaveDataManager.Instance.SaveHighscores(false);
        SaveDataManager.Instance.Reset(MainManager.Instance.saveSlotID);

        Start();
    }
    
    public void Continue()
    {
        // Restores the saved state before loading the map scene.
        SaveDataManager.Instance.RestoreGameStateFromGameData(_gameData);
        SoundManager.Instance.PlaySound("drum", false);
        SceneManager.LoadScene((int)MainManager.Scenes.MAP);
    }
    
    public void NewClan()
    {
        SoundManager.Instance.PlaySound("drum", false);
        MainManager.Instance.Reset();
        SaveDataManager.Instance.Reset(slotID);
        // The mode chosen on this slot is applied after both resets.
        SaveDataManager.Instance.SetModeForClan(_gameData.clanMode);
    }
}
