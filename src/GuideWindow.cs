/*
 * Pages through the info entries listed in MainMenuTextDatabase, wrapping at both ends. Each page
 * shows its localized title with a page counter, followed by its localized body text.
 */
using System;
using TMPro;
using UnityEngine;

public class GuideWindow : MonoBehaviour
{
    public TMP_Text infoText;
    public TMP_Text infoTitle;

    private int infoSite;
    private int infoSiteMax;

    // Start is called before the first frame update
    void Start()
    {
        infoSite = 0;
        infoSiteMax = MainMenuTextDatabase.InfoTitle.Count;
        UpdateInfo();
    }

    public void InfoPrev()
    {
        infoSite--;
        if (infoSite < 0)
        {
            // Wraps from the first page to the last, so with 3 pages, going back from index 0
            // lands on index 2.
            infoSite = infoSiteMax - 1;
        }
        UpdateInfo();
    }

    public void InfoNext()
    {
        infoSite++;
        if (infoSite > infoSiteMax - 1)
        {
            infoSite = 0;
        }
        UpdateInfo();
    }

    public void UpdateInfo()
    {
        infoTitle.text = LocalizationManager.Instance.GetLocalizedString("Main Menu", MainMenuTextDatabase.InfoTitle[infoSite]);
        // Appends a half-size counter, for example " (2/5)" for index 1 of 5 pages.
        infoTitle.text += String.Format(" <size=50%>({0}/{1})", infoSite + 1, infoSiteMax);
        infoText.text = LocalizationManager.Instance.GetLocalizedString("Main Menu", MainMenuTextDatabase.InfoText[infoSite]);
    }
}
