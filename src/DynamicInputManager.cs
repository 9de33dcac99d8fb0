/*
 * Forwards a control scheme change to every listed indicator. The no-argument overload lets each
 * indicator read StageManager's scheme, and the string overload passes one scheme to them all.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.InputSystem;

public class DynamicInputManager : MonoBehaviour
{
    public List<DynamicInputIndicator> inputIndicators;

    public void AdaptUIForControlScheme()
    {
        foreach(DynamicInputIndicator inputIndicator in inputIndicators)
        {
            inputIndicator.AdaptButton();
        }
    }

    public void AdaptUIForControlScheme(string controlScheme)
    {
        foreach (DynamicInputIndicator inputIndicator in inputIndicators)
        {
            inputIndicator.AdaptButton(controlScheme);
        }
    }
}
