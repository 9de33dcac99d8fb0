/*
 * Plays one or more alternating swipe animations for a single knife attack and then destroys
 * itself. It reports each finished swipe to the owning ChefKnife and notifies the food system as
 * each swipe starts.
 */
using UnityEngine;

public class ChefKnifeSwipe : MonoBehaviour
{
    private ChefKnife chefsKnife;
    private int swipeCount;
    private int maxSwipes;

    private Animator animator;
    
    private WeaponDamageCollider damageCollider;

    private int currentAnimationIndex = 1;

    private void Awake()
    {
        animator = GetComponent<Animator>();
        damageCollider = GetComponent<WeaponDamageCollider>();
    }

    /// <summary>
    /// Starts Swipe2 or Swipe1 from its first frame and resets the count for this attack.
    /// </summary>
    public void DefineParameters(ChefKnife knife, bool isStartingWithAlternateAnimation, int numberOfSlashes)
    {
        chefsKnife = knife;
        if (isStartingWithAlternateAnimation)
        {
            currentAnimationIndex = 2;
            animator.Play("Swipe" + currentAnimationIndex.ToString(), 0, 0f);
        }
        else
        {
            currentAnimationIndex = 1;
            animator.Play("Swipe" + currentAnimationIndex.ToString(), 0, 0f);
        }
        swipeCount = 0;
        maxSwipes = numberOfSlashes;
        
        FoodSystemManager.instance.ReactToWeaponAttack();
    }

    public void SwipeAnimationFinished()
    {
        // Each finished swipe counts toward the knife's counters. For example, 3 slashes starting
        // alternate play Swipe2, Swipe1, Swipe2, report three times, then destroy the object.
        swipeCount++;
        chefsKnife.IncreaseSwipeCount();
        if (swipeCount < maxSwipes)
        {
            if (currentAnimationIndex == 1)
            {
                currentAnimationIndex = 2;
            }
            else
            {
                currentAnimationIndex = 1;
            }
            animator.Play("Swipe" + currentAnimationIndex.ToString(), 0, 0f);
            
            FoodSystemManager.instance.ReactToWeaponAttack();
        }
        else
        {
            Destroy(gameObject);
        }
    }
}
