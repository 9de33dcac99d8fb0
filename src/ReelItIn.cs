/*
 * A two-press fishing skill. The first cast summons a FishingNet aimed range units from the
 * character. The next cast pulls that net, but only once the net says it can be pulled.
 * NotifyNetReachedCharacter clears the net and starts the cooldown. Level-ups shift outcome
 * weights and raise extra fish and net size, and CheckPassionateFishing lets drawn outcomes move
 * cooldownTimer.
 */
using UnityEngine;

public class ReelItIn : RandomOutcomesSkill
{
    public float range = 1.7f;
    public GameObject skillPrefab;

    public float timeToTurnOutcomeBetter;

    /// <summary>
    /// Non-null from SummonNet until NotifyNetReachedCharacter. While it is set, casts pull instead
    /// of summon, so only one net exists per skill.
    /// </summary>
    private FishingNet currentFishingNet;

    /// <summary>
    /// Goes 1 → 1.4 at level 3 → 2 at level 5 and is passed to each new net.
    /// </summary>
    private float skillSizeMultiplier = 1f;

    /// <summary>
    /// Goes 0 → 1 → 2 → 3 at levels 3, 4 and 5.
    /// </summary>
    private int extraFishAmount;

    private bool otherFishOutcomesUnlocked;

    private bool canGetBetterOutcome;

    private Fisherman fisherman; 

    public override void InitializeSkill(CharacterStatusEffectManager statusEffectManager)
    {
        base.InitializeSkill(statusEffectManager);

        fisherman = StageManager.instance.player as Fisherman;
    }

    public override void LevelUpSkill()
    {
        base.LevelUpSkill();

        // Level 2 moves 0.05 from Terrible to Great. Level 5 repeats that and adds 0.05 to
        // Perfect, making the sum 0.05 larger.
        if (currentLevel == 2)
        {
            otherFishOutcomesUnlocked = true;
            outcomeChances[(int)RodrigoFishingBarIndex.Terrible] -= 0.05f;
            outcomeChances[(int)RodrigoFishingBarIndex.Great] += 0.05f;

        }
        else if (currentLevel == 3)
        {
            extraFishAmount = 1;
            skillSizeMultiplier = 1.4f;
        }
        else if (currentLevel == 4)
        {
            extraFishAmount = 2;

            canGetBetterOutcome = true;
        }
        else if (currentLevel == 5)
        {
            extraFishAmount = 3;
            skillSizeMultiplier = 2f;

            outcomeChances[(int)RodrigoFishingBarIndex.Terrible] -= 0.05f;
            outcomeChances[(int)RodrigoFishingBarIndex.Great] += 0.05f;
            outcomeChances[(int)RodrigoFishingBarIndex.Perfect] += 0.05f;
        }
    }

    /// <summary>
    /// Without a net the skill is always usable; with one, only when CanNetBePulled allows the
    /// pull.
    /// </summary>
    public override bool CanUseSkill(Transform characterTransform)
    {
        if (currentFishingNet != null)
        {
            if (currentFishingNet.CanNetBePulled())
            {
                return true; 
            }
            else
            {
                return false;
            }
           
        }

        return true;
    }

    public override void ApplySkillEffect(Vector3 position,Vector3 direction, Transform characterTransform, float _critChance)
    {
        if (currentFishingNet != null)
        {
            currentFishingNet.PullNet(); 

        }
        else
        {          
            // The aim is turned into degrees here, and SummonNet converts it back to a unit
            // offset.
            SummonNet(Mathf.Atan2(direction.y, direction.x) * 180 / Mathf.PI, characterTransform, _critChance);

        }
    }

    protected void SummonNet(float angle, Transform characterTransform, float _critChance)
    {
        // The net starts at the character and is given the offset point as its target.
        FishingNet fishingNet = Instantiate(skillPrefab, characterTransform.position, Quaternion.identity).GetComponent<FishingNet>();

        Vector3 newPosition = new Vector3(characterTransform.position.x + Mathf.Cos(angle * Mathf.Deg2Rad) * range, characterTransform.position.y + Mathf.Sin(angle * Mathf.Deg2Rad) * range, 0f);

        // Damage uses the Hoarders Pride rule (10 with a 0.25 buff gives 13); the skill is passed
        // as a reference so the net can report back.
        fishingNet.DefineParameters(newPosition, skillDamage + Mathf.CeilToInt(skillDamage * fisherman.GetHoardersPrideDamageBuff()), skillKnockback, _critChance, outcomeChances, canGetBetterOutcome, timeToTurnOutcomeBetter, extraFishAmount, skillSizeMultiplier, this, otherFishOutcomesUnlocked, this);

        currentFishingNet = fishingNet;
    }

    /// <summary>
    /// The cooldown starts here, after the net returns, not when it is thrown or pulled.
    /// </summary>
    public void NotifyNetReachedCharacter()
    {
        currentFishingNet = null;
        isInCooldown = true;
    }

    /// <summary>
    /// If Passionate Fishing is learned, Terrible subtracts skillCooldown × strength from
    /// cooldownTimer, Great or Perfect adds it, and other indices leave it alone.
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
