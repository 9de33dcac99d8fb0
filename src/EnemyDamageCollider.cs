/*
 * Applies damage on trigger contact: to the player, through the normal or the unavoidable damage
 * path, and optionally to enemies with separate damage, knockback and effect values.
 */
using UnityEngine;

public class EnemyDamageCollider : MonoBehaviour
{
    public int damage;

    public bool canDamageBoss;

    public bool alsoDamageEnemies;
    public float knockbackOnEnemies;
    public GameObject damageEffectOnEnemies;
    public int damageOnEnemies;

    /// <summary>
    /// Chooses DoUnavoidableDamage over DoDamageToCharacter when the player is hit.
    /// </summary>
    public bool isUnavoidableDamage;

    /// <summary>
    /// Passed through unchanged to DoDamageToEnemy. The default is -1.
    /// </summary>
    public int skillID = -1;

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Player"))
        {
            if (isUnavoidableDamage)
            {
                collision.GetComponent<Character>().DoUnavoidableDamage(damage, transform.position);
            }
            else
            {
                collision.GetComponent<Character>().DoDamageToCharacter(damage, transform.position);
            }
        }

        // Bosses are only hit when canDamageBoss is also set. Non-boss enemies are hit whenever
        // alsoDamageEnemies is on.
        if(alsoDamageEnemies && collision.CompareTag("Enemy"))
        {
            if (collision.GetComponent<Enemy>().isBoss)
            {
                if (canDamageBoss)
                {
                    collision.GetComponent<Enemy>().DoDamageToEnemy(damageOnEnemies, knockbackOnEnemies, transform.position, false, damageEffectOnEnemies, true, skillID);
                }
            }
            else
            {
                collision.GetComponent<Enemy>().DoDamageToEnemy(damageOnEnemies, knockbackOnEnemies, transform.position, false, damageEffectOnEnemies, true, skillID);
            }            
        }
    }
}
