/*
 * Crane attack spawned by SalvagingCrane. DefineParameters stores the values the skill hands over,
 * scales the buff and healing areas, sets the damage collider and passes the outcome to the
 * animator. On a Great outcome it also rolls a gem that decides which buffs the buff area grants.
 * The private SpawnExplosion, SpawnChest and ResetCooldown use the stored values to deal explosion
 * damage, drop a chest and restart the skill's cooldown.
 */
using System.Collections.Generic;
using UnityEngine;

public class SalvagingCraneAttack : MonoBehaviour
{
    public Animator animator;
    public GameObject explosionPrefab;
    public Transform explosionSpawnPoint;
    /// <summary>
    /// Relative weights, not probabilities, because DefineGem rolls against their sum; index 0
    /// grants the damage buffs and index 1 the shield.
    /// </summary>
    public List<float> gemChances = new List<float>();
    public SkillDamageCollider damageCollider;
    public ShieldBuff shieldBuff;
    public StatBuff weaponDamageBuff;
    public StatBuff skillDamageBuff;

    public GameObject chestPrefab;
    public Transform chestSpawnPoint;

    public BuffAreaCollider buffArea;
    public HealingArea healingArea;

    private int skillDamage;
    private float skillKnockback;
    private float critChance;
    private bool shouldCraneDoMoreDamage;
    private bool shouldResetCooldown;
    private float effectAreaMultiplier;
    private int outcomeIndex;

    private SalvagingCrane salvagingCraneSkill;
    private int skillID;

    /// <summary>
    /// Must run once right after spawning, because every other method reads the values stored here.
    /// </summary>
    public void DefineParameters(int _skillDamage, float _skillKnockback, float _critChance, int _outcomeIndex, float _effectAreaMultiplier, bool _shouldCraneDoMoreDamage, bool _shouldResetCooldown, SalvagingCrane _salvagingCraneSkill, int _skillID)
    {
        skillID = _skillID;
        outcomeIndex = _outcomeIndex;
        skillDamage = _skillDamage;
        skillKnockback = _skillKnockback;
        critChance = _critChance;
        shouldCraneDoMoreDamage = _shouldCraneDoMoreDamage;
        shouldResetCooldown = _shouldResetCooldown;
        salvagingCraneSkill = _salvagingCraneSkill;
        effectAreaMultiplier = _effectAreaMultiplier;

        // These multiply the parents' existing scale, so a second call to DefineParameters would
        // compound the enlargement.
        buffArea.transform.parent.localScale *= effectAreaMultiplier;
        healingArea.transform.parent.localScale *= effectAreaMultiplier;
        // Level-3 cranes deal 50% more, rounded up: 15 becomes 15 + CeilToInt(7.5) = 23.
        // SpawnExplosion still uses the unboosted skillDamage.
        if (shouldCraneDoMoreDamage)
            damageCollider.SetAttributes(skillDamage + Mathf.CeilToInt(skillDamage * 0.5f), skillKnockback, critChance, true);
        else
            damageCollider.SetAttributes(skillDamage, skillKnockback, critChance, true);

        animator.SetFloat("outcomeIndex", outcomeIndex);
        // Only the Great outcome rolls a gem; other outcomes set no buff on the buff area here.
        if (outcomeIndex == (int)FishermanOutcomes.Great)
        {
            int gemIndex = DefineGem();
            animator.SetFloat("gemIndex", gemIndex);
            if (gemIndex == 0)
            {
                // The buff is cloned first so that setting its duration to 30 and strength to 0.2
                // does not change the referenced original; the skill damage buff below gets the
                // same treatment.
                weaponDamageBuff = Instantiate(weaponDamageBuff);
                weaponDamageBuff.hasDuration = true;
                weaponDamageBuff.effectDuration = 30;
                weaponDamageBuff.effectStrength = 0.2f;
                buffArea.SetStatusEffect(weaponDamageBuff, false);

                skillDamageBuff = Instantiate(skillDamageBuff);
                skillDamageBuff.hasDuration = true;
                skillDamageBuff.effectDuration = 30;
                skillDamageBuff.effectStrength = 0.2f;
                buffArea.SetStatusEffect(skillDamageBuff, false);
            }
            else if (gemIndex == 1)
            {
                // The shield buff is cloned and handed to the buff area with its settings
                // unchanged.
                shieldBuff = Instantiate(shieldBuff);
                buffArea.SetStatusEffect(shieldBuff, false);
            }
        }
    }

    /// <summary>
    /// Uses the unboosted damage with double knockback, scales the explosion by the same area
    /// multiplier as the buff areas and tags it with the skill ID.
    /// </summary>
    private void SpawnExplosion()
    {
        GameObject bullet = Instantiate(explosionPrefab, explosionSpawnPoint.position, Quaternion.identity);
        SkillDamageCollider damageCollider = bullet.GetComponent<SkillDamageCollider>();
        damageCollider.SetAttributes(skillDamage, skillKnockback * 2, critChance, true);
        damageCollider.transform.localScale *= effectAreaMultiplier;
        damageCollider.skillID = this.skillID;
    }


    /// <summary>
    /// Drops a skill chest worth 5% of the stage's winning gold, rounded up (130 gives
    /// CeilToInt(6.5) = 7), and records one treasure found. The cast requires the stage stats
    /// manager to be a FishermanStageStatsManager.
    /// </summary>
    private void SpawnChest()
    {
        GameObject chest = Instantiate(chestPrefab, chestSpawnPoint.position, Quaternion.identity);
        Chest chestScript = chest.GetComponent<Chest>();
        chestScript.chestType = ChestType.Skill;
        chestScript.goldAmount = Mathf.CeilToInt(StageManager.instance.amountOfGoldForWinning * 0.05f);
        ((FishermanStageStatsManager)StageStatsManager.instance).IncreaseTreasureFoundAmount(1);
    }

    /// <summary>
    /// Restarts the owning skill's cooldown only when the level-5 flag is set; otherwise nothing
    /// happens.
    /// </summary>
    private void ResetCooldown()
    {
        if (shouldResetCooldown)
        {
            salvagingCraneSkill.ResetSkillCooldown();
        }
    }

    /// <summary>
    /// Weighted roll: with weights [3, 1] the total is 4, a roll of 2.5 lands below the first
    /// cumulative weight 3 and returns 0, and a roll of 3.2 returns 1.
    /// </summary>
    private int DefineGem()
    {
        float totalWeight = 0;
        int index = 0;
        float randomValue;

        for (int i = 0; i < gemChances.Count;  i++)
        {
            totalWeight += gemChances[i];
        }

        // The float Random.Range can return totalWeight itself, which matches no entry and leaves
        // index 0, as does an empty or all-zero list.
        randomValue = Random.Range(0, totalWeight);

        float cumulativeWeight = 0;
        for (int i = 0; i < gemChances.Count; i++)
        {
            cumulativeWeight += gemChances[i];
            if (randomValue < cumulativeWeight)
            {
                index = i;
                break;
            }
        }

        return index;
    }
}
