/*
 * Fills an unlock popout's text with a localized notice: a header line, then the unlocked name
 * enlarged and in yellow, and for halls a description below. All strings come from the "Battle
 * Preparation" table. Formations are looked up by their enum name; halls by their name and by
 * their name followed by " description".
 */
using UnityEngine;
using TMPro;

public class UnlockedInfoScript : MonoBehaviour
{
    public TMP_Text infoText;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    public void ShowFormationUnlockedText(ClanHelpers.Formation formation)
    {
        infoText.text = LocalizationManager.Instance.GetLocalizedString("Battle Preparation", "formation unlocked info");
        infoText.text += "\n<size=125%><color=yellow>";
        infoText.text += LocalizationManager.Instance.GetLocalizedString("Battle Preparation", formation.ToString());
    }
    public void ShowHallUnlockedText(string hallName)
    {
        infoText.text = LocalizationManager.Instance.GetLocalizedString("Battle Preparation", "hall unlocked info");
        // The size and color tags wrap only the hall name and are closed before the description
        // that follows.
        infoText.text += "\n<size=125%><color=yellow>";
        infoText.text += LocalizationManager.Instance.GetLocalizedString("Battle Preparation", hallName) + "</color></size>\n\n";
        infoText.text += LocalizationManager.Instance.GetLocalizedString("Battle Preparation", hallName + " description");
    }
}
