/*
 * Tooltip that shows a passive skill's name and description. ShowTooltip and HideTooltip only
 * toggle its GameObject.
 */
using TMPro;
using UnityEngine;

public class PassiveSkillTooltip : MonoBehaviour
{
    public TextMeshProUGUI skillName;
    public TextMeshProUGUI skillDescription;

    public void UpdateTooltip(string _skillName, string _skillDescription)
    {
        skillName.text = _skillName;
        skillDescription.text = _skillDescription;
    }

    public void ShowTooltip()
    {
        gameObject.SetActive(true);
    }

    public void HideTooltip()
    {
        gameObject.SetActive(false);
    }
}
