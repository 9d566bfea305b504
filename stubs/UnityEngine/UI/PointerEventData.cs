// Stand-in for the event system's PointerEventData: what the host fills in before calling a pointer handler.
namespace UnityEngine.EventSystems
{
    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem)
        {
        }

        public InputButton button { get; set; } = InputButton.Left;
        /// <summary>False when the pointer only moved onto a child of the object it exits.</summary>
        public bool fullyExited { get; set; }
        public Vector2 position { get; set; }

        public enum InputButton
        {
            Left = 0,
            Right = 1,
            Middle = 2
        }
    }
}
