/*
 * Shows a tooltip with a red localized title and a description from the Raid table, filling up to
 * three numbers into the description's placeholders. Start hides the object; GenerateTooltip
 * writes the text and shows it.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class TooltipRaidInfo : MonoBehaviour
{
    private TMP_Text tooltipText;
    private void Awake()
    {
        tooltipText = GetComponentInChildren<TMP_Text>();
    }

    // Start is called before the first frame update
    void Start()
    {
        gameObject.SetActive(false);
    }

    public void GenerateTooltip(string passiveString, List<int> scalingNumbers)
    {

        tooltipText.text = "<align=center><size=125%><color=red>" + LocalizationManager.Instance.GetLocalizedString("Raid", passiveString) + "</color></size>\n\n";
        string localizationKey = (passiveString + " description");

        // A null or empty list uses the description as it is. One to three numbers are passed to
        // string.Format in order; for example, [5, 20] fills {0} with 5 and {1} with 20.
        if (scalingNumbers != null && scalingNumbers.Count > 0)
        {
            tooltipText.text += "<align=left>";
            switch (scalingNumbers.Count)
            {
                case 1:
                    tooltipText.text += string.Format(LocalizationManager.Instance.GetLocalizedString("Raid", localizationKey), scalingNumbers[0]);
                    break;
                case 2:
                    tooltipText.text += string.Format(LocalizationManager.Instance.GetLocalizedString("Raid", localizationKey), scalingNumbers[0], scalingNumbers[1]);
                    break;
                case 3:
                    tooltipText.text += string.Format(LocalizationManager.Instance.GetLocalizedString("Raid", localizationKey), scalingNumbers[0], scalingNumbers[1], scalingNumbers[2]);
                    break;
                // With four or more numbers no description is added, so only the title is shown.
                default:
                    break;
            }
        }
        else
        {
            tooltipText.text += "<align=left>" + LocalizationManager.Instance.GetLocalizedString("Raid", localizationKey);
        }

        gameObject.SetActive(true);
    }
}
