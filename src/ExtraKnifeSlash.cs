/*
 * A weapon skill that first runs the base skill logic and then asks the chef knife for one more
 * slash each time it is applied, whatever its level. The current weapon must be a ChefKnife.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "ExtraKnifeSlash", menuName = "SmithingSystem/ExtraKnifeSlash")]
public class ExtraKnifeSlash : WeaponSkill
{
    public override void ApplySkillEffect(CharacterStats _characterStats, Weapon _currentWeapon)
    {

        base.ApplySkillEffect(_characterStats, _currentWeapon);

        ChefKnife currentChefKnife = _currentWeapon as ChefKnife;
        currentChefKnife.IncreaseNumberOfSlashes();

    }
}
