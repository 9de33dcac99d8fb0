/*
 * Skill that places tilled soil a fixed range ahead of the character; level-ups grow its size,
 * crop damage buff and duration.
 */
using UnityEngine;

public class TillSoil : CharacterSkill
{
    public GameObject skillPrefab;
    public float range = 2;
    public float skillDuration;
    public float damageBuffToCrop = 0.1f;
    public float chanceOfDroppingHeart = 0.05f;

    private int currentSize = 1;
    private bool shouldDropHeartWhenComplete;

    /// <summary>
    /// Each call applies only the new level's change, so values build up: by level 5 size is 3, the
    /// crop buff 0.5, heart drops are on and duration is raised by 15.
    /// </summary>
    public override void LevelUpSkill()
    {
        base.LevelUpSkill();
        if (currentLevel == 2)
        {
            currentSize = 2;
        }
        else if (currentLevel == 3)
        {
            damageBuffToCrop = 0.25f;
            shouldDropHeartWhenComplete = true;
        }
        else if (currentLevel == 4)
        {
            currentSize = 3;
            skillDuration += 5;
        }
        else if (currentLevel == 5)
        {
            damageBuffToCrop = 0.5f;
            skillDuration += 10;
        }
    }

    public override void ApplySkillEffect(Vector3 position, Vector3 direction, Transform characterTransform, float _critChance)
    {
        float angle = Mathf.Atan2(direction.y, direction.x) * 180 / Mathf.PI;

        // Cos and sin of the angle give the unit direction scaled by range: direction (0, 1) with
        // range 2 places it 2 units above the character.
        Vector3 _position = new Vector3(characterTransform.position.x + Mathf.Cos(angle * Mathf.Deg2Rad) * range, characterTransform.position.y
               + Mathf.Sin(angle * Mathf.Deg2Rad) * range, 0);

        GameObject tillSoilObj = Instantiate(skillPrefab, _position, Quaternion.identity);
        TillSoilEffect tillSoilEffect = tillSoilObj.GetComponent<TillSoilEffect>();
        tillSoilEffect.DefineParameters(skillDuration, skillDamage, skillKnockback, _critChance, damageBuffToCrop, shouldDropHeartWhenComplete, chanceOfDroppingHeart, currentSize);
        isInCooldown = true;
    }

}
