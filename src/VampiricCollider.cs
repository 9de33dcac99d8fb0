/*
 * Skill damage collider that counts the kills it deals and heals the player by 1 once the count
 * passes the set threshold, then starts counting again.
 */
using UnityEngine;

public class VampiricCollider : SkillDamageCollider
{
    private int enemiesNeededForHeal;
    private int currentEnemiesDefeatedAmount;

    public void DefineAmountOfEnemiesForHeal(int amount)
    {
        enemiesNeededForHeal = amount;
    }

    public override void DoDamage(Enemy enemy)
    {
        base.DoDamage(enemy);

        if (enemy.IsEnemyDead())
        {
            currentEnemiesDefeatedAmount++;

            // The comparison is strictly greater, so with a threshold of 3 the fourth kill heals.
            if (currentEnemiesDefeatedAmount > enemiesNeededForHeal)
            {
                currentEnemiesDefeatedAmount = 0;
                StageManager.instance.player.HealCharacter(1);
            }
        }
    }
}
