/*
 * A fishing skill that drops a RodrigoDecoy at the cast position and hands it this skill's damage,
 * outcome chances and fish settings. Level-ups move weight from Terrible toward Great and Perfect,
 * add fish, kraken tentacles and uses, and turn on enemy pulling. Casts spend uses, and the
 * cooldown starts only once they run out. The decoy reports its drawn outcome back through
 * CheckPassionateFishing, which can shift cooldownTimer.
 */
using BezierSolution;
using UnityEngine;

public class HereFishyFishy : RandomOutcomesSkill
{
    /// <summary>
    /// Passed unchanged to each new decoy; level-ups change only fishAmount, krakenTentacleAmount
    /// and shouldPullEnemies among these settings.
    /// </summary>
    public float durationUntilFishShowsUp = 2f;
    public float fishSpawnRange = 3f;
    public float krakenDuration = 5f;

    public int fishAmount = 1;
    public float fishSizeMultiplier = 1f;
    public int krakenTentacleAmount = 3;

    public GameObject decoyPrefab;

    public bool shouldPullEnemies;

    /// <summary>
    /// Cached in InitializeSkill and dereferenced by SpawnDecoy and CheckPassionateFishing, so
    /// InitializeSkill must run before the first cast.
    /// </summary>
    private Fisherman fisherman; 

    public override void InitializeSkill(CharacterStatusEffectManager statusEffectManager)
    {
        base.InitializeSkill(statusEffectManager);

        fisherman = StageManager.instance.player as Fisherman;

    }
    public override void LevelUpSkill()
    {
        base.LevelUpSkill();

        // Level 2 takes 0.025 from Terrible and gives 0.05 to Great, so the weights' sum grows by
        // 0.025. The decoy draws against the actual sum, so the weights need not add up to 1.
        if (currentLevel == 2)
        {
            outcomeChances[(int)RodrigoFishingBarIndex.Terrible] -= 0.025f;
            outcomeChances[(int)RodrigoFishingBarIndex.Great] += 0.05f;

        }
        else if (currentLevel == 3)
        {
            // With the default of 1, fishAmount becomes 3 here and 6 at level 5.
            fishAmount += 2;
            krakenTentacleAmount = 4;
            IncreaseNumberOfUses(1);
        }
        else if (currentLevel == 4)
        {
            shouldPullEnemies = true;
            outcomeChances[(int)RodrigoFishingBarIndex.Terrible] -= 0.015f;
            outcomeChances[(int)RodrigoFishingBarIndex.Great] += 0.05f;
            outcomeChances[(int)RodrigoFishingBarIndex.Perfect] += 0.05f;
        }
        else if (currentLevel == 5)
        {
            fishAmount += 3;
            krakenTentacleAmount = 5;
            IncreaseNumberOfUses(1);
        }

    }

    public override void ApplySkillEffect(Vector3 position, Vector3 direction, Transform characterTransform, float _critChance)
    {
        float angle = Mathf.Atan2(direction.y, direction.x) * 180 / Mathf.PI;

        SpawnDecoy(position, angle, _critChance);

        // Each cast spends one use. When the count reaches 0, it refills to numberOfUses and the
        // cooldown starts; with two uses, the second cast starts the cooldown.
        currentNumberOfUses--;
        UpdateNumberOfUses(false);

        if (currentNumberOfUses <= 0)
        {
            currentNumberOfUses = numberOfUses;
            isInCooldown = true;
        }

    }

    private void SpawnDecoy(Vector3 position, float angle, float critChance)
    {
        GameObject decoy = Instantiate(decoyPrefab, position, Quaternion.identity);

        RodrigoDecoy rodrigoDecoy = decoy.GetComponent<RodrigoDecoy>();

        // Damage adds the rounded-up Hoarders Pride share: with skillDamage 10 and a buff of 0.25,
        // it is 10 + ceil(2.5) = 13.
        rodrigoDecoy.DefineParameters(skillDamage + Mathf.CeilToInt(skillDamage * fisherman.GetHoardersPrideDamageBuff()), skillKnockback, critChance, outcomeChances, durationUntilFishShowsUp, fishSpawnRange, fishAmount, fishSizeMultiplier, krakenDuration, krakenTentacleAmount, shouldPullEnemies, this); 
    }

    /// <summary>
    /// Called by the decoy with its drawn index. If Passionate Fishing is learned, Terrible
    /// subtracts skillCooldown × strength from cooldownTimer, Great or Perfect adds it, and any
    /// other index leaves the timer unchanged.
    /// </summary>
    public void CheckPassionateFishing(int chosenIndex)
    {
        if (chosenIndex == (int)RodrigoFishingBarIndex.Terrible)
        {
            if (fisherman.IsPassionateFishingLearned())
            {
                cooldownTimer -= skillCooldown * fisherman.GetCurrentPassionateFishingStrength();
            }

        }
        else if (chosenIndex == (int)RodrigoFishingBarIndex.Great)
        {
            if (fisherman.IsPassionateFishingLearned())
            {
                cooldownTimer += skillCooldown * fisherman.GetCurrentPassionateFishingStrength();
            }
        }
        else if (chosenIndex == (int)RodrigoFishingBarIndex.Perfect)
        {
            if (fisherman.IsPassionateFishingLearned())
            {
                cooldownTimer += skillCooldown * fisherman.GetCurrentPassionateFishingStrength();
            }
        }
    }
}
