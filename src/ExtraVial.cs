/// <summary>
/// Each application adds one vial to the equipped weapon, which must be a Vial.
/// </summary>
public class ExtraVial : WeaponSkill
{
    public override void ApplySkillEffect(CharacterStats _characterStats, Weapon _currentWeapon)
    {
        base.ApplySkillEffect(_characterStats, _currentWeapon);

        Vial vial = _currentWeapon as Vial;
        vial.IncreaseVialAmount(1);
    }
}
