using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.InputSystem;
using TMPro;
using FMODUnity;
using FMOD.Studio;
using UnityEngine.InputSystem.Users;
using UnityEngine.InputSystem.Controls;
using UnityEngine.InputSystem.DualShock;
using UnityEngine.InputSystem.XInput;

// Class
public class TutorialInGameUIManager : MonoBehaviour
{
    // Pages
    public List<GameObject> pages = new List<GameObject>();

    // Components and Game Objects
    public Animator animator;
    public SoundEffectsManager soundEffectsManager;
    public TextMeshProUGUI pageNumberText;
    public bool isInVillage;
    public VillageManager villageManager;
    public UIButtonManager uiButtonManager;

    // Info
    private int currentPage;
    private bool isChangingScene;
    private bool isHiding;

    // Start Method
    void Start()
    {
        // Page Number
        pageNumberText.text = (currentPage + 1).ToString() + "/" + pages.Count.ToString();

        // Adapt UI for Control Scheme
        if (isInVillage)
        {
            // In the village the control scheme comes from the village manager; elsewhere the
            // button manager picks it itself.
            uiButtonManager.AdaptUIForControlScheme(villageManager.currentControlScheme);
        }
        else
        {
            uiButtonManager.AdaptUIForControlScheme();
        }
    }

    // Update Method
    void Update()
    {

    }

    // Show Menu Method
    public void ShowMenu()
    {
        // Activating first matters because an inactive object's Animator cannot play; the flag
        // blocks input until the Show animation calls TransitionFinished.
        gameObject.SetActive(true);
        // Start Transition
        isChangingScene = true;
        // Animation
        animator.Play("Show");
    }

    // Hide
    public void HideMenu()
    {
        // If the transition has not ended
        if (isChangingScene == true)
        {
            // Do nothing
            return;
        }

        // Start Transition
        isChangingScene = true;
        // Start hiding
        isHiding = true;
        // Animation
        animator.Play("Hide");
    }

    // Transition Finished Method
    public void TransitionFinished()
    {
        // Intended to be called by an animation event at the end of both Show and Hide; without
        // that call the menu stays locked and ignores all input.
        isChangingScene = false;
        // Only a finished Hide tears the menu down; a finished Show just unlocks input.
        if (isHiding == true)
        {
            // Gameplay UI
            if (isInVillage)
            {
                villageManager.TutorialClosed();
            }
            else
            {
                GameplayUIManager.instance.TutorialClosed();
            }
            isHiding = false;
            // The menu destroys itself, so ShowMenu cannot reopen this instance after it hides.
            Destroy(gameObject);
        }
    }

    // Methods

    // Move Cursor Left
    public virtual void MoveCursorLeft()
    {
        // If there is more than one page
        if (pages.Count > 1)
        {
            // FMOD Sound
            soundEffectsManager.PlaySound("event:/SFX/UI/MainMenu_HoverLeft");
            // Hide the current page
            pages[currentPage].SetActive(false);
            // Go to the previous page
            currentPage--;
            // Cap the current page
            if (currentPage < 0)
            {
                // Clamping keeps the first page visible, but the turn sound still plays even when
                // the page does not change.
                currentPage = 0;
            }
            // Enable the new page 
            pages[currentPage].SetActive(true);
            // Page Number
            pageNumberText.text = (currentPage + 1).ToString() + "/" + pages.Count.ToString();
        }
    }

    // Move Cursor Right
    public virtual void MoveCursorRight()
    {
        // If there is more than one page
        if (pages.Count > 1)
        {
            // FMOD Sound
            soundEffectsManager.PlaySound("event:/SFX/UI/MainMenu_HoverRight");
            // Hide the current page
            pages[currentPage].SetActive(false);
            // Go to the next page
            currentPage++;
            // Cap the current page
            if (currentPage >= pages.Count)
            {
                // Clamping at the last page; pages do not wrap around.
                currentPage = pages.Count - 1;
            }
            // Enable the new page 
            pages[currentPage].SetActive(true);
            // Page Number
            pageNumberText.text = (currentPage + 1).ToString() + "/" + pages.Count.ToString();
        }
    }

    // Input System

    // On Turn Page Left Input
    public void OnTurnPageLeft(InputAction.CallbackContext context)
    {
        // If the transition has not ended
        if (isChangingScene == true)
        {
            // Do nothing
            return;
        }

        // If the button is pressed
        if (context.performed)
        {
            // Acting only on performed ignores the started and canceled phases, so one press turns
            // one page.
            MoveCursorLeft();
        }
    }

    // On Turn Page Right Input
    public void OnTurnPageRight(InputAction.CallbackContext context)
    {
        // If the transition has not ended
        if (isChangingScene == true)
        {
            // Do nothing
            return;
        }

        // If the button is pressed
        if (context.performed)
        {
            MoveCursorRight();
        }
    }

    // On Cancel Input
    public virtual void OnCancel(InputAction.CallbackContext context)
    {
        // If the transition has not ended
        if (isChangingScene == true)
        {
            // Do nothing
            return;
        }

        // If the button is pressed
        if (context.performed)
        {
            // Cancel is the only input path that hides the menu, and it is ignored while a
            // transition is running.
            HideMenu();
            // FMOD Sound
            soundEffectsManager.PlaySound("event:/SFX/UI/MainMenu_Return");
        }
    }
}
