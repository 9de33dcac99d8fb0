/*
 * Trigger collider that lets a vial boost other skills: when it touches an object tagged
 * PlayerObject, it finds that object's first component implementing IReactToVialSkill and raises
 * its size and damage within the given caps.
 */
using UnityEngine;

public class VialReactionCollider : SkillDamageCollider
{
    private float skillSizeBonus;
    private float skillDamageBonus;
    private float maxSizeIncrease;
    private float maxDamageIncrease;

    public void DefineSkillBonuses(float sizeBonus, float damageBonus, float maxSizeBonus, float maxDamageBonus)
    {
        skillSizeBonus = sizeBonus;
        skillDamageBonus = damageBonus;
        maxSizeIncrease = maxSizeBonus;
        maxDamageIncrease = maxDamageBonus;
    }

    /// <summary>
    /// Only the first matching component is boosted, as the return ends the search; bonuses stay
    /// zero until DefineSkillBonuses is called.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("PlayerObject"))
        {
            var scripts = collision.gameObject.GetComponents<MonoBehaviour>();
            foreach (var script in scripts)
            {
                // Check if the script implements the interface IReactToVialSkill
                if (script is IReactToVialSkill reactiveSkill)
                {
                    reactiveSkill.IncreaseSkillSize(skillSizeBonus, maxSizeIncrease);
                    reactiveSkill.IncreaseSkillDamage(skillDamageBonus, maxDamageIncrease);
                    return;
                }
            }
        }
    }
}
