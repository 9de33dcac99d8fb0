/*
 * Elixir skill that throws a rotating thunder projectile from the character toward a point
 * skillRange away in the aim direction. Each cast spends one use, and when uses run out they
 * refill and cooldown starts. Levels add uses, faster rotation, a larger size and a second ray.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "StaticWool", menuName = "Player/ElixirSkill/StaticWool")]
public class StaticWool : ElixirSkill
{
    public GameObject skillPrefab;
    public float skillRange;
    public float duration;
    int amountOfRays = 1;

    int rotationSpeedMode;

    float sizeMultiplier = 1f;

    public override void InitializeSkill(CharacterStatusEffectManager statusEffectManager)
    {
        base.InitializeSkill(statusEffectManager);
    }

    public override void LevelUpSkill()
    {
        base.LevelUpSkill();
        if (currentLevel == 2)
        {
            IncreaseNumberOfUses(1);
        }
        else if (currentLevel == 3)
        {
            rotationSpeedMode = 2;
        }
        else if (currentLevel == 4)
        {
            sizeMultiplier += 0.5f;
        }
        else
        {
            amountOfRays = 2;
            IncreaseNumberOfUses(1);
            rotationSpeedMode = 3;
        }
    }

    // Skill effect
    public override void ApplySkillEffect(Vector3 position, Vector3 direction, Transform characterTransform, float _critChance)
    {
        float angle = Mathf.Atan2(direction.y, direction.x) * 180 / Mathf.PI;

        StaticWoolProjectile thunder = Instantiate(skillPrefab, characterTransform.position, Quaternion.identity).GetComponent<StaticWoolProjectile>();
        thunder.transform.localScale *= sizeMultiplier;
        // The destination is the character's position plus skillRange along the aim angle. For
        // example, direction (0,1) with range 4 puts it 4 units above the character.
        Vector3 finalProjectileDestination = new Vector3(characterTransform.position.x + Mathf.Cos(angle * Mathf.Deg2Rad) * skillRange, characterTransform.position.y + Mathf.Sin(angle * Mathf.Deg2Rad) * skillRange, 0);

        thunder.DefineParameters(skillDamage, skillKnockback, _critChance, amountOfRays, rotationSpeedMode, duration);
        thunder.DefineProjectileDestination(finalProjectileDestination);

        currentNumberOfUses--;

        UpdateNumberOfUses(false);

        if (currentNumberOfUses <= 0)
        {
            currentNumberOfUses = numberOfUses;
            isInCooldown = true;
        }
    }
}
