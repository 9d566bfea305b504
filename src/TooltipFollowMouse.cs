/*
 * Keeps a UI tooltip beside the mouse cursor and inside the camera view. Start computes the view's
 * world-space edges at the tooltip's depth once, and LateUpdate repositions the tooltip each frame
 * after other updates may have changed its content.
 */
using UnityEngine;

public class TooltipFollowMouse : MonoBehaviour
{
	public RectTransform objectSizeReference;
	private Canvas _canvas;
	private float _xMin;
	private float _xMax;
	private float _yMin;
	private float _yMax;

	private void Awake()
	{
		_canvas = GetComponentInParent<Canvas>();
	}

	private void Start()
	{
		Camera main = Camera.main;
		// Distance from the camera along z, so viewport corners map onto the plane the tooltip
		// sits on; the edges are not recomputed if the camera or screen changes later.
		float z = Mathf.Abs(transform.position.z - main.transform.position.z);
		_xMin = main.ViewportToWorldPoint(new Vector3(0f, 0f, z)).x;
		_xMax = main.ViewportToWorldPoint(new Vector3(1f, 0f, z)).x;
		_yMin = main.ViewportToWorldPoint(new Vector3(0f, 0f, z)).y;
		_yMax = main.ViewportToWorldPoint(new Vector3(0f, 1f, z)).y;
	}

	private void LateUpdate()
	{
		float width = transform.GetComponent<RectTransform>().rect.width;
		float height = transform.GetComponent<RectTransform>().rect.height;
		// An assigned reference overrides the tooltip's own rect for sizing.
		if (objectSizeReference != null)
		{
			width = objectSizeReference.rect.width;
			height = objectSizeReference.rect.height;
		}
		width *= _canvas.scaleFactor;
		height *= _canvas.scaleFactor;
		Vector3 mouseWorld = Camera.main.ScreenToWorldPoint(Input.mousePosition);
		Vector2 position = new Vector2(mouseWorld.x, mouseWorld.y);
		// Offsets 15 scaled units right and down from the cursor, then clamps so a box extending
		// right and down from the position stays within the edges.
		position.x += 15f * _canvas.scaleFactor;
		position.y -= 15f * _canvas.scaleFactor;
		position.x = Mathf.Clamp(position.x, _xMin, _xMax - width);
		position.y = Mathf.Clamp(position.y, _yMin + height, _yMax);
		transform.position = position;
	}
}
