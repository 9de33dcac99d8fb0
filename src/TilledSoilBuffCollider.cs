/*
 * Trigger that hands its stored crop buff to each seed entering it.
 */
using UnityEngine;

public class TilledSoilBuffCollider : MonoBehaviour
{
    private float cropDamageBuff;
    private bool shouldDropHeartWhenComplete;
    private float chanceToDropHealth;

    public void SetCropBuff(float damageBuff, bool _shouldDropHeartWhenComplete, float _chanceToDropHealth)
    {
        cropDamageBuff = damageBuff;
        shouldDropHeartWhenComplete = _shouldDropHeartWhenComplete;
        chanceToDropHealth = _chanceToDropHealth;
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("PlayerObject"))
        {
            // Objects tagged PlayerObject are expected to carry a Seed, which itself refuses
            // repeat or late buffs.
            collision.GetComponent<Seed>().ApplyTilledSoilBuff(cropDamageBuff, shouldDropHeartWhenComplete, chanceToDropHealth);
        }
    }
}
