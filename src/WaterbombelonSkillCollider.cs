/*
 * Explosion trigger that damages enemies, breaks special events and, when enabled, waters crops by
 * waterAmount.
 */
using UnityEngine;

public class WaterbombelonSkillCollider : SkillDamageCollider
{
    public bool shouldWaterCrops;
    public int waterAmount = 1;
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
        else if(collision.CompareTag("PlayerObject") && shouldWaterCrops)
        {
            // A watering-can level of 0 is passed, so the level-gated watering perks, such as
            // those in TurretnanaTree, do not trigger from explosions.
            collision.GetComponent<Seed>().WaterCrop(waterAmount, 0);
        }
    }
}
