/*
 * Holds one CharacterSkill for a chest display: UpdateInfo stores it and shows its sprite at
 * native size, and the getters read name, level, tree prefab and description from that stored
 * skill, so UpdateInfo must run before any getter.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ChestSkillHolder : MonoBehaviour
{
    public Image skillIcon;
    [SerializeField]
    private CharacterSkill skillInfo;

    public void UpdateInfo(CharacterSkill skill)
    {
        skillInfo = skill;

        skillIcon.sprite = skillInfo.GetSkillSprite();
        skillIcon.SetNativeSize();
    }

    public string GetSkillDescription()
    {
        // Weapon upgrade, special and dodge skills use description levelToDisplayInLevelUpUI minus
        // 2; gold, material, random stat and instant heal skills always use entry 0; every other
        // type uses minus 1. A display level of 3 gives entry 1, 0 or 2.
        if(skillInfo.skillType == SkillType.WeaponUpgrade ||
            skillInfo.skillType == SkillType.SpecialSkill ||
            skillInfo.skillType == SkillType.DodgeSkill)
        {
            return skillInfo.GetLevelDescription(skillInfo.levelToDisplayInLevelUpUI - 2);
        }
        else if(skillInfo.skillType == SkillType.GoldSkill ||
            skillInfo.skillType == SkillType.MaterialSkill ||
            skillInfo.skillType == SkillType.RandomStatSkill ||
            skillInfo.skillType == SkillType.InstantHealSkill)
        {
            return skillInfo.GetLevelDescription(0);
        }

        return skillInfo.GetLevelDescription(skillInfo.levelToDisplayInLevelUpUI - 1);
    }

    public string GetSkillName()
    {
        return skillInfo.skillNameLocalizedString.GetLocalizedString();
    }

    public int GetSkillLevel()
    {
        return skillInfo.levelToDisplayInLevelUpUI;
    }

    public GameObject GetSkillTreeInfo()
    {
        return skillInfo.skillTreeInfoPrefab;
    }

    public CharacterSkill GetSkillInfo()
    {
        return skillInfo;
    }
}
