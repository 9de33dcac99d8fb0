/*
 * Drives a horizontal row of SettingsUIOption entries with one selector object. SetHoveredOption
 * moves the selector onto an option, MoveCursorLeft and MoveCursorRight step through the row with
 * wraparound, and OnSubmit clicks the current entry, which ends in SelectOption recoloring the
 * row.
 */
using System.Collections.Generic;
using UnityEngine;

public class SettingsMenuUIOptionManager : MonoBehaviour
{
	[Header("Components")]
	public GameObject selector;

	public SoundEffectsManager soundEffectsManager;

	public List<SettingsUIOption> options = new List<SettingsUIOption>();

	protected int currentIndex;

	protected bool selectedByGamepad = true;

	void Start()
	{
		// Starting at -1 lets the SetHoveredOption(0) call pass its same-index check and place the
		// selector on the first option.
		currentIndex = -1;
		SetHoveredOption(0);
	}

	public void ResetSelectedIndex()
	{
		// Only the index changes; the selector position and text colors stay as they were.
		currentIndex = 0;
	}

	public virtual void SetHoveredOption(int index)
	{
		if (currentIndex == index)
		{
			return;
		}

		if (currentIndex == -1)
		{
			currentIndex = 0;
		}

		options[currentIndex].ToggleHover(false);

		currentIndex = index;

		selector.transform.position = new Vector3(options[currentIndex].transform.position.x,
			options[currentIndex].transform.position.y, 0);
	}

	public virtual void MoveCursorUp()
	{

	}

	public virtual void MoveCursorDown()
	{

	}

	public virtual void MoveCursorLeft()
	{
		selectedByGamepad = true;

		// Wraps around: with 3 options, left from 0 goes to 2, and right from 2 goes back to 0.
		if (currentIndex - 1 < 0)
		{
			SetHoveredOption(options.Count - 1);
		}
		else
		{
			SetHoveredOption(currentIndex - 1);
		}
	}

	public virtual void MoveCursorRight()
	{
		selectedByGamepad = true;

		if (currentIndex + 1 >= options.Count)
		{
			SetHoveredOption(0);
		}
		else
		{
			SetHoveredOption(currentIndex + 1);
		}
	}

	public void ToggleSelector(bool isActive)
	{
		selector.SetActive(isActive);
	}

	public void OnSubmit()
	{
		options[currentIndex].OnClick();
	}

	public virtual void SelectOption(int optionIndex)
	{
		for (int i = 0; i < options.Count; i++)
		{
			if (i == optionIndex)
			{
				options[i].SelectSetting();
			}
			else
			{
				options[i].RemoveSettingSelection();
			}
		}
	}
}
