/*
 * Spawns a punch projectile skillRange ahead of the character along the aimed direction and passes
 * it the level-dependent stun, explosion and shockwave options. Every cast puts the skill straight
 * into cooldown; there is no use counter.
 */
using UnityEngine;

[CreateAssetMenu(fileName="CroakingPunch", menuName="Player/ElixirSkill/CroakingPunch")]
public class CroakingPunch : ElixirSkill
{
    public GameObject skillPrefab;
    public float skillRange;
    private bool shouldExplode;
    private bool shouldSpawnShockwave;
    private bool shouldCauseStun;
    private float stunChance = 0.5f;

    public override void InitializeSkill(CharacterStatusEffectManager statusEffectManager)
    {
        base.InitializeSkill(statusEffectManager);
    }

    public override void LevelUpSkill()
    {
        base.LevelUpSkill();

        if (currentLevel == 2) {
            shouldCauseStun = true;
        } else if (currentLevel == 3) {
            shouldExplode = true;
        } else if (currentLevel == 4) {
            stunChance = 1f;
            // Each damage field grows by 30%, rounded up: 10 becomes 13, and 11 becomes 15.
            skillDamage += Mathf.CeilToInt(skillDamage * 0.3f);
            baseSkillDamage += Mathf.CeilToInt(baseSkillDamage * 0.3f);
            skillDamageWithoutTempBuffs += Mathf.CeilToInt(skillDamageWithoutTempBuffs * 0.3f);
        } else {
            shouldSpawnShockwave = true;
        }
    }

    public override void ApplySkillEffect(Vector3 position, Vector3 direction, Transform characterTransform, float _critChance)
    {
        float angle = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;
        Vector3 pointDirection = new Vector3(characterTransform.position.x + Mathf.Cos(angle * Mathf.Deg2Rad) * skillRange, characterTransform.position.y + Mathf.Sin(angle * Mathf.Deg2Rad) * skillRange, 0);
        // Spawned at the target point itself, not at the character.
        GameObject newProjectile = Instantiate(skillPrefab, pointDirection, Quaternion.identity);
        newProjectile.GetComponent<CroakingPunchProjectile>().DefineParameters(skillDamage, skillKnockback, _critChance, shouldExplode, shouldSpawnShockwave, shouldCauseStun, stunChance);
        isInCooldown = true;
    }
}
