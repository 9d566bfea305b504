/*
 * Rebinds one named action. ChangeKey puts the label into a "press key" state and sets the shared
 * userIsTyping flag. Update then waits for a key press, stores the key under keyToSet in the
 * player's keybindings, and clears the flag.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class KeybindSettings : MonoBehaviour
{
    public TMP_Text buttonLabel;
    public string keyToSet;

    private string _pressKeyString;

    // Start is called before the first execution of Update after the MonoBehaviour is created
    void Start()
    {
        _pressKeyString = "<color=green>" + LocalizationManager.Instance.GetLocalizedString("Main Menu", "press key");
        buttonLabel.text = SaveDataManager.Instance.playerSettings.keybindings[keyToSet].ToString();
    }

    // Update is called once per frame
    void Update()
    {
        // The label text doubles as the waiting-for-a-key state, so the scan runs only while the
        // prompt is shown.
        if(buttonLabel.text == _pressKeyString){
            foreach (KeyCode keycode in System.Enum.GetValues(typeof(KeyCode))) {
                if(Input.GetKey(keycode)){
                    // A held left mouse button ends this frame's scan without binding anything.
                    if(keycode == KeyCode.Mouse0){
                        return;
                    }
                    foreach (KeyValuePair<string, KeyCode> pair in SaveDataManager.Instance.playerSettings.keybindings)
                    {
                        // A key already bound to a different action is rejected, and the wait
                        // continues next frame.
                        if(pair.Value == keycode && pair.Key != keyToSet){
                            return;
                        }
                    }
                    buttonLabel.text = keycode.ToString();
                    SaveDataManager.Instance.playerSettings.keybindings[keyToSet] = keycode;
                    MainManager.Instance.userIsTyping = false;
                    return;
                }
            }
        }
    }

    public void ChangeKey()
    {
        // Because the flag lives in MainManager, only one rebind can be pending at a time.
        if(MainManager.Instance.userIsTyping){
            return;
        }
        MainManager.Instance.userIsTyping = true;
        buttonLabel.text = _pressKeyString;
    }


}
