/*
 * Skill that changes the player's PatientFishing special skill at level 1, lengthening the time
 * before an outcome turns better and raising the skill's damage by damageBuff.
 */
using UnityEngine;

public class PatientReward : WeaponSkill
{
    public float outcomeTimeIncrease;
    public float damageBuff;

    public override void ApplySkillEffect(CharacterStats _characterStats, Weapon _currentWeapon)
    {
        base.ApplySkillEffect(_characterStats, _currentWeapon);
        // Both casts throw if the player is not a Fisherman or its special skill is not
        // PatientFishing.
        PatientFishing specialSkill = (PatientFishing)((Fisherman)StageManager.instance.player).GetSpecialSkillInfo();
        if (currentLevel == 1)
        {
            specialSkill.IncreaseTimeToTurnOutcomeBetter(outcomeTimeIncrease);
            specialSkill.IncreaseSkillDamage(damageBuff, false);
        }
    }
}
