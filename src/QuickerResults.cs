/*
 * Skill that changes the player's PatientFishing special skill at level 1, shortening the time
 * before an outcome turns better while lowering the skill's damage by damageDebuff.
 */
using UnityEngine;

public class QuickerResults : WeaponSkill
{
    public float outcomeTimeDecrease;
    public float damageDebuff;

    public override void ApplySkillEffect(CharacterStats _characterStats, Weapon _currentWeapon)
    {
        base.ApplySkillEffect(_characterStats, _currentWeapon);
        // Both casts throw if the player is not a Fisherman or its special skill is not
        // PatientFishing.
        PatientFishing specialSkill = (PatientFishing)((Fisherman)StageManager.instance.player).GetSpecialSkillInfo();
        if (currentLevel == 1)
        {
            specialSkill.DecreaseTimeToTurnOutcomeBetter(outcomeTimeDecrease);
            specialSkill.DecreaseSkillDamage(damageDebuff);
        }
    }
}
