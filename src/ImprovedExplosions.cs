/// <summary>
/// Weapon skill that adds the increase set for the current level, from level1Increase to
/// level5Increase, to the equipped Vial's explosion size multiplier; the weapon must be a Vial.
/// Each call adds only one level's value, so at level 3 only level3Increase is applied, and levels
/// outside 1 to 5 change nothing.
/// </summary>
public class ImprovedExplosions : WeaponSkill
{
    public float level1Increase;
    public float level2Increase;
    public float level3Increase;
    public float level4Increase;
    public float level5Increase;
    public override void ApplySkillEffect(CharacterStats _characterStats, Weapon _currentWeapon)
    {
        base.ApplySkillEffect(_characterStats, _currentWeapon);

        Vial vial = _currentWeapon as Vial;

        if (currentLevel == 1)
        {
            vial.IncreaseExplosionSizeMultiplier(level1Increase);
        }
        else if (currentLevel == 2)
        {
            vial.IncreaseExplosionSizeMultiplier(level2Increase);
        }
        else if (currentLevel == 3)
        {
            vial.IncreaseExplosionSizeMultiplier(level3Increase);
        }
        else if (currentLevel == 4)
        {
            vial.IncreaseExplosionSizeMultiplier(level4Increase);
        }
        else if (currentLevel == 5)
        {
            vial.IncreaseExplosionSizeMultiplier(level5Increase);
        }
    }
}
