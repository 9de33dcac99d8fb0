/*
 * Skill asset that, applied to a Vial weapon, turns on its self-targeted vial and sets how many
 * thrown vials it takes to trigger one, picked from three level-specific amounts.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "DiscardSolution", menuName = "SmithingSystem/DiscardSolution")]
public class DiscardSolution : WeaponSkill
{
    public int level1Amount;
    public int level2Amount;
    public int level3Amount;
    public override void ApplySkillEffect(CharacterStats _characterStats, Weapon _currentWeapon)
    {
        base.ApplySkillEffect(_characterStats, _currentWeapon);

        Vial vial = _currentWeapon as Vial;

        // Levels outside 1 to 3 leave the weapon unchanged.
        if(currentLevel == 1)
        {
            vial.SetDiscardSolutionAttackAmount(level1Amount);
        }
        else if(currentLevel == 2)
        {
            vial.SetDiscardSolutionAttackAmount(level2Amount);
        }
        else if(currentLevel == 3)
        {
            vial.SetDiscardSolutionAttackAmount(level3Amount);
        }
    }
}
