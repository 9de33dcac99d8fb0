// Stand-in for Unity's EventSystems (not the real package): PointerEventData, the data of a pointer event.
namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        public enum InputButton
        {
            Left = 0,
            Right = 1,
            Middle = 2
        }

        public PointerEventData(EventSystem eventSystem) { }

        /// <summary>The mouse button that made the event.</summary>
        public InputButton button { get; set; }
    }
}
