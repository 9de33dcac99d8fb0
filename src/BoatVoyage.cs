/*
 * Fisherman skill that gives a timed movement-speed buff, starts a damaging boat dash and then
 * rolls an outcome. Outcome 0 summons a shark found on the EnemyBoss layer, outcome 2 spawns
 * dolphins around the character, and outcome 1 adds nothing here. BoatRemoved undoes the summon
 * using the stored outcomeIndex and references, so it applies to the latest cast. Its
 * DefineOutcome replaces the base roll: only index 2 gets bonuses, and no index above 2 gets any
 * handling of its own.
 */
using System.Collections.Generic;
using UnityEngine;

public class BoatVoyage : FishermanRandomOutcomeSkill
{
    public float buffDuration = 30f;
    public float movSpeedBuffStrength = 0.2f;
    public float dashSpeed;
    public float dashDuration;
    public GameObject damageHitEffect;
    public BoatVoyageBuff boatVoyageBuff;
    public GameObject dolphinSpawnerPrefab;
    public GameObject boatVoyageSharkPrefab;

    /// <summary>
    /// Dolphins per spawn: 5, then 7 from level 3 and 10 at level 5.
    /// </summary>
    int dolphinAmount = 5;
    float sharkSizeMultiplier = 1.0f;

    Fisherman fisherman;
    DolphinSpawner currentDolphinSpawner;
    BoatVoyageShark boatVoyageShark;

    public override void LevelUpSkill()
    {
        base.LevelUpSkill();

        // Levels 2 and 4 each move 5 points from a miss to outcome 2, for example [0.5, 0.3, 0.2]
        // becomes [0.45, 0.3, 0.25].
        if (currentLevel == 2) {
            outcomeChances[0] -= 0.05f;
            outcomeChances[2] += 0.05f;
        }
        else if (currentLevel == 3) {
            dolphinAmount += 2;
        }
        else if (currentLevel == 4) {
            outcomeChances[0] -= 0.05f;
            outcomeChances[2] += 0.05f;
        }
        else if (currentLevel == 5) {
            // At level 5 the default 30 s buff lasts 60 s and the speed bonus rises from 0.2 to
            // 0.3.
            buffDuration += 30f;
            movSpeedBuffStrength = 0.3f;
            dolphinAmount += 3;
            sharkSizeMultiplier = 1.5f;
        }
    }

    public override void InitializeSkill(CharacterStatusEffectManager statusEffectManager)
    {
        base.InitializeSkill(statusEffectManager);

        fisherman = StageManager.instance.player as Fisherman;
    }

    public override void ApplySkillEffect(Vector3 position, Vector3 direction, Transform characterTransform, float _critChance)
    {
        // Clones the buff so this cast carries its own duration and bonus; the field keeps the
        // clone, so the next cast clones that.
        boatVoyageBuff = Instantiate(boatVoyageBuff);
        boatVoyageBuff.effectDuration = buffDuration;
        boatVoyageBuff.movementSpeedBonus = movSpeedBuffStrength;

        fisherman.ApplyStatusEffect(boatVoyageBuff);

        // From level 4 the dash adds half the skill damage, rounded up: with skillDamage 10 and a
        // Hoarder's Pride buff of 0.2 this gives 10 + 5 + 2 = 17, against 12 below level 4.
        if (currentLevel >= 4)
            fisherman.InitiateBoatDash(dashDuration, direction, skillDamage + Mathf.CeilToInt(skillDamage * 0.5f) + Mathf.CeilToInt(skillDamage * fisherman.GetHoardersPrideDamageBuff()), skillKnockback, damageHitEffect, dashSpeed, this);
        else
            fisherman.InitiateBoatDash(dashDuration, direction, skillDamage + Mathf.CeilToInt(skillDamage * fisherman.GetHoardersPrideDamageBuff()), skillKnockback, damageHitEffect, dashSpeed, this);

        // The dash and buff are applied before the roll, so they happen whatever the outcome.
        outcomeIndex = DefineOutcome();

        if (outcomeIndex == 0) {
            fisherman.SharkHasAppeared();
            StageManager.instance.SpawnSpecificEnemy(boatVoyageSharkPrefab);
            // The new shark is found afterwards by scanning a very large circle on the EnemyBoss
            // layer; the first hit carrying BoatVoyageShark is set up and the loop stops.
            Collider2D[] enemyHits = Physics2D.OverlapCircleAll(StageManager.instance.player.transform.position, 10000f, LayerMask.GetMask("EnemyBoss"));

            foreach (var hitEnemy in enemyHits)
            {
                boatVoyageShark = hitEnemy.GetComponent<BoatVoyageShark>();

                if (boatVoyageShark != null)
                {
                    // From level 3 the shark also gets the extra half of the skill damage.
                    if (currentLevel >= 3) {
                        boatVoyageShark.DefineDamage(skillDamage + Mathf.CeilToInt(skillDamage * 0.5f) + Mathf.CeilToInt(skillDamage * fisherman.GetHoardersPrideDamageBuff()));
                    }
                    else {
                        boatVoyageShark.DefineDamage(skillDamage + Mathf.CeilToInt(skillDamage * fisherman.GetHoardersPrideDamageBuff()));
                    }
                    boatVoyageShark.SetScale(sharkSizeMultiplier);
                    break;
                }
            }
        }
        else if (outcomeIndex == 2) {
            currentDolphinSpawner = Instantiate(dolphinSpawnerPrefab, characterTransform.position, Quaternion.identity).GetComponent<DolphinSpawner>();
            currentDolphinSpawner.DefineParameters(dolphinAmount, skillDamage + Mathf.CeilToInt(skillDamage * fisherman.GetHoardersPrideDamageBuff()), _critChance, characterTransform);
        }

        // Cooldown is marked only after DefineOutcome has already changed cooldownTimer through
        // Passionate Fishing.
        isInCooldown = true;
    }

    public void BoatRemoved()
    {
        if (outcomeIndex == 0) {
            if (boatVoyageShark != null) {
                boatVoyageShark.GoAway();
            }

            fisherman.SharkHasLeft();
        }
        else if (outcomeIndex == 2) {
            // Expects a spawner from an outcome-2 cast; the reference is cleared once the spawner
            // is destroyed.
            Destroy(currentDolphinSpawner.gameObject);
            currentDolphinSpawner = null;
        }
    }

    public override int DefineOutcome()
    {
        // Bonuses go into a copy, so they never build up in the stored chances across casts.
        var auxOutcomeChances = new List<float>(outcomeChances);
        float threshold = 0f;
        int outcome = 0;

        Fisherman playerRef = StageManager.instance.player as Fisherman;

        if (playerRef.IsBlessingOfTheSeaLearned()) {
            auxOutcomeChances[2] += playerRef.GetBlessingOfTheSeaGreatBonus();
        }

        if (playerRef.IsFoodChainLearned()) {
            auxOutcomeChances[2] += playerRef.GetFoodChainBuff();
        }

        // Loops are bounded by outcomeChances.Count, which the copy matches in length.
        for (int i = 0; i < outcomeChances.Count; i++) {
            threshold += auxOutcomeChances[i];
        }

        float randomVal = Random.Range(0f, threshold);
        float currentProb = 0f;

        for (int i = 0; i < outcomeChances.Count; i++) {
            currentProb += auxOutcomeChances[i];
            if (randomVal < currentProb) {
                outcome = i;
                break;
            }
        }

        // On a miss that Lucky Charm does not rescue, Passionate Fishing takes skillCooldown ×
        // strength off cooldownTimer, for example 20 × 0.1 = 2; outcome 2 adds the same amount.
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

        return outcome;
    }
}
