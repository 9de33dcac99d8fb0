/*
 * Trigger for watering can attacks: it damages enemies, breaks special events and waters crops by
 * one. It passes wateringCanLevel so crops can unlock their level-based watering perks.
 */
using UnityEngine;

public class WateringCanDamageCollider : SkillDamageCollider
{
    public int wateringCanLevel;
    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Enemy"))
        {

            Enemy enemy = collision.GetComponent<Enemy>();
            DoDamage(enemy);

        }
        else if (collision.CompareTag("SpecialEvent"))
        {
            collision.GetComponent<StageBreakableEvent>().Break();
        }
        else if(collision.CompareTag("PlayerObject"))
        {
            collision.GetComponent<Seed>().WaterCrop(1, wateringCanLevel);
        }
    }
}
