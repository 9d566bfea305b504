/*
 * Shows a floating battle message fixed to the camera: it pops in, shrinks while drifting up, then
 * fades and destroys itself. BattleManager instantiates it and calls SetupAnnouncement straight
 * away, before Start runs, so Start displays the text set there.
 */
using TMPro;
using UnityEngine;

public class BattleAnnouncement : MonoBehaviour
{
	public int priority;

	private TextMeshPro textMesh;

	private float disappearTimer;

	private Color _textColor;

	private const float DISAPPEAR_TIMER_MAX = 2.5f;

	/// <summary>
	/// Shared by all announcements and only ever incremented, so a newer message draws above older
	/// ones still visible.
	/// </summary>
	private static int sortingOrder;

	private string _displayText = "";

	private float moveYSpeed = 0.5f;

	private void Awake()
	{
		textMesh = transform.GetComponent<TextMeshPro>();
		_textColor = Color.white;
		Vector3 position = GameObject.Find("Main Camera").transform.position;
		position.y += 0.5f;
		position.z = 1f;
		transform.position = position;
		transform.SetParent(Camera.main.transform);
	}

	private void Start()
	{
		textMesh.SetText(_displayText, true);
	}

	public void SetupAnnouncement(string displayText, Color textColorNew, string formatString = "")
	{
		_displayText = formatString + displayText;
		moveYSpeed = 0.3f;
		disappearTimer = DISAPPEAR_TIMER_MAX;
		textMesh.fontSize = 1f;
		textMesh.color = textColorNew;
		_textColor = textColorNew;
		sortingOrder++;
		textMesh.sortingOrder = sortingOrder;
	}

	/// <summary>
	/// Timeline from the 2.5-second timer: for 0.5 seconds scale grows 2 per second, for 2 seconds
	/// it shrinks 0.3 per second and rises, then it keeps rising while alpha drops 0.5 per second,
	/// so an opaque color vanishes about 2 seconds later.
	/// </summary>
	private void Update()
	{
		if (disappearTimer > 2f)
		{
			float growSpeed = 2f;
			transform.localScale += Vector3.one * growSpeed * Time.deltaTime;
		}
		else if (disappearTimer > 0f)
		{
			float shrinkSpeed = 0.3f;
			transform.localScale -= Vector3.one * shrinkSpeed * Time.deltaTime;
			transform.position += new Vector3(0f, moveYSpeed * Time.deltaTime);
		}
		else
		{
			transform.position += new Vector3(0f, moveYSpeed * Time.deltaTime);
		}
		disappearTimer -= Time.deltaTime;
		if (disappearTimer < 0f)
		{
			float fadeSpeed = 0.5f;
			_textColor.a -= fadeSpeed * Time.deltaTime;
			textMesh.color = _textColor;
			if (_textColor.a < 0f)
			{
				Destroy(gameObject);
			}
		}
	}
}
