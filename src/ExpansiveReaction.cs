/*
 * Weapon skill asset that raises the equipped Vial's maximum skill size by the increase set for
 * the current level; the weapon must be a Vial.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "ExpansiveReaction", menuName = "SmithingSystem/ExpansiveReaction")]
public class ExpansiveReaction : WeaponSkill
{
    public float level1Increase;
    public float level2Increase;
    public float level3Increase;
    public override void ApplySkillEffect(CharacterStats _characterStats, Weapon _currentWeapon)
    {
        base.ApplySkillEffect(_characterStats, _currentWeapon);

        Vial vial = _currentWeapon as Vial;

        // Only the current level's amount is added per call; levels outside 1 to 3 add nothing.
        if(currentLevel == 1)
        {
            vial.IncreaseSkillSizeMax(level1Increase);
        }
        else if(currentLevel == 2)
        {
            vial.IncreaseSkillSizeMax(level2Increase);
        }
        else if(currentLevel == 3)
        {
            vial.IncreaseSkillSizeMax(level3Increase);
        }
    }
}
