/*
 * Switches between a keyboard and a gamepad prompt object for a control scheme name. "Gamepad"
 * shows the gamepad prompt, and any other name, including "Keyboard&Mouse", shows the keyboard
 * one. Both overloads are virtual so that subclasses can change the mapping.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.InputSystem;

public class DynamicInputIndicator : MonoBehaviour
{
    public GameObject keyboardIndicator;
    public GameObject gamepadIndicator;

    /// <summary>
    /// Reads the active scheme from StageManager; the overload below gets the name from its caller
    /// instead.
    /// </summary>
    public virtual void AdaptButton()
    {
        switch (StageManager.instance.currentControlScheme)
        {
            case "Keyboard&Mouse":
                keyboardIndicator.SetActive(true);
                gamepadIndicator.SetActive(false);
                break;

            case "Gamepad":
                keyboardIndicator.SetActive(false);
                gamepadIndicator.SetActive(true);
                break;

            // Any other name falls back to the keyboard prompt, so one of the two prompts is
            // always visible.
            default:
                keyboardIndicator.SetActive(true);
                gamepadIndicator.SetActive(false);
                break;
        }
    }

    public virtual void AdaptButton(string controlScheme)
    {
        switch (controlScheme)
        {
            case "Keyboard&Mouse":
                keyboardIndicator.SetActive(true);
                gamepadIndicator.SetActive(false);
                break;

            case "Gamepad":
                keyboardIndicator.SetActive(false);
                gamepadIndicator.SetActive(true);
                break;

            default:
                keyboardIndicator.SetActive(true);
                gamepadIndicator.SetActive(false);
                break;
        }
    }   
}
