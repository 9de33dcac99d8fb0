/*
 * Makes a text menu entry that changes colour when selected and reports its slot to the owning
 * menu manager. When clicked while enabled, it plays the confirm sound unless that is suppressed,
 * then invokes its serialized event.
 */
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Localization.Components;
using UnityEngine.Localization.Settings;
using UnityEngine.UI;

[RequireComponent(typeof(LocalizeStringEvent))]
public class UIOption : MonoBehaviour
{
    public TextMeshProUGUI optionText;
    public Color normalColor;
    public Color selectedColor;
    public MenuUIOptionManager menuManager;
    public int optionIndex;


    public UIOptionEvent onMyOwnEvent
    {
        get { return uiOptionEvent; }
        set { uiOptionEvent = value; }
    }
    [SerializeField]
    private UIOptionEvent uiOptionEvent = new UIOptionEvent();
    

    public bool dontPlayConfirmSound;
    public bool isDeactivated;

    void Awake()
    {
        // Replaces any optionText set in the inspector with the text component on this object.
        optionText = GetComponent<TextMeshProUGUI>();
    }

    public virtual void ToggleSelection(bool isActive)
    {
        if (isActive)
        {
            optionText.color = selectedColor;
            menuManager.SetSelectedOption(optionIndex);
        }
        else
        {
            // Deselecting only changes the colour and does not notify the manager.
            optionText.color = normalColor;
        }
    }

    public void OnClick()
    {
        // A deactivated option ignores clicks, with no sound and no event.
        if (isDeactivated) return;

        if(!dontPlayConfirmSound)
        {
            menuManager.PlayConfirmSound();
        }
        TriggerUIOptionEvent();
    }

    public void TriggerUIOptionEvent()
    {
        onMyOwnEvent.Invoke();
    }

    public void ToggleOptionActivation(bool isActive)
    {
        if (isActive)
        {
            isDeactivated = false;
        }
        else
        {
            isDeactivated = true;
        }
    }
}

/// <summary>
/// Serializable so the event's listeners can be set in the inspector.
/// </summary>
[System.Serializable]
public class UIOptionEvent : UnityEvent { }
