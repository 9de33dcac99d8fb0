/*
 * Plays a chain of dual-axe swing animations. DefineParameters starts at the given animation index
 * and sets how many slashes to play. SwipeAnimationStarted and SwipeAnimationFinished, called once
 * per swing, switch between Swipe1 and Swipe2 until the count is reached and then destroy the
 * swipe. Swipes flagged as water effects only animate: they skip the food reaction, fireballs, the
 * heroic axe launch and the stress test finish.
 */
using UnityEngine;

public class DualAxesSwipe : MonoBehaviour
{
    public SoundEffectsManager soundEffectsManager;

    private int swipeCount, maxSwipes, currentAnimationIndex;
    private Animator animator;
    private DualAxesStressTest stressTestSkill;
    private Blacksmith blacksmith;
    private ElementalAugmentType augmentType;
    private bool isWaterAugmentEffect;

    private void Awake()
    {
        animator = GetComponent<Animator>();
    }

    public void DefineParameters(int animationIndex, int numberOfSlashes, ElementalAugmentType augment, bool _isWaterAugmentEffect = false)
    {
        // Used by SwipeAnimationStarted; it is null when the player is not a Blacksmith.
        blacksmith = StageManager.instance.player as Blacksmith;
        currentAnimationIndex = animationIndex;
        // A normalized time of 0 restarts the state from its beginning, even if it is already
        // playing.
        animator.Play("Swipe" + currentAnimationIndex, 0, 0.0f);

        //Make the water augmentation swipes not trigger food
        isWaterAugmentEffect = _isWaterAugmentEffect;

        swipeCount = 0;
        maxSwipes = numberOfSlashes;
        if (isWaterAugmentEffect == false)
        {
            FoodSystemManager.instance.ReactToWeaponAttack();
        }
        augmentType = augment;

        // The augment's integer value drives both the animator parameter and the sound's Element
        // parameter.
        animator.SetFloat("augmentType", (int)augmentType);

        // Indexes below 3 use the normal swing sound, and 3 or above use the big one.
        if (animationIndex < 3)
        {
            soundEffectsManager.PlaySoundWithParameter("event:/SFX/Player/Hanvilton/Axe_Swing", "Element", (int)augmentType);
        }
        else
        {
            soundEffectsManager.PlaySoundWithParameter("event:/SFX/Player/Hanvilton/Axe_Swing_Big", "Element", (int)augmentType);
        }
    }

    public void DefineStressTestSkill(DualAxesStressTest skill, float animationSpeed)
    {
        stressTestSkill = skill;
        // The speed applies to the whole animator, so it scales every later swing in the chain.
        animator.speed = animationSpeed;
    }

    public void SwipeAnimationStarted()
    {
        //Make the water augmentation swipes not trigger food
        if (isWaterAugmentEffect == false)
        {
            if (stressTestSkill != null && augmentType == ElementalAugmentType.Fire)
            {
                stressTestSkill.SpawnFireballProjectile();
            }

            // Each non-water swing start launches a heroic axe along the swipe's current z angle.
            blacksmith.LaunchHeroicAxe(transform.eulerAngles.z);
        }
    }

    public void SwipeAnimationFinished()
    {
        swipeCount += 1;

        // swipeCount counts finished swings. For example, maxSwipes 3 starting at index 1 plays
        // Swipe1, Swipe2, Swipe1, and a maxSwipes of 0 or 1 ends after the first swing. Any index
        // other than 1 moves to 1 next.
        if (swipeCount < maxSwipes)
        {
            if(currentAnimationIndex == 1)
            {
                currentAnimationIndex = 2;
            }
            else
            {
                currentAnimationIndex = 1;
            }

            animator.Play("Swipe" + currentAnimationIndex, 0, 0.0f);

            //Make the water augmentation swipes not trigger food
            if (isWaterAugmentEffect == false)
            {
                FoodSystemManager.instance.ReactToWeaponAttack();
            }
        }
        else
        {
            //Make the water augmentation swipes not trigger food
            if (isWaterAugmentEffect == false)
            {
                if (stressTestSkill != null)
                {
                    // Only the main swipe's end finishes the stress test, so the extra water
                    // swipes never end it.
                    stressTestSkill.FinishAttack();
                }
            }
            Destroy(gameObject);
        }
    }
}
