/*
 * Gives both damage colliders the same damage, zero knockback and the passed crit chance. It then,
 * with a 50% chance, mirrors the dolphin horizontally by negating its x scale.
 */
using UnityEngine;

public class JumpingDolphin : MonoBehaviour
{
    public SkillDamageCollider skillDamageCollider;
    public SkillDamageCollider rightSkillDamageCollider;

    public void DefineParameters(int dolphinDamage, float critChance)
    {
        skillDamageCollider.SetAttributes(dolphinDamage, 0f, critChance, true);
        rightSkillDamageCollider.SetAttributes(dolphinDamage, 0f, critChance, true);

        if (Random.Range(0f, 1f) < 0.5f)
        {
            transform.localScale = new Vector3(transform.localScale.x * -1f, transform.localScale.y, transform.localScale.z);
        }

    }
}
