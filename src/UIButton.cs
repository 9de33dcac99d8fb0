/*
 * Chooses which button-prompt sprite an Image shows: keyboard, PlayStation, Xbox or Switch. When
 * Steam is initialized and the scheme is "Gamepad", Steam Input is asked for connected
 * controllers. If it reports none, the Unity Input System class of Gamepad.current decides;
 * otherwise the Steam input type of the first handle decides. In every other case the scheme
 * string picks the sprite, using the Input System class for "Gamepad". Both AdaptButton overloads
 * share this logic, one reading the scheme from StageManager and the other taking it as an
 * argument. The pointer handlers and a serialized UnityEvent serve as hooks for subclasses and the
 * Inspector.
 */
using Steamworks;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using UnityEngine.InputSystem.DualShock;
using UnityEngine.InputSystem.Switch;
using UnityEngine.InputSystem.XInput;
using UnityEngine.UI;
using UnityEngine.Events;

public class UIButton : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerClickHandler
{
    /// <summary>
    /// Target Image whose sprite both overloads overwrite; the four Sprite fields below are the
    /// candidates.
    /// </summary>
    public Image buttonImage;

    public Sprite keyboardButtonImage;
    public Sprite psButtonImage;
    public Sprite xboxButtonImage;
    public Sprite switchButtonImage;

    /// <summary>
    /// Reads the scheme from the StageManager singleton, so that instance must exist when this
    /// runs.
    /// </summary>
    public virtual void AdaptButton()
    {
        if (SteamManager.Initialized && StageManager.instance.currentControlScheme == "Gamepad")
        {
            // GetConnectedControllers writes handles into this 16-slot buffer and returns how many
            // it wrote; a new array is allocated on each call.
            InputHandle_t[] handles = new InputHandle_t[16];
            int connectedControllers = SteamInput.GetConnectedControllers(handles);

            //If I'm playing with a controller, but am running steam
            if (connectedControllers <= 0)
            {
                switch (StageManager.instance.currentControlScheme)
                {
                    case "Keyboard&Mouse":
                        buttonImage.sprite = keyboardButtonImage;
                        break;

                    case "Gamepad":
                        // If Gamepad.current is null or none of these three classes, no branch
                        // matches and the sprite keeps its previous value.
                        if (Gamepad.current is XInputController)
                        {
                            buttonImage.sprite = xboxButtonImage;
                        }
                        else if (Gamepad.current is DualShockGamepad)
                        {
                            buttonImage.sprite = psButtonImage;
                        }
                        else if (Gamepad.current is SwitchProControllerHID)
                        {
                            buttonImage.sprite = switchButtonImage;
                        }
                        break;

                    default:
                        buttonImage.sprite = keyboardButtonImage;
                        break;
                }

                // Returning here skips the handle lookup below, since handles holds no written
                // entry when the count is zero.
                return;
            }

            //I'm running steam and playing with a controller connected to it
            var type = SteamInput.GetInputTypeForHandle(handles[0]);
            // Logs on every call that reaches this path.
            Debug.Log("Is using steam input on Gamepad. Input Type is: " + type);

            // Only the first handle is consulted, so with several controllers the one Steam lists
            // first picks the art. PS3, PS4 and PS5 map to psButtonImage, and Joy-Con pair, single
            // Joy-Con and Switch Pro map to switchButtonImage. Every other listed type gets
            // xboxButtonImage, including Unknown, Generic and Steam Deck.
            switch (type)
            {
                case ESteamInputType.k_ESteamInputType_Unknown:
                    buttonImage.sprite = xboxButtonImage;
                    break;
                case ESteamInputType.k_ESteamInputType_SteamController:
                    buttonImage.sprite = xboxButtonImage;
                    break;
                case ESteamInputType.k_ESteamInputType_XBox360Controller:
                    buttonImage.sprite = xboxButtonImage;
                    break;
                case ESteamInputType.k_ESteamInputType_XBoxOneController:
                    buttonImage.sprite = xboxButtonImage;
                    break;
                case ESteamInputType.k_ESteamInputType_GenericGamepad:
                    buttonImage.sprite = xboxButtonImage;
                    break;
                case ESteamInputType.k_ESteamInputType_PS4Controller:
                    buttonImage.sprite = psButtonImage;
                    break;
                case ESteamInputType.k_ESteamInputType_AppleMFiController:
                    buttonImage.sprite = xboxButtonImage;
                    break;
                case ESteamInputType.k_ESteamInputType_AndroidController:
                    buttonImage.sprite = xboxButtonImage;
                    break;
                case ESteamInputType.k_ESteamInputType_SwitchJoyConPair:
                    buttonImage.sprite = switchButtonImage;
                    break;
                case ESteamInputType.k_ESteamInputType_SwitchJoyConSingle:
                    buttonImage.sprite = switchButtonImage;
                    break;
                case ESteamInputType.k_ESteamInputType_SwitchProController:
                    buttonImage.sprite = switchButtonImage;
                    break;
                case ESteamInputType.k_ESteamInputType_MobileTouch:
                    buttonImage.sprite = xboxButtonImage;
                    break;
                case ESteamInputType.k_ESteamInputType_PS3Controller:
                    buttonImage.sprite = psButtonImage;
                    break;
                case ESteamInputType.k_ESteamInputType_PS5Controller:
                    buttonImage.sprite = psButtonImage;
                    break;
                case ESteamInputType.k_ESteamInputType_SteamDeckController:
                    buttonImage.sprite = xboxButtonImage;
                    break;
                case ESteamInputType.k_ESteamInputType_Count:
                    buttonImage.sprite = xboxButtonImage;
                    break;
                case ESteamInputType.k_ESteamInputType_MaximumPotentialType:
                    buttonImage.sprite = xboxButtonImage;
                    break;
            }
        }
        else
        {
            //If I'm not using steam, I don't need to mind using steam input
            switch (StageManager.instance.currentControlScheme)
            {
                // Reached when Steam isn't initialized or the scheme isn't "Gamepad", so a
                // keyboard user with Steam running also lands here.
                case "Keyboard&Mouse":
                    buttonImage.sprite = keyboardButtonImage;
                    break;

                case "Gamepad":
                    // Same class test as the Steam fallback: an unrecognised or absent gamepad
                    // leaves the sprite unchanged, while Keyboard&Mouse and any unknown scheme
                    // name get the keyboard sprite.
                    if (Gamepad.current is XInputController)
                    {
                        buttonImage.sprite = xboxButtonImage;
                    }
                    else if (Gamepad.current is DualShockGamepad)
                    {
                        buttonImage.sprite = psButtonImage;
                    }
                    else if (Gamepad.current is SwitchProControllerHID)
                    {
                        buttonImage.sprite = switchButtonImage;
                    }
                    break;

                default:
                    buttonImage.sprite = keyboardButtonImage;
                    break;
            }
        }
    }

    /// <summary>
    /// Same decision tree as the parameterless overload, but the scheme comes from the
    /// controlScheme argument rather than StageManager, and nothing is logged.
    /// </summary>
    public virtual void AdaptButton(string controlScheme)
    {
        if (SteamManager.Initialized && controlScheme == "Gamepad")
        {
            InputHandle_t[] handles = new InputHandle_t[16];
            // As in the other overload, the buffer holds up to 16 handles and the return value is
            // the count written.
            int connectedControllers = SteamInput.GetConnectedControllers(handles);

            //If I'm playing with a controller, but am running steam
            if (connectedControllers <= 0)
            {
                switch (controlScheme)
                {
                    case "Keyboard&Mouse":
                        buttonImage.sprite = keyboardButtonImage;
                        break;

                    case "Gamepad":
                        if (Gamepad.current is XInputController)
                        {
                            buttonImage.sprite = xboxButtonImage;
                        }
                        else if (Gamepad.current is DualShockGamepad)
                        {
                            buttonImage.sprite = psButtonImage;
                        }
                        else if (Gamepad.current is SwitchProControllerHID)
                        {
                            buttonImage.sprite = switchButtonImage;
                        }
                        break;

                    default:
                        buttonImage.sprite = keyboardButtonImage;
                        break;
                }

                return;
            }

            //I'm running steam and playing with a controller connected to it
            var type = SteamInput.GetInputTypeForHandle(handles[0]);

            // Maps the first handle's Steam input type with the same table as the parameterless
            // overload: PlayStation types to psButtonImage, Switch types to switchButtonImage, the
            // rest to xboxButtonImage.
            switch (type)
            {
                case ESteamInputType.k_ESteamInputType_Unknown:
                    buttonImage.sprite = xboxButtonImage;
                    break;
                case ESteamInputType.k_ESteamInputType_SteamController:
                    buttonImage.sprite = xboxButtonImage;
                    break;
                case ESteamInputType.k_ESteamInputType_XBox360Controller:
                    buttonImage.sprite = xboxButtonImage;
                    break;
                case ESteamInputType.k_ESteamInputType_XBoxOneController:
                    buttonImage.sprite = xboxButtonImage;
                    break;
                case ESteamInputType.k_ESteamInputType_GenericGamepad:
                    buttonImage.sprite = xboxButtonImage;
                    break;
                case ESteamInputType.k_ESteamInputType_PS4Controller:
                    buttonImage.sprite = psButtonImage;
                    break;
                case ESteamInputType.k_ESteamInputType_AppleMFiController:
                    buttonImage.sprite = xboxButtonImage;
                    break;
                case ESteamInputType.k_ESteamInputType_AndroidController:
                    buttonImage.sprite = xboxButtonImage;
                    break;
                case ESteamInputType.k_ESteamInputType_SwitchJoyConPair:
                    buttonImage.sprite = switchButtonImage;
                    break;
                case ESteamInputType.k_ESteamInputType_SwitchJoyConSingle:
                    buttonImage.sprite = switchButtonImage;
                    break;
                case ESteamInputType.k_ESteamInputType_SwitchProController:
                    buttonImage.sprite = switchButtonImage;
                    break;
                case ESteamInputType.k_ESteamInputType_MobileTouch:
                    buttonImage.sprite = xboxButtonImage;
                    break;
                case ESteamInputType.k_ESteamInputType_PS3Controller:
                    buttonImage.sprite = psButtonImage;
                    break;
                case ESteamInputType.k_ESteamInputType_PS5Controller:
                    buttonImage.sprite = psButtonImage;
                    break;
                case ESteamInputType.k_ESteamInputType_SteamDeckController:
                    buttonImage.sprite = xboxButtonImage;
                    break;
                case ESteamInputType.k_ESteamInputType_Count:
                    buttonImage.sprite = xboxButtonImage;
                    break;
                case ESteamInputType.k_ESteamInputType_MaximumPotentialType:
                    buttonImage.sprite = xboxButtonImage;
                    break;
            }
        }
        else
        {
            //If I'm not using steam, I don't need to mind using steam input
            switch (controlScheme)
            {
                // Reached without Steam or for any scheme but "Gamepad"; unknown scheme names fall
                // to the default keyboard sprite.
                case "Keyboard&Mouse":
                    buttonImage.sprite = keyboardButtonImage;
                    break;

                case "Gamepad":
                    // An absent gamepad, or one of another class, leaves the sprite unchanged.
                    if (Gamepad.current is XInputController)
                    {
                        buttonImage.sprite = xboxButtonImage;
                    }
                    else if (Gamepad.current is DualShockGamepad)
                    {
                        buttonImage.sprite = psButtonImage;
                    }
                    else if (Gamepad.current is SwitchProControllerHID)
                    {
                        buttonImage.sprite = switchButtonImage;
                    }
                    break;

                default:
                    buttonImage.sprite = keyboardButtonImage;
                    break;
            }
        }
    }

    /// <summary>
    /// The EventSystem calls these three handlers for pointer click, enter and exit because the
    /// class implements the matching interfaces. They are empty here and virtual so subclasses can
    /// react.
    /// </summary>
    public virtual void OnPointerClick(PointerEventData eventData)
    {

    }

    public virtual void OnPointerEnter(PointerEventData eventData)
    {
        
    }

    public virtual void OnPointerExit(PointerEventData eventData)
    {
        
    }

    /// <summary>
    /// Non-generic UnityEvent subclass marked Serializable, so its listeners can be stored and
    /// edited in the Inspector.
    /// </summary>
    [System.Serializable]
    public class OnClickEvent : UnityEvent{ }

    /// <summary>
    /// The initializer gives the field an instance even when the component is created in code
    /// without serialized data.
    /// </summary>
    [SerializeField]
    protected OnClickEvent myOwnEvent = new OnClickEvent();

    /// <summary>
    /// Assigning through the setter replaces the whole event object, so listeners on the old
    /// instance, Inspector ones included, no longer fire.
    /// </summary>
    public OnClickEvent onMyOwnEvent
    {
        get { return myOwnEvent; }
        set { myOwnEvent = value;}
    }

    /// <summary>
    /// Invokes every listener on the current event instance, persistent and runtime alike.
    /// </summary>
    public void MyOwnEventTriggered()
    {
        onMyOwnEvent.Invoke();
    }
}
