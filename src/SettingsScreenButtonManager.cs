/*
 * Passes PlayerInput's current control scheme, on Start and on each call, to the inherited UI
 * adaptation and to the crosshair cursor.
 */
using UnityEngine;

using UnityEngine.UI;
using UnityEngine.InputSystem;
using UnityEngine.InputSystem.UI;
using UnityEngine.EventSystems;

public class SettingsScreenButtonManager : UIButtonManager
{
    public PlayerInput playerInput;
    public CrosshairUI crosshairCursor;

    public void Start()
    {
        UpdateControlScheme();
    }

    public void UpdateControlScheme()
    {
        AdaptUIForControlScheme(playerInput.currentControlScheme);
        crosshairCursor.AdaptForControlScheme(playerInput.currentControlScheme);
    }
}
