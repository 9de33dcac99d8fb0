/*
 * Fills and shows a skill tooltip. UpdateTooltip writes the name, the description, the damage and
 * the cooldown into the text fields, and adds a level suffix to the name when the skill has more
 * than one level. ShowTooltip then activates the panel and rebuilds its layout at once, so the
 * panel fits the new text. UpdateTooltip should therefore run before ShowTooltip.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ActiveSkillTooltip : MonoBehaviour
{
    public TextMeshProUGUI skillName, skillDescription, skillDamageText, skillCooldownText;
    public RectTransform damageTextTransform, cooldownTextTransform, skillDamageAndTextParentTransform;

    public void UpdateTooltip(
        string _skillName, int skillLevel, string _skillDescription, int skillDamage, float skillCooldown, bool hasMoreThanOneLevel)
    {
        if (hasMoreThanOneLevel)
        {
            // For example, "Fireball" at level 2 shows as "Fireball - Lv 2".
            skillName.text = _skillName + " - Lv " + skillLevel;
        }
        else
        {
            skillName.text = _skillName;
        }

        skillDescription.text = _skillDescription;

        // A damage of zero hides both the damage text and its container, so skills that deal no
        // damage show no damage row.
        if (skillDamage == 0)
        {
            skillDamageText.gameObject.SetActive(false);
            damageTextTransform.gameObject.SetActive(false);
        }
        else
        {
            skillDamageText.gameObject.SetActive(true);
            damageTextTransform.gameObject.SetActive(true);
            skillDamageText.text = skillDamage.ToString();
        }
        // F1 keeps one decimal, so 2.5 shows as "2.5s" and 3 shows as "3.0s".
        skillCooldownText.text = skillCooldown.ToString("F1") + "s";
    }

    public void ShowTooltip()
    {
        gameObject.SetActive(true);
        // The inner groups are rebuilt first and their shared parent last, right after activation,
        // so sizes match the new text in this frame.
        LayoutRebuilder.ForceRebuildLayoutImmediate(damageTextTransform);
        LayoutRebuilder.ForceRebuildLayoutImmediate(cooldownTextTransform);
        LayoutRebuilder.ForceRebuildLayoutImmediate(skillDamageAndTextParentTransform);
    }

    public void HideTooltip()
    {
        gameObject.SetActive(false);
    }
}
