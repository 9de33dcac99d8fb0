// Stand-in for Unity's Input System (not the real package): InputAction, its CallbackContext and InputActionPhase.
using System.Collections.Generic;

namespace UnityEngine.InputSystem
{
    public enum InputActionPhase
    {
        Disabled,
        Started,
        Performed,
        Canceled
    }

    /// <summary>A named action of a map, holding its bindings (default paths and overrides).</summary>
    public class InputAction
    {
        internal readonly List<InputBinding> bindingList = new List<InputBinding>();

        public InputAction(string name = null, string binding = null)
        {
            this.name = name;
            if (!string.IsNullOrEmpty(binding)) AddBinding(binding);
        }

        public string name { get; }

        public InputActionMap actionMap { get; internal set; }

        public IReadOnlyList<InputBinding> bindings => bindingList;

        public void AddBinding(string path)
        {
            bindingList.Add(new InputBinding { path = path });
        }

        public override string ToString() => actionMap != null ? actionMap.name + "/" + name : name;

        /// <summary>
        /// What PlayerInput hands to the game's handlers. The host and tests make one with
        /// <c>new InputAction.CallbackContext(phase, value)</c>.
        /// </summary>
        public struct CallbackContext
        {
            private readonly object value;

            public CallbackContext(InputActionPhase phase, object value = null)
            {
                this.phase = phase;
                this.value = value;
            }

            public InputActionPhase phase { get; }

            public bool performed => phase == InputActionPhase.Performed;

            public bool canceled => phase == InputActionPhase.Canceled;

            /// <summary>The value the context was made with, or default(T) when it holds none.</summary>
            public TValue ReadValue<TValue>() where TValue : struct
            {
                return value is TValue typed ? typed : default(TValue);
            }
        }
    }
}
