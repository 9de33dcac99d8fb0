/*
 * Fires a blast-fishing barrel in the aimed direction and tunes its outcome weights and upgrade
 * flags as the skill levels. LevelUpSkill shifts weight away from the boot outcome and turns on
 * ignite, extra damage and extra fish at set levels. ApplySkillEffect computes the aim angle,
 * throws the barrel with these settings and puts the skill on cooldown. CheckPassionateFishing
 * lets a rolled outcome move the cooldown timer.
 */
using UnityEngine;

public class FishyBusiness : RandomOutcomesSkill
{
    public GameObject barrelPrefab;
    public float range;
    public float thrownDuration;

    private bool shouldBarrelDoMoreDamage;
    private bool shouldCauseIgnite;
    private bool shouldSpawnMoreFish;
    private Fisherman fisherman;

    public override void InitializeSkill(CharacterStatusEffectManager statusEffectManager)
    {
        base.InitializeSkill(statusEffectManager);
        fisherman = StageManager.instance.player as Fisherman;
    }

    public override void LevelUpSkill()
    {
        base.LevelUpSkill();

        if(currentLevel == 2)
        {
            // Weights move in 0.05 steps; level 4 adds 0.1 while removing 0.05, so the weights do
            // not keep their earlier sum.
            outcomeChances[(int)FishingNetOutcome.BOOT] -= 0.05f;
            outcomeChances[(int)FishingNetOutcome.TURTLE] += 0.05f;
        }
        else if(currentLevel == 3)
        {
            shouldBarrelDoMoreDamage = true;
            shouldCauseIgnite = true;
        }
        else if(currentLevel == 4)
        {
            outcomeChances[(int)FishingNetOutcome.BOOT] -= 0.05f;
            outcomeChances[(int)FishingNetOutcome.TURTLE] += 0.05f;
            outcomeChances[(int)FishingNetOutcome.SIREN_SONG] += 0.05f;
        }
        else if(currentLevel == 5)
        {
            shouldSpawnMoreFish = true;
        }
    }

    public override void ApplySkillEffect(Vector3 position, Vector3 direction, Transform characterTransform, float _critChance)
    {
        float angle = Mathf.Atan2(direction.y, direction.x) * 180 / Mathf.PI;

        SummonBarrel(angle, characterTransform, _critChance);

        isInCooldown = true;
    }

    protected void SummonBarrel(float angle, Transform characterTransform,  float _critChance)
    {
        BlastFishingBarrel barrel = Instantiate(barrelPrefab, characterTransform.position, Quaternion.identity).GetComponent<BlastFishingBarrel>();
        // The target point lies range units from the character along the aim angle; the barrel
        // starts at the character.
        Vector3 position = new Vector3(characterTransform.position.x + Mathf.Cos(angle * Mathf.Deg2Rad) * range, characterTransform.position.y + Mathf.Sin(angle * Mathf.Deg2Rad) * range, 0);
        // Hoarder's Pride adds a share of damage rounded up; e.g. 20 with a 0.15 buff gives 20 + 3
        // = 23.
        barrel.DefineParameters(position, thrownDuration, skillDamage + Mathf.CeilToInt(skillDamage * fisherman.GetHoardersPrideDamageBuff()), 
            skillKnockback, _critChance, outcomeChances, shouldCauseIgnite, shouldBarrelDoMoreDamage, shouldSpawnMoreFish, this, skillID);
    }

    public void CheckPassionateFishing(int chosenIndex)
    {
        // A boot subtracts cooldown times strength from the timer and a turtle or siren adds it;
        // e.g. cooldown 10 and strength 0.1 move it by 1. Scared fish leave it unchanged.
        if (chosenIndex == (int)FishingNetOutcome.BOOT)
        {
            if (fisherman.IsPassionateFishingLearned())
                cooldownTimer -= skillCooldown * fisherman.GetCurrentPassionateFishingStrength();
        }
        else if (chosenIndex == (int)FishingNetOutcome.TURTLE)
        {
            if (fisherman.IsPassionateFishingLearned())
                cooldownTimer += skillCooldown * fisherman.GetCurrentPassionateFishingStrength();
        }
        else if (chosenIndex == (int)FishingNetOutcome.SIREN_SONG)
        {
            if (fisherman.IsPassionateFishingLearned())
                cooldownTimer += skillCooldown * fisherman.GetCurrentPassionateFishingStrength();
        }
    }
}
