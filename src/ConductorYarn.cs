/*
 * Weapon skill that runs the base WeaponSkill application, then treats the current weapon as a
 * YarnBall and sets its electric burst size multiplier to the value configured for the skill's
 * current level. Levels 1 to 5 each map to one field, and any other level leaves the multiplier as
 * it was.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "ConductorYarn", menuName = "SmithingSystem/ConductorYarn")]
public class ConductorYarn : WeaponSkill
{
    public float level1Increase;
    public float level2Increase;
    public float level3Increase;
    public float level4Increase;
    public float level5Increase;

    public override void ApplySkillEffect(CharacterStats _characterStats, Weapon _currentWeapon)
    {
        base.ApplySkillEffect(_characterStats, _currentWeapon);

        YarnBall _yarnBall = _currentWeapon as YarnBall;

        // The chosen value replaces the multiplier rather than adding to it, so only the current
        // level's field matters.
        switch (currentLevel)
        {
            case 1:
                _yarnBall.SetElectricBurstSizeMultiplier(level1Increase);
                break;

            case 2:
                _yarnBall.SetElectricBurstSizeMultiplier(level2Increase);
                break;

            case 3:
                _yarnBall.SetElectricBurstSizeMultiplier(level3Increase);
                break;

            case 4:
                _yarnBall.SetElectricBurstSizeMultiplier(level4Increase);
                break;

            case 5:
                _yarnBall.SetElectricBurstSizeMultiplier(level5Increase);
                break;

            default:
                break;
        }
    }

}
