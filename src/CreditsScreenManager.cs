/*
 * Runs the credits screen and its exit back to the starting screen, or to the localization QA
 * scene when that mode is active. isChangingScene starts true, so back input is ignored until
 * TransitionFinished clears it. Leaving plays a sound, starts a fade and waits for it to end
 * before loading the scene. UpdateControlScheme skips its first call, the one from Start, and
 * otherwise adapts buttons and cursor to the active PlayerInput scheme.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.InputSystem;

public class CreditsScreenManager : MonoBehaviour
{
    public SceneTransitionManager sceneTransitionManager;
    public SoundEffectsManager soundEffectsManager;
    public PlayerInput playerInput;
    public UIButtonManager buttonManager;
    public CrosshairUI crosshairCursor;
    public string currentControlScheme;

    /// <summary>
    /// Starts true, so input is ignored until TransitionFinished clears it; set true again once
    /// leaving begins.
    /// </summary>
    private bool isChangingScene = true;
    /// <summary>
    /// Makes the Start call a no-op, so only later calls read the PlayerInput scheme.
    /// </summary>
    private bool ignoreFirstUpdateControlScheme = true;

    void Start()
    {
        UpdateControlScheme();
    }

    public void UpdateControlScheme()
    {
        if (ignoreFirstUpdateControlScheme)
        {
            ignoreFirstUpdateControlScheme = false;            
        }
        else
        {
            currentControlScheme = playerInput.currentControlScheme;

            buttonManager.AdaptUIForControlScheme(currentControlScheme);
            crosshairCursor.AdaptForControlScheme(currentControlScheme);
        }
    }

    public void OnGoBack(InputAction.CallbackContext context)
    {
        if(isChangingScene)
        {
            return;
        }

        // Only the performed phase counts, so one press does not fire again on its started or
        // canceled callbacks.
        if (context.performed)
        {
            GoBack();
        }
    }

    public void TransitionFinished()
    {
        isChangingScene = false;
    }

    public void GoBack()
    {
        if (!isChangingScene)
        {
            StartCoroutine(GoBackToStartingScreen());
        }
    }


    IEnumerator GoBackToStartingScreen()
    {
        soundEffectsManager.PlaySound("event:/SFX/UI/MainMenu_Return");

        // Set before the fade starts, so further back presses during the transition are ignored.
        isChangingScene = true;

        sceneTransitionManager.PerformFadeIn();

        // Polls once a frame until the fade ends, so the scene loads only once the screen is
        // covered.
        while (sceneTransitionManager.isTransitioning)
        {
            yield return null;
        }

        if (GameplayManager.instance.IsLocalizationModeActive())
        {            
            SceneManager.LoadScene("LocalizationQA", LoadSceneMode.Single);
        }
        else
        {
            SceneManager.LoadScene("StartingScreen", LoadSceneMode.Single);
        }        
    }
}
