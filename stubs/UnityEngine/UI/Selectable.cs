// Stand-in for Unity's UI (not the real package): Selectable, Button and Scrollbar.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Selectable : UIBehaviour
    {
        public bool interactable { get; set; } = true;
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }

        /// <summary>Run when the button is clicked.</summary>
        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
    }

    public class Scrollbar : Selectable
    {
        private float position;

        /// <summary>The scroll position, kept between 0 and 1.</summary>
        public float value
        {
            get => position;
            set => position = System.Math.Clamp(value, 0f, 1f);
        }
    }
}
