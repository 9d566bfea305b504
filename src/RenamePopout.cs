using UnityEngine;
using TMPro;

public class RenamePopout : MonoBehaviour
{
	public TMP_InputField inputFieldRef;

	void Start()
	{
	}

	// Update is called once per frame
	void Update()
	{
	}

	void OnEnable()
	{
		// Clears the previous entry every time the popup opens.
		inputFieldRef.text = "";
	}
}
