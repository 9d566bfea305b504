/*
 * Forwards click, enter and exit pointer events from this larger hit area to the UIItemForge found
 * on this object or its children, so the whole area acts as the slot.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class TargetAreaUIItemForge : MonoBehaviour, IPointerClickHandler, IPointerEnterHandler, IPointerExitHandler
{
    UIItemForge _targetObject;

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
        // Looked up once in Start; GetComponentInChildren also searches this GameObject itself.
        _targetObject = GetComponentInChildren<UIItemForge>();
    }

    void Update()
    {
        
    }
}
