/*
 * Runs the title screen: a language picker shown until a language has been saved, then a vertical
 * start menu whose buttons run a scene transition into the area selection, settings or credits
 * scene, quit, or open web pages. Start chooses the panel, and isSelectingLanguage then routes
 * input: up and down move through the menu only when it is false, while left and right cycle
 * languages only when it is true. Scene changes set isChangingScene first so that repeated presses
 * are ignored.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;
using Steamworks;
using TMPro;

public class StartingScreenManager : MenuUIOptionManager
{
    public PlayerInput playerInput;

    public CrosshairUI crosshairCursor;

    public string currentControlScheme;

    public UIButtonManager buttomManager;

    public GameObject languageMenu;

    public GameObject startMenu;

    public List<string> languageOptions = new List<string>();

    public TextMeshProUGUI languageOptionText;

    private bool isSelectingLanguage;

    private int currentLanguageIndex;

    private void Start()
    {
        // The first call is swallowed by ignoreFirstUpdateControlScheme, so this call changes
        // nothing.
        UpdateControlScheme();
        MenuMusicManager.instance.StartMenuMusic();

        if (SettingsManager.instance.IsLanguageAlreadySelected())
        {
            isSelectingLanguage = false;

            languageMenu.SetActive(false);
            startMenu.SetActive(true);
        }
        else
        {
            isSelectingLanguage = true;

            languageMenu.SetActive(true);
            startMenu.SetActive(false);
        }

        SettingsManager.instance.CheckLanguageSetting();
        SettingsManager.instance.CheckAspectRatio();
    }

    /// <summary>
    /// Starts true, so the first UpdateControlScheme call, made from Start, only clears it; later
    /// calls read the active scheme from playerInput and pass it to the button manager and the
    /// cursor.
    /// </summary>
    private bool ignoreFirstUpdateControlScheme = true;

    public void UpdateControlScheme()
    {
        if (ignoreFirstUpdateControlScheme)
        {
            ignoreFirstUpdateControlScheme = false;
            return;
        }

        currentControlScheme = playerInput.currentControlScheme;
        buttomManager.AdaptUIForControlScheme(currentControlScheme);
        crosshairCursor.AdaptForControlScheme(currentControlScheme);
    }

    public override void OnSubmit(InputAction.CallbackContext context)
    {
        if (isChangingScene)
        {
            return;
        }

        if (!context.performed)
        {
            return;
        }

        // While the language panel is open, submit confirms the language instead of clicking a
        // menu option.
        if (isSelectingLanguage)
        {
            SelectLanguage();
            return;
        }

        options[currentIndex].OnClick();
    }

    public void StartGame()
    {
        if (isChangingScene)
        {
            return;
        }

        // Set before the coroutine starts, so a second press during the transition returns at the
        // guard above.
        isChangingScene = true;
        StartCoroutine(StartGameRoutine());
    }

    public void GoToSettings()
    {
        if (isChangingScene)
        {
            return;
        }

        isChangingScene = true;
        StartCoroutine(GoToSettingsRoutine());
    }

    public void ShowCredits()
    {
        if (isChangingScene)
        {
            return;
        }

        isChangingScene = true;
        StartCoroutine(GoToCreditsRoutine());
    }

    public void ExitGame()
    {
        // Application.Quit has no effect when running inside the editor.
        Application.Quit();
    }

    public void OnGoToPatchNotes(InputAction.CallbackContext context)
    {
        if (isChangingScene)
        {
            return;
        }

        // Acts only on the performed phase, so one press opens the page once.
        if (context.performed)
        {
            OpenPatchNotes();
        }
    }

    public void OnGoToDiscordLink(InputAction.CallbackContext context)
    {
        if (isChangingScene)
        {
            return;
        }

        if (context.performed)
        {
            OpenDiscord();
        }
    }

    public void OnGoToWishlist(InputAction.CallbackContext context)
    {
        if (isChangingScene)
        {
            return;
        }

        if (context.performed)
        {
            OpenWishlist();
        }
    }

    public void OpenWishlist()
    {
        // Opens a fixed store page in the default browser.
        Application.OpenURL("https://store.steampowered.com/app/2137760/Crafty_Survivors/");
    }

    public void OpenPatchNotes()
    {
        Application.OpenURL("https://steamcommunity.com/app/2137760/eventcomments/");
    }

    public void OpenDiscord()
    {
        Application.OpenURL("https://discord.com/invite/tfZjTbdEQ9");
    }

    private IEnumerator StartGameRoutine()
    {
        soundEffectsManager.PlaySound("event:/SFX/UI/MainMenu_StartGame");

        sceneTransitionManager.PerformFadeIn();

        // Polls once per frame until the transition manager stops reporting a transition, then
        // loads the scene.
        while (sceneTransitionManager.isTransitioning)
        {
            yield return null;
        }

        SceneManager.LoadScene("AreaSelection");
    }

    private IEnumerator GoToSettingsRoutine()
    {
        sceneTransitionManager.PerformFadeIn();

        while (sceneTransitionManager.isTransitioning)
        {
            yield return null;
        }

        SceneManager.LoadScene("SettingsScreen");
    }

    private IEnumerator GoToCreditsRoutine()
    {
        sceneTransitionManager.PerformFadeIn();

        while (sceneTransitionManager.isTransitioning)
        {
            yield return null;
        }

        SceneManager.LoadScene("CreditsScreen");
    }

    public override void MoveCursorUp()
    {
        if (!isSelectingLanguage)
        {
            // Set before SetSelectedOption runs, so that call already sees the flag set.
            selectedByGamepad = true;

            // Wraps around: with 4 options, up from index 0 goes to 3.
            if (currentIndex - 1 < 0)
            {
                SetSelectedOption(options.Count - 1);
            }
            else
            {
                SetSelectedOption(currentIndex - 1);
            }

            soundEffectsManager.PlaySound("event:/SFX/UI/MainMenu_HoverUp");
        }
    }

    public override void MoveCursorDown()
    {
        if (!isSelectingLanguage)
        {
            selectedByGamepad = true;

            if (currentIndex + 1 >= options.Count)
            {
                SetSelectedOption(0);
            }
            else
            {
                SetSelectedOption(currentIndex + 1);
            }

            soundEffectsManager.PlaySound("event:/SFX/UI/MainMenu_HoverDown");
        }
    }

    public override void MoveCursorLeft()
    {
        if (isSelectingLanguage)
        {
            // Steps back with wraparound; with 3 languages, index 0 becomes 2.
            currentLanguageIndex--;

            if (currentLanguageIndex < 0)
            {
                currentLanguageIndex = languageOptions.Count - 1;
            }

            languageOptionText.text = languageOptions[currentLanguageIndex];
            // The language is applied at once but saved only when SelectLanguage runs on submit.
            SettingsManager.instance.SetLanguage(currentLanguageIndex);
        }
    }

    public override void MoveCursorRight()
    {
        if (isSelectingLanguage)
        {
            currentLanguageIndex++;

            if (currentLanguageIndex > languageOptions.Count - 1)
            {
                currentLanguageIndex = 0;
            }

            languageOptionText.text = languageOptions[currentLanguageIndex];
            SettingsManager.instance.SetLanguage(currentLanguageIndex);
        }
    }

    public void SelectLanguage()
    {
        // Saves the language set by the last left or right move, then swaps to the start menu;
        // isSelectingLanguage turning false hands up and down back to the menu.
        SettingsManager.instance.SaveLanguage();

        isSelectingLanguage = false;

        languageMenu.SetActive(false);
        startMenu.SetActive(true);
    }
}
