/*
 * Forwards pointer click, enter and exit events from this area to the UIStorageSlot found in its
 * children, so a larger region can act as that storage slot's hit area.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class TargetAreaUIStorageSlot : MonoBehaviour, IPointerClickHandler, IPointerEnterHandler, IPointerExitHandler
{
    private UIStorageSlot _targetObject;

    public void OnPointerClick(PointerEventData eventData){
        _targetObject.OnPointerClick(eventData);
    }

    public void OnPointerEnter(PointerEventData eventData){
        _targetObject.OnPointerEnter(eventData);
    }
    public void OnPointerExit(PointerEventData eventData){
        _targetObject.OnPointerExit(eventData);
    }

    // Start is called before the first frame update
    void Start()
    {
        // The target is found once in Start, so a pointer event before Start, or with no
        // UIStorageSlot child, would reach a null target.
        _targetObject = GetComponentInChildren<UIStorageSlot>();
    }

    // Update is called once per frame
    void Update()
    {

    }
}
