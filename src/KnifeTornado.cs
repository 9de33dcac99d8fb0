/*
 * A weapon skill that first runs the base skill logic and then raises the chef knife's
 * swirling-knife rotation amount, passing 2 each time it is applied. The weapon must be a
 * ChefKnife.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "KnifeTornado", menuName = "SmithingSystem/KnifeTornado")]
public class KnifeTornado : WeaponSkill
{
    public override void ApplySkillEffect(CharacterStats _characterStats, Weapon _currentWeapon)
    {

        base.ApplySkillEffect(_characterStats, _currentWeapon);

        ChefKnife currentChefKnife = _currentWeapon as ChefKnife;
        currentChefKnife.IncreaseSwirlingKnifeRotationAmount(2);

    }
}
