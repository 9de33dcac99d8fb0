// Stand-in for Unity's Input System (not the real package): Vector2Control.
namespace UnityEngine.InputSystem.Controls
{
    /// <summary>A two-axis control, such as a mouse position. The host and tests set value.</summary>
    public class Vector2Control
    {
        public Vector2 value { get; set; }

        public Vector2 ReadValue() => value;
    }
}
