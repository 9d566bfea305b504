/*
 * Holds the save slot passed to Show and resets it only when the player confirms; declining just
 * hides the popup.
 */
using UnityEngine;

public class RetirePopout : MonoBehaviour
{
	public void Show(SaveSlot saveSlot)
	{
		this._saveSlot = saveSlot;
		base.gameObject.SetActive(true);
	}

	public void ConfirmRetire()
	{
		this._saveSlot.Reset();
		base.gameObject.SetActive(false);
	}

	public void DeclineRetire()
	{
		base.gameObject.SetActive(false);
	}

	private SaveSlot _saveSlot;
}
