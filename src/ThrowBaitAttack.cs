/*
 * Bait thrown by the IrresistibleLure skill. DefineParameters copies the skill's outcome weights,
 * sets the normal and ten-times big-fish damage colliders, rolls an outcome and picks how long the
 * bait stays from that outcome and the extra-cycle flag. It also configures the chance-raising
 * collider. Update counts down that time and then plays the big-fish or vanish animation.
 * DefineOutcome adds Fisherman passive bonuses to the weights before rolling, updates the passive
 * counters afterwards and reports the result to the skill.
 */
using System.Collections.Generic;
using UnityEngine;

public class ThrowBaitAttack : MonoBehaviour
{
    public SkillChanceIncreasingCollider increasingChanceCollider;
    public Animator animator;
    public SkillDamageCollider damageCollider;
    public SkillDamageCollider bigFishCollider;
    public SoundEffectsManager soundEffectsManager;
    private float skillDuration;
    private int skillDamage;
    private float skillKnockback;
    private float critChance;
    private float elapsedTime;
    private bool shouldIncreaseGreatOutcomeChances;
    private bool shouldIncreasePerfectOutcomeChances;
    private bool isVanishing;
    private int outcomeIndex;

    /// <summary>
    /// A private copy filled in DefineParameters, so the bonuses DefineOutcome adds never touch the
    /// caller's list.
    /// </summary>
    private List<float> outcomeChances = new List<float>();

    private IrresistibleLure skillRef;

    /// <summary>
    /// The looping sound is stopped whether the bait is disabled or destroyed.
    /// </summary>
    private void OnDisable()
    {
        soundEffectsManager.StopLoopSound();
    }

    private void OnDestroy()
    {
        soundEffectsManager.StopLoopSound();
    }


    private void Update()
    {
        // After the duration runs out, isVanishing stays set, so the end animation plays only
        // once.
        if (!isVanishing)
        {
            elapsedTime += Time.deltaTime;

            if (elapsedTime > skillDuration)
            {
                elapsedTime = 0;
                isVanishing = true;
                // A Treasure roll ends with the big-fish animation, and every other outcome just
                // vanishes.
                if (outcomeIndex == (int)FishermanOutcomes.Treasure)
                    animator.Play("BigFish");
                else
                    animator.Play("Vanish");
            }
        }
    }

    public void DefineParameters(int _skillDamage, float _skillKnockback, float _critChance, List<float> _outcomeChances, 
        bool _shouldIncreaseGreatOutcomeChances, bool _shouldIncreasePerfectOutcomeChances, bool _shouldDoOneMoreCycle, IrresistibleLure _skillRef)
    {
        // The copy must be filled before DefineOutcome below, which reads and changes it.
        for (int i = 0; i < _outcomeChances.Count; i++)
            outcomeChances.Add(_outcomeChances[i]);

        skillDamage = _skillDamage;
        skillKnockback = _skillKnockback;
        critChance = _critChance;
        shouldIncreaseGreatOutcomeChances = _shouldIncreaseGreatOutcomeChances;
        shouldIncreasePerfectOutcomeChances = _shouldIncreasePerfectOutcomeChances;
        skillRef = _skillRef;
        damageCollider.SetAttributes(skillDamage, skillKnockback, critChance, true);
        // Big-fish hits deal ten times the skill damage: 12 becomes 120.
        bigFishCollider.SetAttributes(skillDamage * 10, skillKnockback, critChance, true);
        outcomeIndex = DefineOutcome();
        // Junk bait lasts about 3.32 and other outcomes 3.64.
        if (outcomeIndex == (int)FishermanOutcomes.Junk)
        {
            skillDuration = 3.3200002f;
        }
        else
        {
            skillDuration = 3.64f;
        }

        // The extra cycle adds 2.40 or 2.72, giving about 5.72 for Junk and 6.36 for other
        // outcomes.
        if (_shouldDoOneMoreCycle)
        {
            if (outcomeIndex == (int)FishermanOutcomes.Junk)
            {
                skillDuration += 2.40f;
            }
            else
            {
                skillDuration += 2.72f;
            }
        }

        animator.SetFloat("outcomeIndex", outcomeIndex);

        // Fixed increases of 0.1 for the great slot and 0.05 for the perfect slot, each applied
        // only when its flag is true.
        increasingChanceCollider.DefineParameters(shouldIncreaseGreatOutcomeChances, 0.1f, shouldIncreasePerfectOutcomeChances, 0.05f);
    }

    /// <summary>
    /// Weighted roll over the copied weights; a roll equal to the total weight, or an empty list,
    /// leaves index 0.
    /// </summary>
    public int DefineOutcome()
    {
        float totalWeight = 0;
        int index = 0;

        Fisherman fisherman = (Fisherman)StageManager.instance.player;
        // Bonuses are added to the stored weights, so a second call would stack them again.
        if (fisherman.IsBlessingOfTheSeaLearned())
        {
            outcomeChances[(int)FishermanOutcomes.Great] += fisherman.GetBlessingOfTheSeaGreatBonus();
            outcomeChances[(int)FishermanOutcomes.Treasure] += fisherman.GetBlessingOfTheSeaPerfectBonus();
        }

        if (fisherman.IsFoodChainLearned())
        {
            outcomeChances[(int)FishermanOutcomes.Great] += fisherman.GetFoodChainBuff();
            outcomeChances[(int)FishermanOutcomes.Treasure] += fisherman.GetFoodChainPerfectBuff();
        }

        for (int i = 0; i < outcomeChances.Count; i++)
        {
            totalWeight += outcomeChances[i];
        }

        float randomValue = Random.Range(0, totalWeight);

        float cumulativeWeight = 0;
        for (int i = 0; i < outcomeChances.Count; i++)
        {
            cumulativeWeight += outcomeChances[i];
            if (randomValue < cumulativeWeight)
            {
                index = i;
                break;
            }
        }
            
        // With LuckyCharm learned, a Junk roll either becomes Good or advances the charm's
        // counter.
        if (index == (int)FishermanOutcomes.Junk)
        {
            if (fisherman.IsLuckyCharmLearned())
            {
                //Give another chance to outcome
                if (fisherman.ShouldLuckyCharmActivate())
                {
                    index = (int)FishermanOutcomes.Good;
                }
                else
                {
                    fisherman.IncreaseLuckyCharmCounter();
                }
            }
        }
        else if (index == (int)FishermanOutcomes.Good)
        {
            if (fisherman.IsFoodChainLearned())
            {
                fisherman.IncreaseFoodChainBuff();
            }
        }
        else if (index == (int)FishermanOutcomes.Great)
        {
            if (fisherman.IsFoodChainLearned())
            {
                fisherman.ResetFoodChainBuff();
            }
        }
        else if (fisherman.IsFoodChainLearned())
        {
            fisherman.ResetFoodChainBuff();
        }

        // The final index, after any LuckyCharm change, is reported to the owning skill.
        skillRef.CheckPassionateFishing(index);

        return index;
    }
}
