/*
 * Runs the Alchemist's concoct skill. Reagents added one at a time fill an ordered row of holders,
 * and once every holder has one the player is unlocked to concoct. ProcessConcoct matches the row
 * against ten fixed three-reagent recipes, stores the result, clears the row, locks the skill and
 * starts the cooldown that ProcessSkillCooldown counts down. WasConcoctSuccessful then sets the
 * player's collider damage and updates a success streak bonus, and SpawnConcoctEffect applies a
 * buff or spawns an attack for the stored result. Level-ups scale damage, durations, sizes and
 * cooldown, and raise the streak bonus rate and cap.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Concoct : CharacterSkill
{
    public float failKnockback;
    public BlindDebuff blindDebuff;
    public float tentacleDuration = 10f;
    public GameObject tentaclePrefab;
    public GameObject eruptionPrefab;
    public GameObject dustExplosionPrefab;
    public GameObject rippleDischargeSpawnerPrefab;
    public GameObject vampiricSolutionPrefab;
    public HealingBalmBuff healingBalmBuff;
    public StatBuff blockChanceBuff;
    public StatBuff movementSpeedBuff;
    public StatBuff skillDamageBuff;
    public StatBuff cooldownReductionBuff;
    /// <summary>
    /// Ordered slots read left to right by CheckConcoctResult, so slot order decides the recipe.
    /// Once the row is full, AddReagent drops the first slot's reagent to make room.
    /// </summary>
    public List<ReagentHolder> reagentsHolders = new List<ReagentHolder>();

    public float healingBalmDuration = 10f;

    public float buffDurations = 20f;
    public float blockChanceBuffStrength;
    public float skillDamageBuffStrength;
    public float movementSpeedBuffStrength;
    public float cooldownReductionBuffStrength;

    /// <summary>
    /// Index of the next empty slot while the row is not full; ProcessConcoct resets it to zero.
    /// </summary>
    private int currentReagentIndex = 0;
    /// <summary>
    /// Starts at zero and is only raised at levels 3 and 6, so before level 3 a success adds no
    /// bonus.
    /// </summary>
    private float damageIncreasePerSuccess;
    private float maxDamageBonus = 0.3f;
    /// <summary>
    /// Fraction of skillDamage added to success damage. It grows by damageIncreasePerSuccess per
    /// success, is capped at maxDamageBonus and drops to zero on a fail.
    /// </summary>
    private float currentDamageBonusPerSuccess = 0f;

    private float dustExplosionSizeMultiplier = 1f;
    private bool isVolatileEruptionPoweredUp = false;
    private int rippleAmount = 3;

    private int vampiricSolutionKillsNeeded = 10;

    /// <summary>
    /// Maps each recipe to its exact reagent sequence. The ten sequences all differ, so at most one
    /// recipe can match a row.
    /// </summary>
    private Dictionary<ConcoctResult, List<Reagent>> concoctCombinations = new();
    private bool canUseConcoct = false;
    private bool isFull = false;

    /// <summary>
    /// Fail is the enum's first value and therefore the default, so the stored result is Fail
    /// before any concoct.
    /// </summary>
    private ConcoctResult currentResult;

    private Alchemist alchemist;

    private enum ConcoctResult
    {
        Fail,
        VolatileEruption,
        HealingBalm,
        BlindingDust,
        EnchancingPerfume,
        PowderArmor,
        VampiricSolution,
        EnergeticWater,
        HomunculusAssistance,
        DischargingBattery,
        EnlightningSalt
    }

    public override void InitializeSkill(CharacterStatusEffectManager statusEffectManager)
    {
        characterStatusEffectManager = statusEffectManager;
        baseSkillCooldown = skillCooldown;
        baseSkillDamage = skillDamage;
        baseSkillKnockback = skillKnockback;

        skillDamageWithoutTempBuffs = skillDamage;
        skillCooldownWithoutTempBuffs = baseSkillCooldown;

        // Instantiate clones the assigned assets, so the durations and strengths written here and
        // in LevelUpSkill change these copies, not the assigned originals.
        healingBalmBuff = Instantiate(healingBalmBuff);
        healingBalmBuff.effectDuration = healingBalmDuration;

        blockChanceBuff = Instantiate(blockChanceBuff);
        blockChanceBuff.hasDuration = true;
        blockChanceBuff.effectStrength = blockChanceBuffStrength;
        blockChanceBuff.effectDuration = buffDurations;

        movementSpeedBuff = Instantiate(movementSpeedBuff);
        movementSpeedBuff.hasDuration = true;
        movementSpeedBuff.effectStrength = movementSpeedBuffStrength;
        movementSpeedBuff.effectDuration = buffDurations;

        skillDamageBuff = Instantiate(skillDamageBuff);
        skillDamageBuff.hasDuration = true;
        skillDamageBuff.effectStrength = skillDamageBuffStrength;
        skillDamageBuff.effectDuration = buffDurations;

        cooldownReductionBuff = Instantiate(cooldownReductionBuff);
        cooldownReductionBuff.hasDuration = true;
        cooldownReductionBuff.effectStrength = cooldownReductionBuffStrength;
        cooldownReductionBuff.effectDuration = buffDurations;

        blindDebuff = Instantiate(blindDebuff);

        // Dictionary.Add throws on a key that already exists, so InitializeSkill must run only
        // once per instance.
        concoctCombinations.Add(ConcoctResult.VolatileEruption, new List<Reagent> { Reagent.Cinnabar, Reagent.Cinnabar, Reagent.Cinnabar });
        concoctCombinations.Add(ConcoctResult.HealingBalm, new List<Reagent> { Reagent.Mercury, Reagent.Mercury, Reagent.Mercury });
        concoctCombinations.Add(ConcoctResult.BlindingDust, new List<Reagent> { Reagent.Sulfur, Reagent.Sulfur, Reagent.Sulfur });
        concoctCombinations.Add(ConcoctResult.EnchancingPerfume, new List<Reagent> { Reagent.Sulfur, Reagent.Cinnabar, Reagent.Sulfur });
        concoctCombinations.Add(ConcoctResult.PowderArmor, new List<Reagent> { Reagent.Mercury, Reagent.Sulfur, Reagent.Sulfur });
        concoctCombinations.Add(ConcoctResult.VampiricSolution, new List<Reagent> { Reagent.Cinnabar, Reagent.Mercury, Reagent.Mercury });
        concoctCombinations.Add(ConcoctResult.EnergeticWater, new List<Reagent> { Reagent.Mercury, Reagent.Sulfur, Reagent.Mercury });
        concoctCombinations.Add(ConcoctResult.HomunculusAssistance, new List<Reagent> { Reagent.Cinnabar, Reagent.Mercury, Reagent.Cinnabar });
        concoctCombinations.Add(ConcoctResult.DischargingBattery, new List<Reagent> { Reagent.Cinnabar, Reagent.Cinnabar, Reagent.Sulfur });
        concoctCombinations.Add(ConcoctResult.EnlightningSalt, new List<Reagent> { Reagent.Cinnabar, Reagent.Sulfur, Reagent.Mercury });

        // The as cast gives null if the player is not an Alchemist, and every later call through
        // alchemist needs it set.
        alchemist = StageManager.instance.player as Alchemist;
    }

    public override void LevelUpSkill()
    {
        base.LevelUpSkill();

        if (currentLevel == 2)
        {
            // Level 2 adds half again, rounded up, so 15 becomes 15 + 8 = 23.
            skillDamage += Mathf.CeilToInt(skillDamage * 0.5f);
            baseSkillDamage += Mathf.CeilToInt(baseSkillDamage * 0.5f);
            skillDamageWithoutTempBuffs += Mathf.CeilToInt(skillDamageWithoutTempBuffs * 0.5f);
        }
        else if (currentLevel == 3)
        {
            damageIncreasePerSuccess += 0.1f;
        }
        else if (currentLevel == 4)
        {
            tentacleDuration += 10f;
            buffDurations += 10f;
            healingBalmDuration = 7f;
            dustExplosionSizeMultiplier += 0.5f;
            isVolatileEruptionPoweredUp = true;
            rippleAmount += 2;
            vampiricSolutionKillsNeeded = 5;

            // The buff copies were configured in InitializeSkill, so the new durations must be
            // written into them to take effect.
            healingBalmBuff.effectDuration = healingBalmDuration;
            blockChanceBuff.effectDuration = buffDurations;
            movementSpeedBuff.effectDuration = buffDurations;
            skillDamageBuff.effectDuration = buffDurations;
            cooldownReductionBuff.effectDuration = buffDurations;
        }
        else if (currentLevel == 5)
        {
            // Cuts 30 percent, so a 10 second cooldown becomes 7.
            skillCooldown -= skillCooldown * 0.3f;
            baseSkillCooldown -= baseSkillCooldown * 0.3f;
            skillCooldownWithoutTempBuffs -= skillCooldownWithoutTempBuffs * 0.3f;
        }
        else if (currentLevel == 6)
        {
            // Level 6 lifts the cap from 0.3 to 1.0 and the step from 0.1 to 0.3. The bonus then
            // runs 0, 0.3, 0.6, 0.9 and stays at 1.0, which doubles damage.
            maxDamageBonus += 0.7f;
            damageIncreasePerSuccess += 0.2f;
        }
    }

    public override void ProcessSkillCooldown()
    {
        if (isInCooldown)
        {
            cooldownTimer += Time.deltaTime;

            // The fill rises from 0 toward 1 as cooldownTimer approaches skillCooldown.
            GameplayUIManager.instance.UpdateIndicatorFillAmount(GameplayIndicatorType.SpecialAttack, cooldownTimer / skillCooldown);

            if (cooldownTimer > skillCooldown)
            {
                cooldownTimer = 0;

                GameplayUIManager.instance.UpdateIndicatorFillAmount(GameplayIndicatorType.SpecialAttack, 1f);

                // AddReagent only unlocks outside cooldown, so a row filled during cooldown is
                // unlocked here when the cooldown ends.
                IsConcoctPossible();
                isInCooldown = false;
            }
        }
    }

    public void AddReagent(Reagent reagent)
    {
        // When the row is full, each reagent shifts one slot left, the first is dropped and the
        // new one goes last. For example, [Sulfur, Cinnabar, Mercury] plus Sulfur becomes
        // [Cinnabar, Mercury, Sulfur].
        if (isFull)
        {
            for (int i = 0; i < reagentsHolders.Count - 1; i++)
            {
                reagentsHolders[i].UpdateReagent(reagentsHolders[i + 1].currentReagent);
            }

            reagentsHolders[reagentsHolders.Count - 1].UpdateReagent(reagent);
        }
        else
        {
            reagentsHolders[currentReagentIndex].UpdateReagent(reagent);

            currentReagentIndex++;

            if (currentReagentIndex >= reagentsHolders.Count)
                isFull = true;
        }

        if (!isInCooldown)
            IsConcoctPossible();
    }

    public void ProcessConcoct()
    {
        // The result must be read before the slots are cleared below, because CheckConcoctResult
        // reads the holders.
        currentResult = CheckConcoctResult();

        for (int i = 0; i < reagentsHolders.Count; i++)
        {
            reagentsHolders[i].UpdateReagent(Reagent.None);
        }

        isFull = false;
        currentReagentIndex = 0;
        // Stays locked until IsConcoctPossible sees a new full row.
        alchemist.LockConcoct();
        isInCooldown = true;
    }

    public void IsConcoctPossible()
    {
        // Unlocks only when no holder is None and never locks; locking is left to ProcessConcoct.
        // With no holders the check passes.
        bool isFull = true;
        for (int i = 0; i < reagentsHolders.Count; i++)
        {
            if (reagentsHolders[i].currentReagent == Reagent.None)
            {
                isFull = false;
            }
        }

        if (isFull)
            alchemist.UnlockConcoct();
    }

    public bool WasConcoctSuccessful()
    {
        if (currentResult == ConcoctResult.Fail)
        {
            // A fail deals a third of skillDamage with failKnockback and resets the streak bonus.
            alchemist.DefineConcoctFailColliderDamage(skillDamage / 3, failKnockback);
            currentDamageBonusPerSuccess = 0f;
            return false;
        }
        else
        {
            // Damage uses the bonus from before this success, and then the bonus grows. With
            // skillDamage 20 and a step of 0.1, successes deal 20, 22, 24, then 26 once the 0.3
            // cap holds.
            alchemist.DefineConcoctSuccessColliderDamage(skillDamage + Mathf.CeilToInt(skillDamage * currentDamageBonusPerSuccess), skillKnockback);
            currentDamageBonusPerSuccess += damageIncreasePerSuccess;

            if (currentDamageBonusPerSuccess > maxDamageBonus)
                currentDamageBonusPerSuccess = maxDamageBonus;

            return true;
        }
    }

    public void SpawnConcoctEffect()
    {
        // Uses the result stored by ProcessConcoct; Fail has no case, so nothing spawns. Attacks
        // spawned here read currentDamageBonusPerSuccess at this moment, so their damage depends
        // on whether WasConcoctSuccessful has already raised it.
        switch (currentResult)
        {
            case ConcoctResult.VolatileEruption:
                SpawnEruption();
                break;
            case ConcoctResult.HealingBalm:
                StageManager.instance.player.PlaySound("event:/SFX/Enemies/Enemy_Heal");
                StageManager.instance.player.ApplyStatusEffect(healingBalmBuff);
                break;
            case ConcoctResult.BlindingDust:
                SpawnBlindingDust();
                break;
            case ConcoctResult.EnchancingPerfume:
                StageManager.instance.player.PlaySound("event:/SFX/Player/Chiselo/Bravery_Idol");
                StageManager.instance.player.ApplyStatusEffect(skillDamageBuff);
                break;
            case ConcoctResult.PowderArmor:
                StageManager.instance.player.PlaySound("event:/SFX/Player/Shield_Up");
                StageManager.instance.player.ApplyStatusEffect(blockChanceBuff);
                break;
            case ConcoctResult.VampiricSolution:
                SpawnVampiricSolution();
                break;
            case ConcoctResult.EnergeticWater:
                StageManager.instance.player.PlaySound("event:/SFX/Player/Viala/Wind_Buff");
                StageManager.instance.player.ApplyStatusEffect(movementSpeedBuff);
                break;
            case ConcoctResult.HomunculusAssistance:
                SummonTentacle();
                break;
            case ConcoctResult.DischargingBattery:
                SpawnDischargingBattery();
                break;
            case ConcoctResult.EnlightningSalt:
                StageManager.instance.player.PlaySound("event:/SFX/Player/Viala/ClockTick_Buff");
                StageManager.instance.player.ApplyStatusEffect(cooldownReductionBuff);
                break;
        }
    }

    private ConcoctResult CheckConcoctResult()
    {
        ConcoctResult result = ConcoctResult.Fail;
        // Compares each recipe with the holders slot by slot and stops at the first mismatch.
        // Order matters: [Cinnabar, Sulfur, Mercury] gives EnlightningSalt, while [Mercury,
        // Cinnabar, Sulfur] matches none and stays Fail. Only as many holders as the recipe has
        // are read.
        foreach (KeyValuePair<ConcoctResult, List<Reagent>> entry in concoctCombinations)
        {
            bool hasFound = false;
            for (int i = 0; i < entry.Value.Count; i++)
            {
                if (entry.Value[i] == reagentsHolders[i].currentReagent)
                {
                    hasFound = true;
                }
                else
                {
                    hasFound = false;
                    break;
                }
            }

            if (hasFound)
            {
                result = entry.Key;
                break;
            }
        }

        return result;
    }

    private void SummonTentacle()
    {
        // The tentacle gets streak-boosted damage, the player's crit chance and tentacleDuration,
        // which level 4 raises from 10 to 20.
        PlayerSummon summon = Instantiate(tentaclePrefab, alchemist.transform.position, Quaternion.identity).GetComponent<PlayerSummon>();
        summon.DefineParameters(skillDamage + Mathf.CeilToInt(skillDamage * currentDamageBonusPerSuccess), alchemist.GetPlayerCritChance(), tentacleDuration);
        summon.skillDamageCollider.skillID = skillID;
    }

    private void SpawnEruption()
    {
        MultipleColliderBurstAttack burstAttack = Instantiate(eruptionPrefab, alchemist.transform.position, Quaternion.identity).GetComponent<MultipleColliderBurstAttack>();
        // The eruption deals double the streak-boosted damage, and from level 4 its animator is
        // switched to the Attack3 state.
        burstAttack.DefineParameters(((skillDamage + Mathf.CeilToInt(skillDamage * currentDamageBonusPerSuccess)) * 2), 1f, alchemist.GetPlayerCritChance());

        if (isVolatileEruptionPoweredUp)
            burstAttack.GetComponent<Animator>().Play("Attack3");
    }

    private void SpawnBlindingDust()
    {
        // Spawns 0.16 units above the player and is scaled by dustExplosionSizeMultiplier, which
        // is 1.5 from level 4. Its collider applies the blind debuff copy.
        GameObject dust = Instantiate(dustExplosionPrefab, new Vector3(alchemist.transform.position.x, alchemist.transform.position.y + 0.16f, alchemist.transform.position.z), Quaternion.identity);
        dust.transform.localScale = dust.transform.localScale * dustExplosionSizeMultiplier;
        dust.GetComponent<SkillDamageCollider>().SetStatusEffect(blindDebuff, 1f, false);
    }

    private void SpawnVampiricSolution()
    {
        VampiricCollider collider = Instantiate(vampiricSolutionPrefab, new Vector3(alchemist.transform.position.x, alchemist.transform.position.y + 0.16f, alchemist.transform.position.z), Quaternion.identity).GetComponent<VampiricCollider>();
        // The collider is given its enemy count for a heal, 10 or 5 from level 4, and deals double
        // the streak-boosted damage with zero knockback.
        collider.DefineAmountOfEnemiesForHeal(vampiricSolutionKillsNeeded);
        collider.SetAttributes(((skillDamage + Mathf.CeilToInt(skillDamage * currentDamageBonusPerSuccess)) * 2), 0f, alchemist.GetPlayerCritChance(), true);
    }

    private void SpawnDischargingBattery()
    {
        // Instantiated as a child of the player's transform, so it follows the player;
        // rippleAmount is 3, or 5 from level 4.
        GameObject rippleSpawner = Instantiate(rippleDischargeSpawnerPrefab, alchemist.transform);
        rippleSpawner.GetComponent<RippleSpawner>().DefineParameters(skillDamage + Mathf.CeilToInt(skillDamage * currentDamageBonusPerSuccess), rippleAmount, 1f, skillID);
    }
}
