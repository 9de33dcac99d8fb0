/*
 * Hatchet damage trigger that, once ActivateHeal has been called, heals the player by 1 with a 5%
 * chance for each enemy hit that leaves the enemy dead.
 */
using UnityEngine;

public class HatchetSkillCollider : SkillDamageCollider
{
    private bool isHealActivated;
    private float chanceToHeal = 0.05f;

    public void ActivateHeal()
    {
        isHealActivated = true;
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Enemy"))
        {
            // Objects tagged Enemy must carry an Enemy component, because it is used without a
            // null check.
            Enemy enemy = collision.GetComponent<Enemy>();
            DoDamage(enemy);

            if (isHealActivated && enemy.IsEnemyDead())
            {
                if(Random.Range(0f, 1f) < chanceToHeal)
                {
                    StageManager.instance.player.HealCharacter(1);
                }
            }
        }
    }
}
