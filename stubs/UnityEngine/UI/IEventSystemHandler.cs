// Stand-in for the event system's IEventSystemHandler: marker of the pointer handler interfaces.
namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler
    {
    }
}
