/*
 * Damage trigger for the reaping cloth that may heal the player one point per enemy hit. With
 * needsKillToHeal set, healing is rolled only when the hit leaves the enemy dead. Otherwise every
 * enemy hit rolls. Special events are broken instead of damaged.
 */
using UnityEngine;

public class ReapingClothSkillCollider : SkillDamageCollider
{
    /// <summary>
    /// These defaults hold until DefineHealingParameters overwrites them.
    /// </summary>
    private float healingChance = 0.05f;
    private bool needsKillToHeal = true;

    public void DefineHealingParameters(float _healingChance, bool _needsKillToHeal)
    {
        healingChance = _healingChance;
        needsKillToHeal = _needsKillToHeal;
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Enemy"))
        {
            Enemy enemy = collision.GetComponent<Enemy>();
            DoDamage(enemy);

            if (needsKillToHeal)
            {
                if (enemy.IsEnemyDead())
                {
                    // Random.Range(0f, 1f) is compared with healingChance. At the default 0.05,
                    // about one roll in twenty heals.
                    bool wasHealingChance = Random.Range(0f, 1f) < healingChance ? true : false;
                    if (wasHealingChance)
                    {
                        StageManager.instance.player.HealCharacter(1);
                    }
                }
            }
            else
            {
                bool wasHealingChance = Random.Range(0f, 1f) < healingChance ? true : false;
                if (wasHealingChance)
                {
                    StageManager.instance.player.HealCharacter(1);
                }
            }
        }
        else if (collision.CompareTag("SpecialEvent"))
        {
            collision.GetComponent<StageBreakableEvent>().Break();
        }
    }
}
