/*
 * Main menu controller that opens on a language picker before showing the start menu. While
 * picking, left and right cycle through languageOptions, apply each choice at once through
 * SettingsManager, and submit saves it and swaps the two menu objects. After that, the inherited
 * option list takes over: up and down wrap around it and submit clicks the current option. Each
 * scene change sets the shared isChangingScene flag, plays the fade, waits for it to finish and
 * then loads the target scene. Later input is ignored through that same flag.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LocalizationQAManager : MenuUIOptionManager
{
    public PlayerInput playerInput;
    public CrosshairUI crosshairCursor;

    public string currentControlScheme;

    public UIButtonManager buttomManager;

    public List<string> languageOptions = new List<string>();
    public GameObject languageMenu;
    public GameObject startMenu;
    public TextMeshProUGUI languageOptionText;
    /// <summary>
    /// True from Start until SelectLanguage runs, and it decides which input the cursor and submit
    /// methods handle.
    /// </summary>
    private bool isSelectingLanguage;
    private int currentLanguageIndex;

    private void Start()
    {
        UpdateControlScheme();
        isSelectingLanguage = true;
        languageMenu.SetActive(true);
        startMenu.SetActive(false);
        MenuMusicManager.instance.StartMenuMusic();
        SettingsManager.instance.CheckAspectRatio();
    }

    /// <summary>
    /// The first call of UpdateControlScheme only clears this flag. When Start makes that first
    /// call, the UI is adapted only on later calls.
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
            return;

        // Only the performed phase counts, so one press submits once.
        if (!context.performed)
            return;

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
            return;

        // Set before the coroutine starts, so repeated clicks during the fade start no second
        // transition. It is not reset, because the scene is replaced.
        isChangingScene = true;
        StartCoroutine(StartGameRoutine());
    }

    public void GoToSettings()
    {
        if (isChangingScene)
            return;

        isChangingScene = true;
        StartCoroutine(GoToSettingsRoutine());
    }

    public void ShowCredits()
    {
        if (isChangingScene)
            return;

        isChangingScene = true;
        StartCoroutine(GoToCreditsRoutine());
    }

    public void ExitGame()
    {
        Application.Quit();
    }

    #region UI Selection

    public override void MoveCursorUp()
    {
        // Ignored while picking a language. Otherwise this wraps: with four options at index 0, up
        // selects index 3.
        if (!isSelectingLanguage)
        {
            selectedByGamepad = true;
            if (currentIndex - 1 < 0)
                SetSelectedOption(options.Count - 1);
            else
                SetSelectedOption(currentIndex - 1);

            soundEffectsManager.PlaySound("event:/SFX/UI/MainMenu_HoverUp");
        }
    }

    public override void MoveCursorDown()
    {
        if (!isSelectingLanguage)
        {
            selectedByGamepad = true;
            if (currentIndex + 1 >= options.Count)
                SetSelectedOption(0);
            else
                SetSelectedOption(currentIndex + 1);

            soundEffectsManager.PlaySound("event:/SFX/UI/MainMenu_HoverDown");
        }
    }

    public override void MoveCursorLeft()
    {
        if (isSelectingLanguage)
        {
            // Wraps backwards: at index 0 with three languages, left gives index 2. Needs
            // languageOptions to be non-empty. Each step applies the language right away as a
            // preview, and only SelectLanguage saves it.
            currentLanguageIndex--;
            if (currentLanguageIndex < 0)
            {
                currentLanguageIndex = languageOptions.Count - 1;
            }
            languageOptionText.text = languageOptions[currentLanguageIndex];
            SettingsManager.instance.SetLanguage(currentLanguageIndex);
        }
    }

    public override void MoveCursorRight()
    {
        if (isSelectingLanguage)
        {
            // Wraps forwards: at the last index, right returns to 0.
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
        // Persists the language last applied by the left and right moves, then ends language mode
        // for good.
        SettingsManager.instance.SaveLanguage();
        isSelectingLanguage = false;
        languageMenu.SetActive(false);
        startMenu.SetActive(true);
    }

    #endregion

    public void OnGoToPatchNotes(InputAction.CallbackContext context)
    {
        if (isChangingScene)
            return;

        // Opens an external page in the browser, only on the performed phase.
        if (context.performed)
            OpenPatchNotes();
    }

    public void OnGoToWishlist(InputAction.CallbackContext context)
    {
        if (isChangingScene)
            return;

        if (context.performed)
            OpenWishlist();
    }

    public void OpenWishlist()
    {
        Application.OpenURL("https://store.steampowered.com/app/2137760/Crafty_Survivors/");
    }

    public void OpenPatchNotes()
    {
        Application.OpenURL("https://steamcommunity.com/app/2137760/eventcomments/");
    }


    private IEnumerator StartGameRoutine()
    {
        soundEffectsManager.PlaySound("event:/SFX/UI/MainMenu_StartGame");
        // start scene change animation
        sceneTransitionManager.PerformFadeIn();
        // Polls once per frame until the fade started above reports it has finished, and only then
        // loads the scene.
        while (sceneTransitionManager.isTransitioning)
        {
            yield return null;
        }

        SceneManager.LoadScene("AreaSelectionLocalization");
    }

    private IEnumerator GoToSettingsRoutine()
    {
        // start scene change animation
        sceneTransitionManager.PerformFadeIn();
        while (sceneTransitionManager.isTransitioning)
        {
            yield return null;
        }

        SceneManager.LoadScene("SettingsScreen");
    }

    private IEnumerator GoToCreditsRoutine()
    {
        // start scene change animation
        sceneTransitionManager.PerformFadeIn();
        while (sceneTransitionManager.isTransitioning)
        {
            yield return null;
        }

        SceneManager.LoadScene("CreditsScreen");
    }

}
