/*
 * Trigger zone that feeds targets into an EnemyAttackManager. When a collider with the chosen tag
 * enters, it becomes the target ("Enemy" if lookForEnemies is set, otherwise "Player"). When any
 * collider with that tag leaves, the target is cleared, whichever one was set.
 */
using UnityEngine;

public class EnemyAttackTargetRadius : MonoBehaviour
{
    public EnemyAttackManager attackManager;

    public bool lookForEnemies;

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (lookForEnemies)
        {
            if (collision.CompareTag("Enemy"))
            {
                attackManager.DefineTarget(collision.transform);
            }
        }
        else
        {
            if (collision.CompareTag("Player"))
            {
                attackManager.DefineTarget(collision.transform);
            }
        }        
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (lookForEnemies)
        {
            if (collision.CompareTag("Enemy"))
            {
                attackManager.ResetTarget();
            }
        }
        else
        {
            if (collision.CompareTag("Player"))
            {
                attackManager.ResetTarget();
            }
        }
    }
}
