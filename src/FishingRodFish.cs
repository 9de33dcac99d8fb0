/*
 * Configures a hooked fish's damage collider and animator from a rolled rod outcome and records
 * the catch with the player and, for every non-trash outcome, in the save data. Fishing from a
 * boat raises base damage and picks the boat fish list and animation.
 */
using UnityEngine;
using System.Collections.Generic;

public class FishingRodFish : MonoBehaviour
{
    public List<FishType> regularFishTypes = new List<FishType>();
    public List<FishType> boatFishTypes = new List<FishType>();
    public List<int> amountOfFishPerOutcome = new List<int>();
    public List<FishSize> fishSizePerOutcome = new List<FishSize>();
    public SkillDamageCollider skillDamageCollider;
    public Animator animator;

    public void DefineParameters(int outcomeIndex, bool isOnBoat, int baseDamage, float critChance, int _skillID, float _goodOutcomeBonusDamage,
        float _greatOutcomeBonusDamage, float _perfectOutcomeBonusDamage)
    {
        Fisherman fisherman = StageManager.instance.player as Fisherman;

        if (isOnBoat)
        {
            animator.SetFloat("isOnBoat", 0);
            // Boat fishing adds half the base, rounded up; e.g. 7 becomes 7 + 4 = 11.
            baseDamage += Mathf.CeilToInt(baseDamage * 0.5f);
        }
        else
            animator.SetFloat("isOnBoat", 1);

        if (outcomeIndex == (int)FishingRodOutcome.TRASH)
        {
            // Trash always hits for 1, ignoring base damage and the boat bonus.
            skillDamageCollider.SetAttributes(1, 0, critChance, true);
            fisherman.IncreaseFishCaughtAmount(amountOfFishPerOutcome[(int)FishingRodOutcome.TRASH], fishSizePerOutcome[(int)FishingRodOutcome.TRASH]);
        }
        else if (outcomeIndex == (int)FishingRodOutcome.GOOD_FISH)
        {
            // Each better outcome adds one more base multiple plus a bonus share rounded up; e.g.
            // base 10 and perfect bonus 0.25 give 30 + 3 = 33.
            skillDamageCollider.SetAttributes(baseDamage + Mathf.CeilToInt(baseDamage * (_goodOutcomeBonusDamage)), 0, critChance, true);
            if(isOnBoat)
                SaveStateManager.instance.SaveFishCaught(boatFishTypes[outcomeIndex]);
            else
                SaveStateManager.instance.SaveFishCaught(regularFishTypes[outcomeIndex]);
            fisherman.IncreaseFishCaughtAmount(amountOfFishPerOutcome[(int)FishingRodOutcome.GOOD_FISH], fishSizePerOutcome[(int)FishingRodOutcome.GOOD_FISH]);
        }
        else if (outcomeIndex == (int)FishingRodOutcome.GREAT_FISH)
        {
            skillDamageCollider.SetAttributes(baseDamage * 2 + Mathf.CeilToInt(baseDamage * _greatOutcomeBonusDamage), 0, critChance, true);
            if (isOnBoat)
                SaveStateManager.instance.SaveFishCaught(boatFishTypes[outcomeIndex]);
            else
                SaveStateManager.instance.SaveFishCaught(regularFishTypes[outcomeIndex]);

            fisherman.IncreaseFishCaughtAmount(amountOfFishPerOutcome[(int)FishingRodOutcome.GREAT_FISH], fishSizePerOutcome[(int)FishingRodOutcome.GREAT_FISH]);
        }
        else
        {
            skillDamageCollider.SetAttributes(baseDamage * 3 + Mathf.CeilToInt(baseDamage * _perfectOutcomeBonusDamage), 0, critChance, true);
            if (isOnBoat)
                SaveStateManager.instance.SaveFishCaught(boatFishTypes[outcomeIndex]);
            else
                SaveStateManager.instance.SaveFishCaught(regularFishTypes[outcomeIndex]);

            fisherman.IncreaseFishCaughtAmount(amountOfFishPerOutcome[(int)FishingRodOutcome.PERFECT_FISH], fishSizePerOutcome[(int)FishingRodOutcome.PERFECT_FISH]);
        }

        // Tags the collider with the skill ID passed in, after its attributes are set.
        skillDamageCollider.skillID = _skillID;
        animator.SetFloat("outcomeIndex", (float)outcomeIndex);
    }
}
