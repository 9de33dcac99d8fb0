/*
 * Grants extra uses to the skill whose ID matches styleAndSubstanceID, one extra use per level of
 * this skill. ApplySkillEffectToNewSkill catches up on every level held when the target skill is
 * acquired. LevelUpSkill adds one for each later level-up to 2 or 3. Either way, the target ends
 * with three extra uses at level 3. Both paths do nothing in localization mode.
 */
using System.Collections.Generic;
using UnityEngine;

public class FlowyFabric : CharacterSkill
{
    //Public Variables
    public int styleAndSubstanceID;

    //Private Variables
    private StyleAndSubstance styleAndSubstanceSkill;

    public override void LevelUpSkill()
    {
        base.LevelUpSkill();

        if (StageManager.instance.isLocalizationMode)
        {
            return;
        }

        // Without the target skill there is no use count to raise yet.
        if (styleAndSubstanceSkill == null)
        {
            return;
        }

        if(currentLevel == 2)
        {
            // Levels gained before the target skill is found are covered in
            // ApplySkillEffectToNewSkill.
            styleAndSubstanceSkill.IncreaseNumberOfUses(1);
        }
        else if(currentLevel == 3)
        {
            styleAndSubstanceSkill.IncreaseNumberOfUses(1);
        }
    }

    /// <summary>
    /// Does nothing; this skill acts only by raising the target skill's use count.
    /// </summary>
    public override void ApplySkillEffect(CharacterStats _characterStats, Weapon _currentWeapon, List<CharacterSkill> _activeSkills)
    {
        
    }

    public override void ApplySkillEffectToNewSkill(CharacterSkill skill)
    {
        base.ApplySkillEffectToNewSkill(skill);

        if (StageManager.instance.isLocalizationMode)
        {
            return;
        }

        if (skill.skillID == styleAndSubstanceID)
        {
            styleAndSubstanceSkill = skill as StyleAndSubstance;

            // The catch-up adds as many uses as the current level. A level 2 skill gives 2 at
            // once, matching the 1 + 1 it would have collected through LevelUpSkill.
            if (currentLevel == 1)
            {
                styleAndSubstanceSkill.IncreaseNumberOfUses(1);
            }
            else if(currentLevel == 2)
            {
                styleAndSubstanceSkill.IncreaseNumberOfUses(2);
            }
            else if(currentLevel == 3)
            {
                styleAndSubstanceSkill.IncreaseNumberOfUses(3);
            }
        }
    }

}
