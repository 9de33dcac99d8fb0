/*
 * Deals one point of contact damage to the player when it enters the trigger, unless the parent
 * enemy is currently hurt.
 */
using UnityEngine;

public class EnemyTouchDamageCollider : MonoBehaviour
{
    Enemy enemy;
    private void Awake()
    {
        enemy = GetComponentInParent<Enemy>();
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Player") && !enemy.IsEnemyHurt())
        {
            collision.GetComponent<Character>().DoDamageToCharacter(1, transform.position, 3f);
        }
    }
}
