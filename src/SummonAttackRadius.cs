using UnityEngine;

/*
    This class is used to send the information about Tentacle collision to its intended resposible.
*/

public class SummonAttackRadius : MonoBehaviour
{

    public PlayerSummon tentacle;

//---------------------------//

    void OnTriggerEnter2D(Collider2D collision){

        // A new attack can only be started while the summon is idle, meaning not spawning,
        // attacking or leaving.
        if(!tentacle.isAttacking && !tentacle.isSpawning && !tentacle.isLeaving){

            if(collision.CompareTag("Enemy")){

                tentacle.Attack();

            }

        }

    }
}
