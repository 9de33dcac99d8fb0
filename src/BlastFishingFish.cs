/*
 * Sets up a fish from a barrel: its damage collider, its size and colour animation, and possibly
 * one caught fish credited to the Fisherman. Big fish deal double the given damage and count as
 * FishSize.Big.
 */
using UnityEngine;

public class BlastFishingFish : MonoBehaviour
{
    public SkillDamageCollider skillDamageCollider;
    public Animator animator;
    public float chanceToGiveFish;

    public void DefineParameters(int damage, float knockback, float critChance, bool isBigFish)
    {
        Fisherman playerRef = StageManager.instance.player as Fisherman;

        // One roll against chanceToGiveFish decides whether the catch is credited, whatever the
        // fish's size.
        float randomRoll = Random.Range(0f, 1f);
        
        if (isBigFish) {
            skillDamageCollider.SetAttributes(damage * 2, knockback, critChance, true);

            if (randomRoll < chanceToGiveFish) {
                playerRef.IncreaseFishCaughtAmount(1, FishSize.Big);
            }
        }
        else {
            skillDamageCollider.SetAttributes(damage, knockback, critChance, true);

            if (randomRoll < chanceToGiveFish) {
                playerRef.IncreaseFishCaughtAmount(1, FishSize.Regular);
            }
        }

        if (isBigFish) {
            animator.SetFloat("isBigFish", 1f);
        }
        else {
            animator.SetFloat("isBigFish", 0f);
        }

        // The integer overload excludes the maximum, so the colour index is 0 to 3.
        int auxColorIndex = Random.Range(0, 4);
        animator.SetFloat("colorIndex", auxColorIndex);
    }
}
