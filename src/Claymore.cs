/*
 * Claymore weapon whose perks follow its level: block chance at levels 2 and 4, a defense-break
 * debuff with a larger swipe at 3, and a stronger debuff with a larger swipe at 5. Each attack
 * spawns a swipe parented to the character, with damage rising over a three-attack cycle. The
 * swipe carries defense break and any configured status effects. An attack may also spawn ground
 * spikes, launch the heroic axe and, with an augment, cast an elemental spell every third attack.
 * BreakWeapon takes back the block chance granted here.
 */
using UnityEngine;

public class Claymore : ForgeableWeapon
{
    public DefenseBreakDebuff defenseBreakDebuff;
    public GameObject claymoreSpikeSpawnerPrefab;
    public GameObject fireBurstPrefab;
    public GameObject waterBurstPrefab;
    public GameObject tornadoPrefab;
    public BurnDebuff burnDebuff;
    public BleedingDebuff bleedDebuff;
    public FreezeDebuff freezeDebuff;
    /// <summary>
    /// Raised to 0.25 at level 5, and the debuff copy's strength is updated to match.
    /// </summary>
    public float defBreakStrength = 0.15f;

    private bool shouldApplyDefBreak;
    private float blockChanceBuff;
    /// <summary>
    /// Counts augmented attacks toward the every-third-attack spell in CheckAugment.
    /// </summary>
    private int attackNumber;
    /// <summary>
    /// Never changed here, so every swipe is defined with index 1.
    /// </summary>
    private int animationIndex = 1;
    private bool canSpawnSpikes;
    private int spikeAmount;
    private float damagePerAttackBonus;
    /// <summary>
    /// Cycles 0, 1, 2 and scales the per-attack damage bonus.
    /// </summary>
    private int currentAttackNumber;

    public float swipeSizeMultiplier = 1.2f;

    public override void DefineParameters()
    {
        base.DefineParameters();

        // Level is mastery plus one and the thresholds are cumulative, so mastery 3 gives level 4
        // with 0.5 block chance, a 0.15 defense break and a 1.5 swipe.
        int weaponMasteryLevel = blacksmith.GetClaymoreMasteryLevel();
        weaponLevel = weaponMasteryLevel + 1;

        blockChanceBuff = 0;

        if (weaponLevel > 1)
        {
            blockChanceBuff = 0.2f;
        }
        if (weaponLevel > 2)
        {
            shouldApplyDefBreak = true;
            // Cloned so that strength changes never touch the shared debuff asset.
            defenseBreakDebuff = Instantiate(defenseBreakDebuff);
            defenseBreakDebuff.effectStrength = defBreakStrength;
            swipeSizeMultiplier = 1.5f;
        }
        if (weaponLevel > 3)
        {
            blockChanceBuff = 0.5f;
        }
        if (weaponLevel > 4)
        {
            defBreakStrength = 0.25f;
            swipeSizeMultiplier = 1.8f;
            defenseBreakDebuff.effectStrength = defBreakStrength;
        }

        // Block chance is added once, as the final value for the starting level.
        blacksmith.IncreaseStatus(StatName.BlockChance, blockChanceBuff);
    }

    public override void IncreaseWeaponLevel()
    {
        base.IncreaseWeaponLevel();
        weaponLevel++;

        blockChanceBuff = 0;

        // Clamped so repeated level-ups past maxLevel leave the level at maxLevel.
        if (weaponLevel >= maxLevel)
        {
            weaponLevel = maxLevel;
        }

        if (weaponLevel == 2)
        {
            blockChanceBuff = 0.2f;
            blacksmith.IncreaseStatus(StatName.BlockChance, 0.2f);
        }
        else if (weaponLevel == 3)
        {
            shouldApplyDefBreak = true;
            defenseBreakDebuff = Instantiate(defenseBreakDebuff);
            defenseBreakDebuff.effectStrength = defBreakStrength;
            swipeSizeMultiplier = 1.5f;
        }
        else if (weaponLevel == 4)
        {
            blockChanceBuff = 0.5f;
            // Adds only the 0.3 difference on top of the 0.2 granted at level 2, for the 0.5 total
            // that BreakWeapon removes.
            blacksmith.IncreaseStatus(StatName.BlockChance, 0.3f);
        }
        else if (weaponLevel == 5)
        {
            defBreakStrength = 0.25f;
            swipeSizeMultiplier = 1.8f;
            defenseBreakDebuff.effectStrength = defBreakStrength;
        }
    }

    public override void PerformWeaponAttack(Vector3 position, Vector3 direction, Transform characterTransform)
    {
        GameObject newClaymoreSwipe = Instantiate(weaponEffect, position, Quaternion.identity);
        newClaymoreSwipe.transform.eulerAngles = new Vector3(0f, 0f, Mathf.Atan2(direction.y, direction.x) * 180 / Mathf.PI);
        newClaymoreSwipe.transform.parent = characterTransform;
        // Damage grows over the cycle: with 100 damage and a 0.1 bonus, the three attacks deal
        // 100, 110 and 120.
        newClaymoreSwipe.GetComponent<ClaymoreSwipe>().DefineParameters(animationIndex, 
          weaponDamage + Mathf.CeilToInt(weaponDamage * damagePerAttackBonus * currentAttackNumber), 
          weaponKnockback, characterStats.critChance, weaponHitEffect, currentElementalAugment);

        if (shouldApplyDefBreak)
        {
            // Defense break is added with chance 1 and the after-damage flag.
            newClaymoreSwipe.GetComponent<ForgedWeaponDamageCollider>().AddStatusEffect(defenseBreakDebuff, 1f, true);
        }

        // statusEffects and chancesToApplyStatus are paired by index, and so are the two
        // after-damage lists below.
        for (int i = 0; i < statusEffects.Count; i++)
        {
            newClaymoreSwipe.GetComponent<ClaymoreSwipe>().damageCollider.AddStatusEffect(statusEffects[i], chancesToApplyStatus[i]);
        }

        for (int i = 0; i < afterDamageStatusEffects.Count; i++)
        {
            newClaymoreSwipe.GetComponent<ClaymoreSwipe>().damageCollider.AddStatusEffect(afterDamageStatusEffects[i], chancesToApplyStatusAfterDamage[i], true);
        }

        FoodSystemManager.instance.ReactToWeaponAttack();

        if (isLegendary)
        {
            // A legendary claymore at level 2 spawns three spikes; other legendary levels spawn
            // two.
            if (legendarylevel == 2)
            {
                ClaymoreSpikeSpawner claymoreSpikeSpawner = Instantiate(claymoreSpikeSpawnerPrefab, position, Quaternion.identity).GetComponent<ClaymoreSpikeSpawner>();
                claymoreSpikeSpawner.DefineParameters(weaponDamage, characterStats.critChance, 3, 0.5f);
                claymoreSpikeSpawner.transform.localEulerAngles = newClaymoreSwipe.transform.eulerAngles;
            }
            else
            {
                ClaymoreSpikeSpawner claymoreSpikeSpawner = Instantiate(claymoreSpikeSpawnerPrefab, position, Quaternion.identity).GetComponent<ClaymoreSpikeSpawner>();
                claymoreSpikeSpawner.DefineParameters(weaponDamage, characterStats.critChance, 2, 0.5f);
                claymoreSpikeSpawner.transform.localEulerAngles = newClaymoreSwipe.transform.eulerAngles;
            }
        }
        else
        {
            if (canSpawnSpikes)
            {
                // Non-legendary spikes need IncreaseSpikeAmount first, then a 10 percent roll on
                // each attack.
                if (Random.Range(0f, 1f) < 0.1f)
                {
                    ClaymoreSpikeSpawner claymoreSpikeSpawner = Instantiate(claymoreSpikeSpawnerPrefab, position, Quaternion.identity).GetComponent<ClaymoreSpikeSpawner>();
                    claymoreSpikeSpawner.DefineParameters(weaponDamage, characterStats.critChance, spikeAmount, 0.5f);
                    claymoreSpikeSpawner.transform.localEulerAngles = newClaymoreSwipe.transform.eulerAngles;
                }
            }
        }

        // Scales the swipe by its level multiplier, for example 1.8 at level 5.
        newClaymoreSwipe.transform.localScale *= swipeSizeMultiplier;

        // The heroic axe and the augment spell use the swipe's angle and the centre of its
        // collider.
        blacksmith.LaunchHeroicAxe(newClaymoreSwipe.transform.eulerAngles.z);
        CheckAugment(newClaymoreSwipe.GetComponent<Collider2D>().bounds.center);

        isInCooldown = true;

        currentAttackNumber++;
        // Wraps after the third attack so that the damage bonus starts over.
        if (currentAttackNumber > 2) currentAttackNumber = 0;
    }

    public override void BreakWeapon(bool spawnBreakEffect)
    {
        base.BreakWeapon(spawnBreakEffect);

        // Removes the block chance granted for the level reached: 0.5 from level 4, and 0.2 at
        // levels 2 and 3.
        if (weaponLevel >= 4)
        {
            blacksmith.DecreaseStatus(StatName.BlockChance, 0.5f);
        }
        else if (weaponLevel >= 2)
        {
            blacksmith.DecreaseStatus(StatName.BlockChance, 0.2f);
        }
    }

    private void CheckAugment(Vector3 position)
    {
        if (currentElementalAugment != ElementalAugmentType.None)
        {
            attackNumber++;
            // Fires on every third augmented attack: counts 1 and 2 pass, and the third resets the
            // count to zero and casts.
            if (attackNumber > 2)
            {
                attackNumber = 0;

                int augmentMasteryLevel = blacksmith.GetAugmentMasteryLevel();
                float augmentSpellMultiplier = 1f;
                bool shouldApplyElementalStatusEffect = false;

                // Mastery 1 enlarges spells by 1.2 and mastery 3 by 1.5; mastery 2 keeps size 1
                // but, like mastery 3, adds the element's debuff.
                if (augmentMasteryLevel == 1)
                {
                    augmentSpellMultiplier = 1.2f;
                }
                else if (augmentMasteryLevel == 3)
                {
                    augmentSpellMultiplier = 1.5f;
                }

                if (augmentMasteryLevel >= 2)
                {
                    shouldApplyElementalStatusEffect = true;
                }

                switch(currentElementalAugment)
                {
                    case ElementalAugmentType.Fire:
                        AttackWithDuration fireBurst = Instantiate(fireBurstPrefab, position, Quaternion.identity).GetComponent<AttackWithDuration>();
                        fireBurst.DefineParameters(weaponDamage, 0f, characterStats.critChance, 1f);
                        fireBurst.transform.localScale *= augmentSpellMultiplier;
                        if (shouldApplyElementalStatusEffect)
                        {
                            BurnDebuff burnDebuffClone = Instantiate(burnDebuff);
                            // Each spell gets its own debuff copy; fire burns for 30 damage with
                            // chance 1.
                            burnDebuffClone.damage = 30;
                            fireBurst.skillDamageCollider.SetStatusEffect(burnDebuffClone, 1f);
                        }
                        break;

                    case ElementalAugmentType.Wind:
                        AttackWithDuration tornado = Instantiate(tornadoPrefab, position, Quaternion.identity).GetComponent<AttackWithDuration>();
                        tornado.DefineParameters(weaponDamage, 0f, characterStats.critChance, 1f);
                        tornado.transform.localScale *= augmentSpellMultiplier;
                        if (shouldApplyElementalStatusEffect)
                        {
                            BleedingDebuff bleedingDebuffClone = Instantiate(bleedDebuff);
                            tornado.skillDamageCollider.SetStatusEffect(bleedingDebuffClone, 1f, true);
                        }
                        break;

                    case ElementalAugmentType.Water:
                        WaterPillar waterPillar = Instantiate(waterBurstPrefab, position, Quaternion.identity).GetComponent<WaterPillar>();
                        waterPillar.DefineParameters(weaponDamage, 0f, characterStats.critChance);
                        waterPillar.transform.localScale *= augmentSpellMultiplier;
                        if (shouldApplyElementalStatusEffect)
                        {
                            FreezeDebuff freezeDebuffClone = Instantiate(freezeDebuff);
                            // Freeze applies with a 0.35 chance, while fire and wind use 1.
                            waterPillar.skillDamageCollider.SetStatusEffect(freezeDebuffClone, 0.35f);
                        }
                        break;
                }
            }
        }
    }

    public void IncreaseDamagePerAttackBonus(float bonus)
    {
        // Accumulates, so each call adds to the per-attack bonus used in the damage cycle.
        damagePerAttackBonus += bonus;
    }

    public void IncreaseSpikeAmount(int amount)
    {
        // Turns on the random spike spawn with a spike count of one.
        canSpawnSpikes = true;
        spikeAmount = 1;
    }
}
