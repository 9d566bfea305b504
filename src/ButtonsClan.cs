/*
 * Unloads the save-slot scene by its build index when the back button is pressed.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ButtonsClan : MonoBehaviour
{
	private void Start()
	{
	}

	private void Update()
	{
	}

	public void BackButton()
	{
		SceneManager.UnloadSceneAsync((int)MainManager.Scenes.SAVE_SLOT);
	}
}
