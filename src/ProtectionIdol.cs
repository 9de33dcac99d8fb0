/*
 * A skill that places a ShieldIdol and goes into cooldown on every cast, with no use counting.
 * Level 2 doubles the area multiplier, level 3 enables a shockwave, level 4 adds 10 seconds, and
 * level 5 adds the shield, a 0.025 heal chance and the max-level flag. All of these are passed to
 * the idol when it is summoned.
 */
using UnityEngine;

public class ProtectionIdol : CharacterSkill
{
    public GameObject idolPrefab;
    public int amountOfStatuesSummoned;
    public float skillDuration;
    public float blockChanceBuff;
    public float healChance;
    public float skillAreaMultiplier = 1;
    private bool isShockwaveActivated;
    private bool shouldGiveShield;
    private bool isMaxLevel;

    public override void LevelUpSkill()
    {
        base.LevelUpSkill();
        if (currentLevel == 2) {
            // Starting from the default of 1, this makes 2.
            skillAreaMultiplier *= 2;
        }
        else if (currentLevel == 3) {
            isShockwaveActivated = true;
        } else if (currentLevel == 4) {
            skillDuration += 10;
        } else if (currentLevel == 5) {
            shouldGiveShield = true;
            healChance = 0.025f;
            isMaxLevel = true;
        }

    }
    public override void ApplySkillEffect(Vector3 position, Vector3 direction, Transform characterTransform, float _critChance)
    {
        ShieldIdol shieldIdol = Instantiate(idolPrefab, position, Quaternion.identity).GetComponent<ShieldIdol>();
        Sculptor sculptor = StageManager.instance.player.GetComponent<Sculptor>();
        shieldIdol.DefineParameters(0 ,skillDuration, skillAreaMultiplier, blockChanceBuff, shouldGiveShield, isShockwaveActivated, skillKnockback, isMaxLevel, healChance);
        isInCooldown = true;
    }
}
