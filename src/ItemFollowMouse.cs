using UnityEngine;

public class ItemFollowMouse : MonoBehaviour
{
	// Use this for initialization
	void Start()
	{
	}

	void LateUpdate()
	{
		Vector3 newPosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);	//mouse position is in pixel, converted to world position
		// Dropping z leaves the item at z 0 instead of the camera's depth.
		Vector2 newVector2Pos = new Vector2(newPosition.x, newPosition.y); //cast Vector3 as Vector2, removing z position

		transform.position = newVector2Pos;
	}
}
