/*
 * Sets the pincer's damage collider and passes the outcome index to the animator as a float.
 * PlaySound plays the crustacean attack sound for every outcome except Great.
 */
using UnityEngine;

public class PincerAttack : MonoBehaviour
{
    public SkillDamageCollider skillDamageCollider;
    public Animator animator;



    public SoundEffectsManager soundEffectsManager;

    /// <summary>
    /// Stored so that PlaySound, which takes no arguments, can check the outcome.
    /// </summary>
    private int outcomeIndex;

    public void DefineParameters(int damage, float knockback, float critChance, int _outcomeIndex)
    {
        outcomeIndex = _outcomeIndex;

        skillDamageCollider.SetAttributes(damage, knockback, critChance, true);
        animator.SetFloat("outcomeIndex", outcomeIndex);
    }

    private void PlaySound()
    {
        if (outcomeIndex != (int)RodrigoFishingBarIndex.Great)
        {
            soundEffectsManager.PlaySound("event:/SFX/Player/Rodrigo/Crustacean_Attack");

        }
    }
}
