// Stand-in for the event system's IPointerExitHandler: the host calls it when the pointer leaves.
namespace UnityEngine.EventSystems
{
    public interface IPointerExitHandler : IEventSystemHandler
    {
        void OnPointerExit(PointerEventData eventData);
    }
}
