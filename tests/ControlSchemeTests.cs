/*
 * Tests for control-scheme switching on menu screens: button prompts change to the device's
 * sprite, and the crosshair cursor is hidden for a gamepad and shown for keyboard and mouse. The
 * scheme chosen on one screen is kept in GameplayManager.lastScreenControlScheme, so the next
 * screen starts with that layout. PlayerInput's controls-changed event is wired to
 * UpdateControlScheme by hand. An XInputController is made current before each switch to
 * "Gamepad".
 */
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.InputSystem.XInput;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class ControlSchemeTests : GameTest
{
    [Fact]
    public void SwitchingDevicesSwapsButtonPromptsAndHidesTheCursorForGamepad()
    {
        StartingScreenScene.BuildPersistentManagers();
        StartingScreenManager screen = StartingScreenScene.BuildStartingScreen();
        // The scene's PlayerInput sends its "controls changed" event to the manager.
        screen.playerInput.onControlsChanged += _ => screen.UpdateControlScheme();
        // A back prompt with separate keyboard, Xbox and PlayStation sprites. Registering it with
        // the button manager lets a scheme change reach it, and distinct sprite objects let
        // Assert.Same tell which one is shown.
        UIButton prompt = StartingScreenScene.Child(screen.startMenu, "BackPrompt", typeof(Image), typeof(UIButton)).GetComponent<UIButton>();
        prompt.buttonImage = prompt.GetComponent<Image>();
        prompt.keyboardButtonImage = new Sprite();
        prompt.xboxButtonImage = new Sprite();
        prompt.psButtonImage = new Sprite();
        screen.buttomManager.buttons.Add(prompt);
        Frames(2);

        // With an XInput device current, the gamepad prompt uses the Xbox sprite.
        new XInputController().MakeCurrent();
        screen.playerInput.SwitchCurrentControlScheme("Gamepad");
        Assert.Equal("Gamepad", screen.currentControlScheme);
        Assert.Same(prompt.xboxButtonImage, prompt.buttonImage.sprite);
        Assert.False(screen.crosshairCursor.gameObject.activeSelf);

        screen.playerInput.SwitchCurrentControlScheme("Keyboard&Mouse");
        Assert.Same(prompt.keyboardButtonImage, prompt.buttonImage.sprite);
        Assert.True(screen.crosshairCursor.gameObject.activeSelf);
        AssertNoScriptExceptions();
    }

    [Fact]
    public void TheSchemeOfOneScreenIsKeptForTheNextScreen()
    {
        StartingScreenScene.BuildPersistentManagers();
        AreaSelectionScene.Areas areas = AreaSelectionScene.Build();
        Frames(2);
        // PlayerInput reports its scheme once when it starts (the manager skips that report), then on each change.
        areas.manager.UpdateControlScheme();
        areas.parts.playerInput.onControlsChanged += _ => areas.manager.UpdateControlScheme();
        new XInputController().MakeCurrent();
        areas.parts.playerInput.SwitchCurrentControlScheme("Gamepad");
        Assert.False(areas.parts.crosshair.gameObject.activeSelf);
        Assert.Equal("Gamepad", GameplayManager.instance.lastScreenControlScheme);

        // The area map opens with the gamepad layout, though its own PlayerInput has not reported yet.
        MapScene.Map map = null;
        // The map is built when the area is selected, and its crosshair is already hidden from the
        // stored scheme.
        SceneManager.BuildScene = name => map = MapScene.BuildMap();
        areas.manager.OnNavigateUI(MapScene.Stick(1, 0));
        areas.manager.OnSelectUI(MapScene.Performed());
        MapScene.FinishFade(areas.parts.transition);
        Frames(2);
        Assert.Equal(MapScene.AreaName, MapScene.ActiveScene);
        Assert.False(map.parts.crosshair.gameObject.activeSelf);
        AssertNoScriptExceptions();
    }
}
