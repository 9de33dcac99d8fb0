/*
 * Heals each object tagged Enemy that enters this trigger, either by a flat amount or by a
 * percentage, optionally skipping bosses. The collider's position decides which side the heal
 * number appears on.
 */
using UnityEngine;

public class EnemyHealingCollider : MonoBehaviour
{
    public int healingAmount;
    public float healingPercentage;

    public bool shouldNotHealBoss;

    public bool isPercentageHeal;

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Enemy"))
        {
            Enemy enemy = collision.GetComponent<Enemy>();

            if (shouldNotHealBoss && enemy.isBoss)
            {
                return;
            }

            if(isPercentageHeal)
            {
                enemy.HealEnemyPercentage(healingPercentage, transform.position);
            }
            else
            {
                enemy.HealEnemy(healingAmount, transform.position);
            }
            
        }
    }
}
