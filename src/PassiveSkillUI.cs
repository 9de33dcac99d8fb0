/*
 * One passive skill icon. It stores the skill's localized name and description, its skillID, and
 * index, its position in the manager's list. Hover calls pass index to GameplayUIManager. A left
 * click in localization mode reports skillID instead.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Localization;
using UnityEngine.UI;

public class PassiveSkillUI : MonoBehaviour, IPointerClickHandler
{
    public Image skillImage;
    public TMPro.TextMeshProUGUI skillLevelText;

    public LocalizedString skillName;
    public LocalizedString skillDescription;
    public int skillID;
    /// <summary>
    /// Set by PassiveSkillsUIManager.AddPassiveSkillUI to this icon's position in its list.
    /// </summary>
    public int index;

    public void ShowSkillTooltip()
    {
        GameplayUIManager.instance.ShowPassiveSkillTooltip(index);
    }

    public void HideSkillTooltip()
    {
        GameplayUIManager.instance.HidePassiveSkillTooltip();
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (eventData.button != PointerEventData.InputButton.Left)
            return;

        if (StageManager.instance.isLocalizationMode)
        {
            GameplayUIManager.instance.DefineLocalizationSkillSelected(skillID);
        }
    }
}
