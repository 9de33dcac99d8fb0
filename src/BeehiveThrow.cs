/*
 * Throws a beehive projectile from the character to a point skillRange away along the aimed
 * direction, setting its size, damage and hive behaviour from the current level. Each cast spends
 * one use. When the uses reach zero, the counter refills to numberOfUses and cooldown starts.
 */
using UnityEngine;

public class BeehiveThrow : ElixirSkill
{
    public GameObject skillPrefab;
    public float skillRange;
    public float slowMultipler;
    public float puddleDuration;
    public int beeAmount;
    private float sizeMultiplier = 1f;
    private bool shoulSummonBees;
    private bool isBowlingHive;
    private bool shouldLeaveHoneyPuddle;

    public override void InitializeSkill(CharacterStatusEffectManager statusEffectManager)
    {
        base.InitializeSkill(statusEffectManager);
    }

    public override void LevelUpSkill()
    {
        base.LevelUpSkill();

        if (currentLevel == 2) {
            IncreaseNumberOfUses(1);
        }
        else if (currentLevel == 3) {
            sizeMultiplier += 0.3f;
            shouldLeaveHoneyPuddle = true;
        }
        else if (currentLevel == 4) {
            isBowlingHive = true;
        } else {
            // Any level other than 2, 3 or 4 lands here, so level 5 adds a use and turns on bees.
            IncreaseNumberOfUses(1);
            shoulSummonBees = true;
        }
    }

    public override void ApplySkillEffect(Vector3 position, Vector3 direction, Transform characterTransform, float _critChance)
    {
        float angle = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;
        BeehivePlayerProjectile newProjectile = (GameObject.Instantiate(skillPrefab, characterTransform.position, Quaternion.identity)).GetComponent<BeehivePlayerProjectile>();
        newProjectile.transform.localScale *= sizeMultiplier;
        // Rebuilds the target from the direction's angle, which gives exactly skillRange along it
        // whatever the direction's length: direction (1,1) with range 4 gives an offset of about
        // (2.83, 2.83).
        Vector3 pointDirection = new Vector3(characterTransform.position.x + Mathf.Cos(angle * Mathf.Deg2Rad) * skillRange, characterTransform.position.y + Mathf.Sin(angle * Mathf.Deg2Rad) * skillRange, 0);
        newProjectile.DefineProjectileParameters(skillDamage, skillKnockback, _critChance);
        newProjectile.DefineProjectileDestination(pointDirection);
        // Called after the projectile parameters are defined, since the bowling collider reads
        // them.
        newProjectile.DefineHiveParameters(isBowlingHive, shouldLeaveHoneyPuddle, shoulSummonBees, beeAmount, slowMultipler, puddleDuration);
        currentNumberOfUses--;
        UpdateNumberOfUses(false);

        if (currentNumberOfUses <= 0) {
            currentNumberOfUses = numberOfUses;
            isInCooldown = true;
        }
    }
}
