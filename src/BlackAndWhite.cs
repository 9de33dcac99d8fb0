/*
 * Passive that ties two other active skills together. When learned, it finds them among the active
 * skills by ID, stores references to them and cuts both cooldowns by 0.2. Its later level-ups
 * raise their damage at level 2 and their use counts at level 3.
 */
using System.Collections.Generic;
using UnityEngine;

public class BlackAndWhite : CharacterSkill
{
    public int peppercornPoofID;
    public int saltRainID;
    private PeppercornPoof peppercornPoofSkill;
    private SaltRain saltRainSkill;

    /// <summary>
    /// Uses the references stored by ApplySkillEffect, so that method must run before the first
    /// level-up.
    /// </summary>
    public override void LevelUpSkill()
    {
        base.LevelUpSkill();

        if (currentLevel == 2)
        {
            peppercornPoofSkill.IncreaseSkillDamage(0.2f);
            saltRainSkill.IncreaseSkillDamage(0.2f);
        }
        else if (currentLevel == 3)
        {
            peppercornPoofSkill.IncreaseNumberOfUses(2);
            saltRainSkill.IncreaseAmountOfSaltRains(1);
        }
    }

    public override void ApplySkillEffect(CharacterStats _characterStats, Weapon _currentWeapon, List<CharacterSkill> _activeSkills)
    {
        foreach (CharacterSkill skillAux in _activeSkills)
        {
            if (skillAux != null)
            {
                if (skillAux.skillID == peppercornPoofID)
                {
                    peppercornPoofSkill = skillAux as PeppercornPoof;
                }
                else if (skillAux.skillID == saltRainID)
                {
                    saltRainSkill = skillAux as SaltRain;
                }
            }
        }

        peppercornPoofSkill.IncreaseSkillCooldownReduction(0.2f);
        saltRainSkill.IncreaseSkillCooldownReduction(0.2f);
    }
}
