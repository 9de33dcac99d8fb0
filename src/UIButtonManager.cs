/*
 * Forwards a control-scheme change to every listed button, using the AdaptButton overload that
 * matches the call received.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIButtonManager : MonoBehaviour
{
    public List<UIButton> buttons;

    public void AdaptUIForControlScheme()
    {
        foreach (UIButton button in buttons)
        {
            button.AdaptButton();
        }
    }

    public void AdaptUIForControlScheme(string controlScheme)
    {
        foreach (UIButton button in buttons)
        {
            button.AdaptButton(controlScheme);
        }
    }
}
