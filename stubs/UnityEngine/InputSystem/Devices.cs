// Stand-in for Unity's Input System (not the real package): the devices Mouse and Gamepad.
using UnityEngine.InputSystem.Controls;

namespace UnityEngine.InputSystem
{
    /// <summary>The mouse; one is present from the start, as on a PC.</summary>
    public class Mouse
    {
        public static Mouse current { get; private set; } = new Mouse();

        /// <summary>The pointer's screen position, in pixels.</summary>
        public Vector2Control position { get; } = new Vector2Control();

        public void MakeCurrent() => current = this;

        /// <summary>For EngineLoop.Reset: a fresh mouse and no gamepad, as at a new launch.</summary>
        internal static void ResetDevices()
        {
            current = new Mouse();
            Gamepad.ResetCurrent();
        }
    }

    /// <summary>A gamepad; none is current until one is made current.</summary>
    public class Gamepad
    {
        public static Gamepad current { get; private set; }

        public void MakeCurrent() => current = this;
        internal static void ResetCurrent() => current = null;
    }
}

namespace UnityEngine.InputSystem.XInput
{
    public class XInputController : Gamepad { }
}

namespace UnityEngine.InputSystem.DualShock
{
    public class DualShockGamepad : Gamepad { }
}

namespace UnityEngine.InputSystem.Switch
{
    public class SwitchProControllerHID : Gamepad { }
}
