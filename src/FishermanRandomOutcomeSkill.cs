/*
 * Base outcome roll for Fisherman skills with four weighted outcomes. It rolls an index against a
 * copy of outcomeChances boosted by Blessing of the Sea and Food Chain, then updates Lucky Charm,
 * Food Chain and Passionate Fishing for that index. Indices 2 and 3 are written, so the list needs
 * at least four entries. The copy keeps bonuses from building up in the stored chances between
 * rolls.
 */
using System.Collections.Generic;
using UnityEngine;

public class FishermanRandomOutcomeSkill : RandomOutcomesSkill
{
    public override int DefineOutcome()
    {
        List<float> auxOutcomeChances = new List<float>();
        for (int i = 0; i < outcomeChances.Count; i++) {
            auxOutcomeChances.Add(outcomeChances[i]);
        }

        float threshold = 0f;
        int outcome = 0;

        Fisherman playerRef = StageManager.instance.player as Fisherman;

        if (playerRef.IsBlessingOfTheSeaLearned()) {
            auxOutcomeChances[2] += playerRef.GetBlessingOfTheSeaGreatBonus();
            auxOutcomeChances[3] += playerRef.GetBlessingOfTheSeaPerfectBonus();
        }

        if (playerRef.IsFoodChainLearned()) {
            auxOutcomeChances[2] += playerRef.GetFoodChainBuff();
            auxOutcomeChances[3] += playerRef.GetFoodChainPerfectBuff();
        }
        
        // Summing gives the range of the roll, so the weights need not total 1.
        for (int i = 0; i < outcomeChances.Count; i++) {
            threshold += auxOutcomeChances[i];
        }

        float randomVal = Random.Range(0f, threshold);
        float currentProb = 0f;

        // With weights [0.3, 0.4, 0.2, 0.1] and a roll of 0.8, the running totals are 0.3, 0.7 and
        // 0.9, so the result is index 2.
        for (int i = 0; i < outcomeChances.Count; i++) {
            currentProb += auxOutcomeChances[i];
            if (randomVal < currentProb) {
                outcome = i;
                break;
            }
        }

        // A miss is turned into outcome 1 if Lucky Charm activates. Otherwise the counter advances
        // and Passionate Fishing lowers cooldownTimer by skillCooldown × strength, for example 10
        // × 0.2 = 2.
        if (outcome == 0) {
            if (playerRef.IsLuckyCharmLearned()) {
                if (playerRef.ShouldLuckyCharmActivate()) {
                    outcome = 1;
                }
                else {
                    playerRef.IncreaseLuckyCharmCounter();
                    if (playerRef.IsPassionateFishingLearned()) {
                        cooldownTimer -= skillCooldown * playerRef.GetCurrentPassionateFishingStrength();
                    }
                }
            }
            else if (playerRef.IsPassionateFishingLearned()) {
                cooldownTimer -= skillCooldown * playerRef.GetCurrentPassionateFishingStrength();
            }
        }
        else if (outcome == 1) {
            // Outcome 1 leaves cooldownTimer as it is and only grows Food Chain's buff.
            if (playerRef.IsFoodChainLearned()) {
                playerRef.IncreaseFoodChainBuff();
            }
        }
        else if (outcome == 2) {
            if (playerRef.IsFoodChainLearned()) {
                playerRef.ResetFoodChainBuff();
            }
            if (playerRef.IsPassionateFishingLearned()) {
                cooldownTimer += skillCooldown * playerRef.GetCurrentPassionateFishingStrength();
            }
        }
        else {
            // Index 3 and any higher index behave like outcome 2: Food Chain resets and
            // cooldownTimer rises by skillCooldown × strength.
            if (playerRef.IsFoodChainLearned()) {
                playerRef.ResetFoodChainBuff();
            }
            if (playerRef.IsPassionateFishingLearned()) {
                cooldownTimer += skillCooldown * playerRef.GetCurrentPassionateFishingStrength();
            }
        }

        return outcome;
    }
}
