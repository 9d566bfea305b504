/*
 * Forwards click, enter and exit pointer events from this area to the UIItem among its children,
 * which Start looks up once.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class TargetAreaUIItem : MonoBehaviour, IPointerClickHandler, IPointerEnterHandler, IPointerExitHandler
{
	private UIItem _targetObject;

	public void OnPointerClick(PointerEventData eventData)
	{
		_targetObject.OnPointerClick(eventData);
	}

	public void OnPointerEnter(PointerEventData eventData)
	{
		_targetObject.OnPointerEnter(eventData);
	}

	public void OnPointerExit(PointerEventData eventData)
	{
		_targetObject.OnPointerExit(eventData);
	}

	void Start()
	{
		_targetObject = GetComponentInChildren<UIItem>();
	}

	void Update()
	{
	}
}
