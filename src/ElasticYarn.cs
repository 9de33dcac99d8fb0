/*
 * Weapon skill that gives the equipped YarnBall extra bounces, using the amount configured for the
 * current level 1 to 3.
 */
using UnityEngine;

public class ElasticYarn : WeaponSkill
{
    public int level1Increase;
    public int level2Increase;
    public int level3Increase;

    public override void ApplySkillEffect(CharacterStats _characterStats, Weapon _currentWeapon)
    {
        base.ApplySkillEffect(_characterStats, _currentWeapon);

        YarnBall _yarnBall = _currentWeapon as YarnBall;

        // IncreaseBounceAmount adds to bouncingTimes, so each application stacks with earlier ones
        // and with the weapon's own level bonuses.
        switch (currentLevel)
        {
            case 1:
                _yarnBall.IncreaseBounceAmount(level1Increase);
                break;

            case 2:
                _yarnBall.IncreaseBounceAmount(level2Increase);
                break;

            case 3:
                _yarnBall.IncreaseBounceAmount(level3Increase);
                break;

            default:
                break;
        }
    }

}
