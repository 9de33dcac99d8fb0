/*
 * Hides the system cursor and moves a sprite to the mouse position plus a hotspot offset every
 * frame. The sprite's object is shown for "Keyboard&Mouse", hidden for "Gamepad" and left as it is
 * for any other scheme name.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.InputSystem;

public class CrosshairUI : MonoBehaviour
{
    public Transform cursorVisual;
    public Vector2 cursorHotspot;

    // Start is called before the first frame update
    void Start()
    {
        Cursor.visible = false;
    }

    void Update()
    {
         // The hotspot shifts the sprite so its tip sits on the pointer; for example, mouse (100,
         // 200) with hotspot (8, -8) places it at (108, 192).
         cursorVisual.position = Mouse.current.position.ReadValue() + cursorHotspot;
    }

    /// <summary>
    /// Reads the scheme from StageManager, while the overload below takes it as an argument; both
    /// map it the same way.
    /// </summary>
    public void AdaptForControlScheme()
    {
        switch (StageManager.instance.currentControlScheme)
        {
            case "Keyboard&Mouse":
                gameObject.SetActive(true);
                break;

            case "Gamepad":
                gameObject.SetActive(false);
                break;
        }
    }

    public void AdaptForControlScheme(string controlScheme)
    {
        switch (controlScheme)
        {
            case "Keyboard&Mouse":
                gameObject.SetActive(true);
                break;

            case "Gamepad":
                gameObject.SetActive(false);
                break;
        }
    }
}
