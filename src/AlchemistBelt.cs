/*
 * Passive skill that calls ApplyAlchemistBelt on four specific skills, found by ID, both among the
 * active skills and on each skill added later.
 */
using System.Collections.Generic;
using UnityEngine;

public class AlchemistBelt : CharacterSkill
{
    public int incendiaryCompoundID;
    public int noxiousMiasmaID;
    public int adhesiveSolutionID;
    public int sappingManusID;
    public override void ApplySkillEffect(CharacterStats _characterStats, Weapon _currentWeapon, List<CharacterSkill> _activeSkills)
    {
        foreach (CharacterSkill activeSkill in _activeSkills)
        {
            // Empty skill slots are skipped.
            if (activeSkill != null)
            {
                // The cast relies on the ID matching its type; a mismatched ID gives null and the
                // call throws.
                if (activeSkill.skillID == incendiaryCompoundID)
                {
                    (activeSkill as IncendiaryCompound).ApplyAlchemistBelt();
                }
                else if (activeSkill.skillID == noxiousMiasmaID)
                {
                    (activeSkill as NoxiousMiasma).ApplyAlchemistBelt();
                }
                else if (activeSkill.skillID == sappingManusID)
                {
                    (activeSkill as SappingManus).ApplyAlchemistBelt();
                }
                else if (activeSkill.skillID == adhesiveSolutionID)
                {
                    (activeSkill as AdhesiveSolution).ApplyAlchemistBelt();
                }
            }
        }
    }
    public override void ApplySkillEffectToNewSkill(CharacterSkill skill)
    {
        // Same ID dispatch as above, for a single newly added skill, which must not be null.
        if (skill.skillID == incendiaryCompoundID)
        {
            (skill as IncendiaryCompound).ApplyAlchemistBelt();
        }
        else if (skill.skillID == noxiousMiasmaID)
        {
            (skill as NoxiousMiasma).ApplyAlchemistBelt();
        }
        else if (skill.skillID == sappingManusID)
        {
            (skill as SappingManus).ApplyAlchemistBelt();
        }
        else if (skill.skillID == adhesiveSolutionID)
        {
            (skill as AdhesiveSolution).ApplyAlchemistBelt();
        }
    }
}
