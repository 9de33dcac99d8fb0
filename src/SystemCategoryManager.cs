/*
 * Runs the system category, whose options use plain-text labels and whose erase-data action opens
 * a nested panel driven by innerOptions[0]. While that panel is open, isEraseDataMenuSelected
 * sends submit and up and down to it, and isInsideSubmenu makes the settings screen forward cancel
 * here, so the panel closes without leaving the category. Left and right do nothing.
 */
using UnityEngine;
using TMPro;
using UnityEngine.InputSystem;
using UnityEngine.UI;

public class SystemCategoryManager : SettingsCategoryManager
{
	public GameObject noMenuSelectedPanel;

	public GameObject eraseDataMenu;

	private bool isEraseDataMenuSelected;

	public override void DefineCategoryInitialValues()
	{
		base.DefineCategoryInitialValues();

		// Opening the category always starts on the neutral panel with the erase panel hidden.
		isEraseDataMenuSelected = false;

		noMenuSelectedPanel.SetActive(true);
		eraseDataMenu.SetActive(false);

		isInitialized = true;
	}


	public override void SetSelectedOption(int index)
	{
		if (currentIndex == index)
		{
			return;
		}

		if (currentIndex == -1)
		{
			currentIndex = 0;
		}

		options[currentIndex].ToggleSelection(false);

		currentIndex = index;
		options[currentIndex].ToggleSelection(true);

		// Unlike the base category, the labels use the plain optionName and optionDescription
		// strings, and no inner selectors are toggled.
		optionNameText.text = options[currentIndex].GetComponent<SettingsOptionInfo>().optionName;
		optionDescriptionText.text = options[currentIndex].GetComponent<SettingsOptionInfo>().optionDescription;
		selector.transform.position = new Vector3(options[currentIndex].transform.position.x, options[currentIndex].transform.position.y, 0);
	}

	public void SelectEraseDataMenu()
	{
		if (!isEraseDataMenuSelected)
		{
            isEraseDataMenuSelected = true;
            isInsideSubmenu = true;

			noMenuSelectedPanel.SetActive(false);
			eraseDataMenu.SetActive(true);

			// Colors the first panel entry as chosen and moves the shared selector onto it.
			innerOptions[0].SelectOption(0);

			selector.transform.position = new Vector3(innerOptions[0].options[0].transform.position.x, innerOptions[0].options[0].transform.position.y, 0);
		}
	}

	public void GoBackToNoMenuSelected()
	{
		if (isEraseDataMenuSelected)
		{
            isEraseDataMenuSelected = false;
            isInsideSubmenu = false;

			noMenuSelectedPanel.SetActive(true);
			eraseDataMenu.SetActive(false);

            // Returns the selector to the category option that opened the panel.
            selector.transform.position = new Vector3(options[currentIndex].transform.position.x, options[currentIndex].transform.position.y, 0);
        }
	}

	public override void OnSubmit(InputAction.CallbackContext context)
	{
		if (context.performed)
		{
			if (isEraseDataMenuSelected)
			{
                innerOptions[0].OnSubmit();
            }
			else
			{
                options[currentIndex].OnClick();
            }
		}
	}

	public override void OnCancel(InputAction.CallbackContext context)
	{
        if (isChangingScene)
        {
            return;
        }

        if (context.performed && isEraseDataMenuSelected)
		{
			// Resetting the panel index to 0 keeps it in step with the first entry highlighted on
			// the next opening.
			innerOptions[0].ResetSelectedIndex();
			GoBackToNoMenuSelected();

			soundEffectsManager.PlaySound("event:/SFX/UI/MainMenu_Return");
		}
	}

	public override void MoveCursorUp()
	{
		selectedByGamepad = true;

        if (isEraseDataMenuSelected)
		{
			// The base SettingsMenuUIOptionManager versions of these moves are empty, so unless
			// innerOptions[0] overrides them, only the sound below plays.
			innerOptions[0].MoveCursorUp();
		}
		else
		{
			if (currentIndex - 1 < 0)
			{
				SetSelectedOption(options.Count - 1);
			}
			else
			{
				SetSelectedOption(currentIndex - 1);
			}
		}

		soundEffectsManager.PlaySound("event:/SFX/UI/MainMenu_HoverUp");
	}

	public override void MoveCursorDown()
	{
        selectedByGamepad = true;

        if (isEraseDataMenuSelected)
        {
            innerOptions[0].MoveCursorDown();
        }
		else
        {
            if (currentIndex + 1 >= options.Count)
            {
                SetSelectedOption(0);
            }
            else
            {
                SetSelectedOption(currentIndex + 1);
            }
        }

		soundEffectsManager.PlaySound("event:/SFX/UI/MainMenu_HoverDown");
	}

	/// <summary>
	/// The empty overrides stop the base category from passing left and right to innerOptions.
	/// </summary>
	public override void MoveCursorLeft()
	{

	}

	public override void MoveCursorRight()
	{

	}

	public void EraseSaveFile()
	{
		// Clears both the save file and the gameplay data, then closes the panel back to the
		// neutral state.
		SaveStateManager.instance.EraseSaveFile();

		GameplayManager.instance.EraseSavedData();

		innerOptions[0].ResetSelectedIndex();
		GoBackToNoMenuSelected();
    }
}
