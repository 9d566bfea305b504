/*
 * Drives the inventory part of the level-one tutorial by polling MainManager's shared
 * tutorialNumber and switching panels and buttons as the counter reaches set steps.
 */
using UnityEngine;

public class TutorialManagerInventory : MonoBehaviour
{
	public GameObject backButton;
	public GameObject sellButton;
	public GameObject skillButton;
	public GameObject infoPanelEquip;
	public GameObject infoPanelSell;
	public GameObject infoPanelDwarfDetails;
	public GameObject infoPanelBack;
	public GameObject infoPanelBattlePreparation;

	private void Awake()
	{
		// Outside the tutorial, or on any level but 1, the object disables itself, so Start and
		// Update never run.
		if (!MainManager.Instance.showTutorial || MainManager.Instance.level != 1)
		{
			gameObject.SetActive(false);
		}
	}

	private void Start()
	{
		if (MainManager.Instance.tutorialNumber == 3)
		{
			backButton.SetActive(false);
			sellButton.SetActive(false);
			infoPanelEquip.SetActive(true);
		}
		// The skill button stays hidden whatever the step.
		skillButton.SetActive(false);
	}

	private void Update()
	{
		// Each handled step increments the counter to an odd value that no branch checks, so its
		// branch runs once and one frame never passes through two steps.
		if (MainManager.Instance.tutorialNumber == 4)
		{
			infoPanelEquip.SetActive(false);
			infoPanelSell.SetActive(true);
			sellButton.SetActive(true);
			MainManager.Instance.tutorialNumber++;
		}
		if (MainManager.Instance.tutorialNumber == 6)
		{
			infoPanelSell.SetActive(false);
			infoPanelDwarfDetails.SetActive(true);
			MainManager.Instance.tutorialNumber++;
		}
		if (MainManager.Instance.tutorialNumber == 8)
		{
			infoPanelDwarfDetails.SetActive(false);
			MainManager.Instance.tutorialNumber++;
		}
		if (MainManager.Instance.tutorialNumber == 10)
		{
			infoPanelBack.SetActive(true);
			backButton.SetActive(true);
			MainManager.Instance.tutorialNumber++;
		}
		if (MainManager.Instance.tutorialNumber == 16)
		{
			infoPanelBack.SetActive(false);
			backButton.SetActive(false);
			infoPanelBattlePreparation.SetActive(true);
			MainManager.Instance.tutorialNumber++;
		}
	}
}
