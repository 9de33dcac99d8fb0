/*
 * Starts a tentacle attack when an Enemy-tagged collider enters range, as long as the tentacle is
 * idle, fully spawned and not leaving.
 */
using UnityEngine;

public class DecoyFishTentacleAttackRadius : MonoBehaviour
{
    public DecoyFishKrakenTentacle tentacle;

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (!tentacle.isAttacking && !tentacle.isSpawning && !tentacle.isLeaving && collision.CompareTag("Enemy"))
        {
            tentacle.Attack();
        }
    }

}
