/*
 * Shows a pausing info panel on level 1 while the tutorial is on; Awake deactivates the object
 * otherwise. Start freezes time after 0.2 seconds, and Update hides the panel once the tutorial
 * step reaches 18.
 */
using System.Collections;
using UnityEngine;

public class TutorialManagerBattlefield : MonoBehaviour
{
	private void Awake()
	{
		if (!MainManager.Instance.showTutorial || MainManager.Instance.level != 1)
		{
			base.gameObject.SetActive(false);
		}
	}

	private void Start()
	{
		base.StartCoroutine(this.PauseGame());
		this.infoPanelPause.SetActive(true);
	}

	private IEnumerator PauseGame()
	{
		yield return new WaitForSeconds(0.2f);
		Time.timeScale = 0f;
		yield break;
	}

	private void Update()
	{
		if (MainManager.Instance.tutorialNumber == 18)
		{
			this.infoPanelPause.SetActive(false);
			MainManager.Instance.tutorialNumber++;
		}
	}

	public GameObject infoPanelPause;
}
