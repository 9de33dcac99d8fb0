/*
 * A placed cage that waits out a preparation time, rolls a weighted outcome from 0 to 3 and, when
 * opened, becomes a crustacean attacker that carries that outcome. CrustaceanFrustration spawns it
 * and calls DefineParameters, and PlaceFinish then starts the preparation timer, which Update
 * advances and shows on durationIndicator. Once ready, the cage may keep rolling again for a
 * better result and counts down to its disappearance. OpenCage, reached through
 * CageFishingHarvestCollider, spawns the CageFishingCrustacean and destroys the cage.
 * DefineOutcome also passes each result to the Fisherman's passive counters and to the skill's
 * CheckPassionateFishing.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
public class CageFishingCage : RandomOutcomePlayerObject
{
    public CageFishingCrustacean crustaceanPrefab;
    public SkillDurationIndicator durationIndicator;
    /// <summary>
    /// Seconds the cage stays openable after it becomes ready; this countdown only runs in the
    /// ready branch of Update.
    /// </summary>
    public float timeToDisappear = 40f;

    public Animator animator;

    // SKILL PARAMETERS
    private int skillDamage;
    private float skillKnockback;
    private float critChance;
    private float preparationTime;
    private bool shouldCauseBleeding;
    private bool canGetBetterOutcome;
    private bool shouldDoDoubleAttack;

    // INTERNAL TIMERS
    private float elapsedTime;
    private bool isReady; // how the player knows when to open the cage
    private bool isPreparing;

    // OUTCOME
    private int currentOutcomeIndex;

    private CrustaceanFrustration skillRef;

    private int skillID;

    private float disappearTimer;
    private bool isDisappearing;
    public void DefineParameters(int _skillDamage, float _skillKnockback, float _critChance, List<float> _outcomeChances, float _preparationTime,bool _canGetBetterOutcome , bool _shouldCauseBleeding, bool _shouldDoDoubleAttack, CrustaceanFrustration _skillRef, int _skillID)
    {
        this.skillDamage = _skillDamage;
        this.skillKnockback = _skillKnockback;
        this.critChance = _critChance;
        this.skillID = _skillID;

        // The skill's float chances are appended one by one into the inherited outcomeChances
        // list, so bonuses that DefineOutcome adds change this cage's list rather than the
        // skill's.
        for (int i=0; i<_outcomeChances.Count; i++)
        {
            this.outcomeChances.Add(_outcomeChances[i]);
        }
        this.preparationTime = _preparationTime;
        this.canGetBetterOutcome = _canGetBetterOutcome;
        this.shouldCauseBleeding = _shouldCauseBleeding;
        this.shouldDoDoubleAttack = _shouldDoDoubleAttack;
        this.skillRef = _skillRef;
    }
    private void Update()
    {
        // Once the disappear animation has started, Update does nothing more, and OpenCage also
        // returns early.
        if (isDisappearing )
        {
            return;
        }
        if (!isReady)
        {
            // Nothing advances until PlaceFinish sets isPreparing.
            if (isPreparing)
            {
                elapsedTime += Time.deltaTime;
                // Gives a fill ratio from 0 to 1; for example, 1.5 s into a 3 s preparation gives
                // 0.5.
                durationIndicator.UpdateIndicator(elapsedTime / preparationTime);
                if (elapsedTime > preparationTime)
                {
                    // When rolling again is allowed, the indicator stays visible because it then
                    // shows the timer for the next roll.
                    if (!canGetBetterOutcome)
                    {
                        durationIndicator.gameObject.SetActive(false);
                    }
                    currentOutcomeIndex = DefineOutcome();
                    elapsedTime = 0f;
                    isReady = true;
                }
            }
        } else
        {
            // With canGetBetterOutcome, the cage rolls again every preparationTime while the
            // result is below 2. The fresh DefineOutcome result replaces the index, so rolling
            // stops once a roll lands on 2 or 3.
            if (canGetBetterOutcome && currentOutcomeIndex<2)
            {
                elapsedTime += Time.deltaTime;
                durationIndicator.UpdateIndicator(elapsedTime / preparationTime);
                if (elapsedTime > preparationTime)
                {
                    currentOutcomeIndex += 1;
                    if (currentOutcomeIndex == 2)
                    {
                        durationIndicator.gameObject.SetActive(false);
                    }
                    currentOutcomeIndex = DefineOutcome();
                    elapsedTime = 0f;
                    isReady = true;
                }
            }

            // The disappear countdown only advances after the cage is ready.
            disappearTimer += Time.deltaTime;
            if (disappearTimer > timeToDisappear)
            {
                isDisappearing = true;
                animator.Play("Disappear");
            }
        }
    }

    void PlaceFinish()
    {
        isPreparing = true;
    }

    /// <summary>
    /// Weighted roll: sums the chances, draws a value in [0, total] and returns the first index
    /// whose running sum exceeds it. For example, with chances 0.5, 0.3, 0.15, 0.05 and a draw of
    /// 0.6, the running sums are 0.5 and then 0.8, so the result is index 1.
    /// </summary>
    public int DefineOutcome()
    {
        float total = 0f;
        int index =0;
        Fisherman fisherman = StageManager.instance.player as Fisherman;
        // The bonuses are added into the stored list, so each later roll on this cage starts from
        // the raised values.
        if (fisherman.IsBlessingOfTheSeaLearned())
        {
            this.outcomeChances[2] += fisherman.GetBlessingOfTheSeaGreatBonus();
            this.outcomeChances[3] += fisherman.GetBlessingOfTheSeaPerfectBonus();
        }
        if (fisherman.IsFoodChainLearned())
        {
            this.outcomeChances[2] += fisherman.GetFoodChainBuff();
            this.outcomeChances[3] += fisherman.GetFoodChainPerfectBuff();
        }
        for (int i = 0; i < outcomeChances.Count; i++)
        {
            total += outcomeChances[i];
        }

        float randomValue = UnityEngine.Random.Range(0f, total);
        float currentValue = 0f;
        // A draw exactly equal to total matches no entry and leaves index at 0.
        for (int i = 0; i < outcomeChances.Count; i++)
        {
            currentValue += outcomeChances[i];
            if (randomValue < currentValue)
            {
                index = i; 
                break;
            }
        }

        // Lucky Charm can promote a regular result to better; when it does not trigger, its
        // counter grows instead.
        if (index == 0)
        {
            if (fisherman.IsLuckyCharmLearned())
            {
                if (fisherman.ShouldLuckyCharmActivate())
                {
                    index = 1;
                }
                else
                {
                    fisherman.IncreaseLuckyCharmCounter();
                }
            }
        }
        else if (index == 1)
        {
            // Food Chain builds its buff on a better result and clears it on a great or perfect
            // one.
            if (fisherman.IsFoodChainLearned())
            {
                fisherman.IncreaseFoodChainBuff();
            }
        } else if (index == 2)
        {
            if (fisherman.IsFoodChainLearned())
            {
                fisherman.ResetFoodChainBuff();
            }
        } else
        {
            if (fisherman.IsFoodChainLearned())
            {
                fisherman.ResetFoodChainBuff();
            }
        }
        // This is reported after the Lucky Charm step, so the skill's cooldown reacts to the final
        // index.
        skillRef.CheckPassionateFishing(index);

        return index;
    }

    /// <summary>
    /// Only a ready cage that is not disappearing opens. The crustacean takes the stored stats and
    /// outcome, and the cage object is then destroyed.
    /// </summary>
    public void OpenCage()
    {
        if (isDisappearing)
        {
            return;
        }
        if (isReady)
        {
            CageFishingCrustacean crustacean = Instantiate(crustaceanPrefab, transform.position, Quaternion.identity).GetComponent<CageFishingCrustacean>();
            crustacean.DefineParameters(skillDamage, skillKnockback, critChance, shouldDoDoubleAttack, shouldCauseBleeding, currentOutcomeIndex, skillID);

            Destroy(gameObject);
        }
    }
}
