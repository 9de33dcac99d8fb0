/*
 * Represents one clickable entry in a settings row. It reports hover and clicks to menuManager by
 * optionIndex, which must equal its position in that manager's options list, and shows being
 * chosen by swapping its text color.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using static UnityEngine.Rendering.DebugUI;

public class SettingsUIOption : MonoBehaviour
{
	[Header("Components")]
	public Color normalColor;

	public Color selectedColor;

	public UIOptionEvent onMyOwnEvent
	{
		set { uiOptionEvent = value; }
		get { return uiOptionEvent; }
	}

	[SerializeField]
	UIOptionEvent uiOptionEvent = new UIOptionEvent();

	public SettingsMenuUIOptionManager menuManager;

	public int optionIndex;

	protected TextMeshProUGUI optionText;

	void Awake()
	{
		optionText = GetComponent<TextMeshProUGUI>();
	}

	public virtual void ToggleHover(bool isActive)
	{
		if (isActive)
		{
			// Only activation is reported; ToggleHover(false) does nothing here.
			menuManager.SetHoveredOption(optionIndex);
		}
	}

	public void SelectSetting()
	{
		optionText.color = selectedColor;
	}

	public void RemoveSettingSelection()
	{
		optionText.color = normalColor;
	}

	public void OnClick()
	{
		// The option's own event runs before the row is recolored to mark it chosen.
		TriggerUIOptionEvent();
		menuManager.SelectOption(optionIndex);
	}

	public void TriggerUIOptionEvent()
	{
		onMyOwnEvent.Invoke();
	}
}
