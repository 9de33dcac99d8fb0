// Stand-in for Unity's Input System (not the real package): PlayerInput.
using System;

namespace UnityEngine.InputSystem
{
    /// <summary>Keeps the player's action asset, its current action map and its control scheme.</summary>
    public class PlayerInput : MonoBehaviour
    {
        public InputActionAsset actions;

        [field: NonSerialized]
        public InputActionMap currentActionMap { get; private set; }

        public string currentControlScheme { get; private set; }

        /// <summary>Raised when SwitchCurrentControlScheme changes the scheme.</summary>
        [field: NonSerialized]
        public event Action<PlayerInput> onControlsChanged;

        public void SwitchCurrentActionMap(string mapNameOrId)
        {
            InputActionMap map = actions != null ? actions.FindActionMap(mapNameOrId) : null;
            if (map == null)
            {
                Debug.LogError("Cannot find action map '" + mapNameOrId + "' in actions of PlayerInput '" + name + "'");
                return;
            }
            currentActionMap = map;
        }

        /// <summary>The player switched devices (the host or a test says which scheme: "Keyboard&amp;Mouse", "Gamepad").</summary>
        public void SwitchCurrentControlScheme(string controlScheme)
        {
            if (currentControlScheme == controlScheme) return;
            currentControlScheme = controlScheme;
            onControlsChanged?.Invoke(this);
        }
    }
}
