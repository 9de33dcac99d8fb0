/*
 * A rebind menu entry that caches its own TextMeshPro text as its label in Awake and starts
 * rebindAction's interactive rebind on request.
 */
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem.Samples.RebindUI;
using UnityEngine.UI;

public class RebindSettingUIOption : SettingsUIOption
{
    public RebindButtonAction rebindAction;
    public GameObject selector;

    private void Awake()
    {
        optionText = GetComponent<TextMeshProUGUI>();
    }

    public void InitiateRebind()
    {
        rebindAction.StartInteractiveRebind();
    }
}
