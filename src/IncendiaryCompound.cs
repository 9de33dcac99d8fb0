/*
 * Throws a flask at a point range units along the aim direction, or straight at the crosshair when
 * not using a gamepad, and sets its impact damage and burning area from level-based values. Each
 * throw adds Sulfur to the Alchemist's concoct row and counts a usage. When ApplyAlchemistBelt
 * enables charges, the cooldown starts only once they run out, and then they refill.
 */
using UnityEngine;

public class IncendiaryCompound : CharacterSkill
{
    public GameObject skillPrefab;

    public float range = 2f;
    public float skillDuration;
    public float damageInterval;

    private int burnDamage = 50;
    private float areaSizeMultiplier = 1f;
    private float timeBetweenFireProjectiles;

    private Alchemist alchemist;

    public override void InitializeSkill(CharacterStatusEffectManager statusEffectManager)
    {
        base.InitializeSkill(statusEffectManager);

        alchemist = StageManager.instance.player as Alchemist;
    }

    public override void LevelUpSkill()
    {
        base.LevelUpSkill();

        if (currentLevel == 2)
        {
            // Level 2 and level 5 each cut the interval by 30 percent, so 1 second becomes 0.7 and
            // then 0.49.
            damageInterval -= damageInterval * 0.3f;
        }
        else if (currentLevel == 3)
        {
            // The multiplier goes from 1 to 1.3 at level 3 and to 1.5 at level 5.
            areaSizeMultiplier += 0.3f;
        }
        else if (currentLevel == 4)
        {
            // Stays zero until level 4 sets 0.5; level 5 then sets 0.25.
            timeBetweenFireProjectiles = 0.5f;
        }
        else if (currentLevel == 5)
        {
            timeBetweenFireProjectiles = 0.25f;
            areaSizeMultiplier += 0.2f;
            damageInterval -= damageInterval * 0.3f;
        }
    }

    public override void ApplySkillEffect(Vector3 position, Vector3 direction, Transform characterTransform, float _critChance)
    {
        // The angle round trip gives the point range units along direction. For direction (1, 1)
        // and range 2, it lies about (1.41, 1.41) from the player.
        float degValue = Mathf.Atan2(direction.y, direction.x) * 180f / Mathf.PI;
        Vector3 projectileDestination = new Vector3(characterTransform.position.x + Mathf.Cos(degValue * Mathf.Deg2Rad) * range,
                                                    characterTransform.position.y + Mathf.Sin(degValue * Mathf.Deg2Rad) * range, 0f);

        IncendiaryCompoundFlask incendiaryCompoundFlask = Instantiate(skillPrefab, characterTransform.position, Quaternion.identity).GetComponent<IncendiaryCompoundFlask>();

        if (!StageManager.instance.player.IsBeingControlledByGamepad())
        {
            Vector3 crosshairPosition = StageManager.instance.player.GetCrosshairPosition();
            direction = (crosshairPosition - characterTransform.position).normalized;
            // With mouse aim the destination is the crosshair itself, at any distance.
            projectileDestination = new Vector3(crosshairPosition.x, crosshairPosition.y, 0f);
        }

        float bonusCritChance = 0f;

        // The Vengeful Strike crit bonus is added only while it is active.
        if (alchemist.IsVengefulStrikeActive())
            bonusCritChance = alchemist.GetVengefulStrikeCritBonus();

        incendiaryCompoundFlask.DefineProjectileParameters(skillDamage, skillKnockback, _critChance + bonusCritChance);
        incendiaryCompoundFlask.DefineParameters(skillDuration, damageInterval, burnDamage, areaSizeMultiplier, timeBetweenFireProjectiles);
        incendiaryCompoundFlask.DefineProjectileDestination(projectileDestination);

        alchemist.AddReagentToConcoct(Reagent.Sulfur);
        alchemist.IncreaseIncendiaryCompoundUsage();

        if (hasNumberOfUses)
        {
            currentNumberOfUses--;
            UpdateNumberOfUses(false);
            // The last charge refills the count and starts the cooldown, so with 3 uses the third
            // throw starts it.
            if (currentNumberOfUses <= 0)
            {
                currentNumberOfUses = numberOfUses;
                isInCooldown = true;
            }
        }
        else
        {
            isInCooldown = true;
        }
    }

    public void ApplyAlchemistBelt()
    {
        hasNumberOfUses = true;
        IncreaseNumberOfUses(2);
    }
}
