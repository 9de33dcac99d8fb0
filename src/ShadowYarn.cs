/*
 * Weapon skill that turns the equipped YarnBall's end-of-path explosion into a shadow explosion.
 * It sets the explosion's extra damage fraction to the value for the current level 1 to 5, and
 * other levels change nothing.
 */
using UnityEngine;

public class ShadowYarn : WeaponSkill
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

        // SetShadowYarnDamageBonus also sets the shadow flag, and each level's value replaces the
        // previous one; e.g. 0.5 makes a 10 damage explosion deal 10 + ceil(5) = 15.
        switch (currentLevel)
        {
            case 1:
                _yarnBall.SetShadowYarnDamageBonus(level1Increase);
                break;

            case 2:
                _yarnBall.SetShadowYarnDamageBonus(level2Increase);
                break;

            case 3:
                _yarnBall.SetShadowYarnDamageBonus(level3Increase);
                break;

            case 4:
                _yarnBall.SetShadowYarnDamageBonus(level4Increase);
                break;

            case 5:
                _yarnBall.SetShadowYarnDamageBonus(level5Increase);
                break;

            default:
                break;
        }
    }

}
