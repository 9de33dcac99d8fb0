/*
 * A special skill with a wood and a marble variant that summons a DeityStatue and counts limited
 * uses instead of running a cooldown timer. The variant follows the Sculptor's material path.
 * GetSkillSprite may roll it before a path is chosen, and LevelUpSkill at level 2 switches to
 * marble when the player's marble path is set. Upgrades, mastery buffs and damage changes adjust
 * fields that ApplySkillEffect passes to each new statue. Each cast spends a use and
 * DecreaseAmountOfSummonedStatues gives one back, with the indicator fill showing whether a use is
 * left.
 */
using UnityEngine;
using UnityEngine.Localization;
using System.Collections.Generic;

public class DeityResemblance : CharacterSkill
{

    [TextArea(1, 8)]
    public List<string> marbleVersionLevelDescriptions = new List<string>();
    public List<LocalizedString> marbleLocalizedLevelDescriptions = new List<LocalizedString>();
    [TextArea(1, 20)]
    public List<string> marbleVersionSkillDescriptions = new List<string>();
    public List<LocalizedString> marbleLocalizedTooltipDescritpions = new List<LocalizedString>();

    public GameObject statuePrefab;
    public Sprite marbleVersionDisabledSkillSprite;
    public Sprite marbleVersionEnabledSkillSprite;
    public int sculptsNeededToCompleteWood;
    public bool isMarbleVersion;
    public int sculptsNeededToCompleteMarble;
    /// <summary>
    /// Makes the first cast load the full number of uses before spending one.
    /// </summary>
    bool isFirstUse = true;
    public float marbleVersionDuration;
    public float marbleVersionDamageIntervals;
    public int amountOfStatuesSummoned;
    /// <summary>
    /// Set on each cast from the wood or marble count.
    /// </summary>
    int sculptsNeededToComplete;
    /// <summary>
    /// Set once the 50/50 roll in GetSkillSprite has happened, so later calls keep the same result.
    /// </summary>
    bool marbleVersionDescriptionChosen;

    public float extraHolyPillarDelay = 0.3f;
    int amountOfExtraHolyPillars;
    float areaMultiplier = 1f;

    bool canRepeatAttack;
    public float chanceToRepeatAttack = 0.3f;

    public float chanceToGetExtraTime;
    public float extraTimeEarned;
    bool shouldGetExtraTime;

    /// <summary>
    /// Marble damage snapshot without temporary buffs; the wood snapshot is kept at twice
    /// skillDamage.
    /// </summary>
    int marbleSkillDamageWithoutTempBuffs;
    /// <summary>
    /// Last applied mastery levels, used so a higher level adds only the missing part.
    /// </summary>
    int woodMasteryBuffLevel;
    int marbleMasteryBuffLevel;

    public override void InitializeSkill(CharacterStatusEffectManager statusEffectManager)
    {
        base.InitializeSkill(statusEffectManager);
        // For example, skillDamage 10 gives a wood snapshot of 20 and a marble snapshot of 10.
        skillDamageWithoutTempBuffs = skillDamage * 2;
        marbleSkillDamageWithoutTempBuffs = skillDamage;
    }

    public override void LevelUpSkill()
    {
        base.LevelUpSkill();
        if (currentLevel == 2)
        {
            if(StageManager.instance.player.characterClass == CharacterClass.Sculptor)
            {
                Sculptor player = StageManager.instance.player as Sculptor;

                // On the marble path the skill switches variant, sets up its marble indicator,
                // undoes any wood mastery and applies marble mastery at the player's current
                // level.
                if (player.marblePathChosen)
                {
                    isMarbleVersion = true;
                    GameplayUIManager.instance.InitializeIndicator(GameplayIndicatorType.SpecialAttack, marbleVersionDisabledSkillSprite, marbleVersionEnabledSkillSprite, true, 2, 0);
                    GameplayUIManager.instance.UpdateIndicatorSkillDamage(GameplayIndicatorType.SpecialAttack, skillDamage, 0);


                    if (woodMasteryBuffLevel > 0)
                    {

                        RemoveWoodMastery();
                    }


                    GiveMarbleMasteryBuff(player.GetMarbleMasteryLevel());
                }
                // Recording the path makes GetSkillSprite read the player's choice instead of
                // rolling.
                player.materialPathChosen = true;
            }



            // Wood level 2 adds one extra holy pillar.
            if(!isMarbleVersion)
            {
                amountOfExtraHolyPillars = 1;
            }
        } else if(currentLevel == 3)
        {
            if (isMarbleVersion)
            {
                IncreaseNumberOfUses(1);
            }
            else
            {
                IncreaseNumberOfUses(1);
            }

            // The extra use is ready at once: cooldown clears and the indicator shows full.
            isInCooldown = false;
            GameplayUIManager.instance.UpdateIndicatorFillAmount(GameplayIndicatorType.SpecialAttack, 1f, skillSlotIndex);
            UpdateNumberOfUses(false);
        } else if(currentLevel == 4)
        {
            if (isMarbleVersion)
            {
                // Halves the marble damage interval, for example from 1 second to 0.5.
                marbleVersionDamageIntervals *= 0.5f;
            } else
            {
                amountOfExtraHolyPillars = 4;
            }
        } else if(currentLevel == 5)
        {
            if (isMarbleVersion)
            {
                areaMultiplier += 0.6f;
            } else
            {
                // Lets the statue repeat its attack using chanceToRepeatAttack, 0.3 by default.
                canRepeatAttack = true;
            }
        } else if(currentLevel == 6)
        {
            if (isMarbleVersion)
            {
                // Lets the statue roll chanceToGetExtraTime to gain extraTimeEarned.
                shouldGetExtraTime = true;
            } else
            {
                amountOfExtraHolyPillars = 10;
            }
        }
    }

    public override int GetSkillDamageForNextLevel()
    {
        if (isMarbleVersion)
        {
            // Marble reports its own snapshot; wood reports the doubled one.
            return marbleSkillDamageWithoutTempBuffs;
        } else
        {
            return skillDamageWithoutTempBuffs;
        }
    }

    public override void IncreaseSkillDamage(float amount, bool isTempBuff = false)
    {
        // Adds a share of base damage, rounded up; for example, base 25 with amount 0.1 adds 3.
        // Temporary buffs leave both snapshots unchanged, so they are not counted in next-level
        // damage.
        skillDamage += Mathf.CeilToInt(baseSkillDamage * amount);
        if (!isTempBuff)
        {
            skillDamageWithoutTempBuffs = skillDamage * 2;
            marbleSkillDamageWithoutTempBuffs = skillDamage;
        }
    }

    public void GiveWoodMasteryBuff(int level)
    {
        // Wood mastery has no effect on the marble variant.
        if (isMarbleVersion)
        {
            return;
        }

        switch(level)
        {
            // Level 1 adds 10% of base damage and 10% of the current wood snapshot, both rounded
            // up; for example, base 10 and snapshot 20 give +1 and +2.
            case 1:
                skillDamage += Mathf.CeilToInt(baseSkillDamage * 0.1f);
                skillDamageWithoutTempBuffs += Mathf.CeilToInt(skillDamageWithoutTempBuffs * 0.1f);
                break;
            case 2:
                // Coming from level 1 adds only another 10% of base damage, giving 20% in total;
                // jumping straight to level 2 adds the full 20%.
                if (woodMasteryBuffLevel == 1)
                {
                    skillDamage += Mathf.CeilToInt(baseSkillDamage * 0.1f);
                    skillDamageWithoutTempBuffs += Mathf.CeilToInt(skillDamageWithoutTempBuffs * 0.1f);
                } else
                {
                    skillDamage += Mathf.CeilToInt(baseSkillDamage * 0.2f);
                    skillDamageWithoutTempBuffs += Mathf.CeilToInt(skillDamageWithoutTempBuffs * 0.2f);
                }
                break;
            case 3:
                // Coming from level 2 adds only the extra use; otherwise the 20% damage step comes
                // with it.
                if (woodMasteryBuffLevel == 2)
                {
                    IncreaseNumberOfUses(1);
                }
                else
                {
                    skillDamage += Mathf.CeilToInt(baseSkillDamage * 0.2f);
                    skillDamageWithoutTempBuffs += Mathf.CeilToInt(skillDamageWithoutTempBuffs * 0.2f);
                    IncreaseNumberOfUses(1);
                }
                break;
        }

        GameplayUIManager.instance.UpdateIndicatorSkillDamage(GameplayIndicatorType.SpecialAttack, skillDamage, 0);
        // Recorded so the next call and RemoveWoodMastery know what has already been applied.
        woodMasteryBuffLevel = level;
    }

    void RemoveWoodMastery()
    {
        // Takes back the damage for the recorded level, and at level 3 also takes back the extra
        // use.
        switch(woodMasteryBuffLevel)
        {
            case 1:
                skillDamage -= Mathf.FloorToInt(baseSkillDamage * 0.1f);
                skillDamageWithoutTempBuffs -= Mathf.CeilToInt(skillDamageWithoutTempBuffs * 0.1f);
                break;
            case 2:
                skillDamage -= Mathf.FloorToInt(baseSkillDamage * 0.2f);
                skillDamageWithoutTempBuffs -= Mathf.CeilToInt(skillDamageWithoutTempBuffs * 0.2f);
                break;
            case 3:
                skillDamage -= Mathf.FloorToInt(baseSkillDamage * 0.2f);
                skillDamageWithoutTempBuffs -= Mathf.CeilToInt(skillDamageWithoutTempBuffs * 0.2f);
                IncreaseNumberOfUses(-1);
                break;
        }

        GameplayUIManager.instance.UpdateIndicatorSkillDamage(GameplayIndicatorType.SpecialAttack, skillDamage, 0);
    }

    public void GiveMarbleMasteryBuff(int level)
    {
        // Marble mastery has no effect on the wood variant.
        if (!isMarbleVersion)
        {
            return;
        }

        switch (level)
        {
            case 1:
                // The area multiplier grows by 0.2, for example from 1 to 1.2.
                areaMultiplier += 0.2f;
                break;
            case 2:
                // Coming from level 1, only the 2 extra seconds are missing; otherwise the area
                // step is added too.
                if(marbleMasteryBuffLevel == 1)
                {
                    marbleVersionDuration += 2;
                } else
                {
                    areaMultiplier += 0.2f;
                    marbleVersionDuration += 2;
                }
                break;
            case 3:
                if(marbleMasteryBuffLevel == 2)
                {
                    // Level 3 adds half of base damage, for example +5 for base 10. When not
                    // coming from level 2, it also adds the area and duration steps.
                    skillDamage += Mathf.CeilToInt(baseSkillDamage * 0.5f);
                    skillDamageWithoutTempBuffs += Mathf.CeilToInt(skillDamageWithoutTempBuffs * 0.5f);
                } else
                {
                    areaMultiplier += 0.2f;
                    marbleVersionDuration += 2;
                    skillDamage += Mathf.CeilToInt(baseSkillDamage * 0.5f);
                    skillDamageWithoutTempBuffs += Mathf.CeilToInt(skillDamageWithoutTempBuffs * 0.5f);
                }
                break;
        }

        marbleMasteryBuffLevel = level;
    }

    public override void ApplySkillEffect(Vector3 position, Vector3 direction, Transform characterTransform, float _critChance)
    {


        if (isFirstUse)
        {
            // Loads the use count on the first cast, so numberOfUses is read then rather than at
            // setup.
            currentNumberOfUses = numberOfUses;
            isFirstUse = false;
        }
        

        DeityStatue deityStatue = Instantiate(statuePrefab, position, Quaternion.identity).GetComponent<DeityStatue>();

        if (isMarbleVersion)
        {
            // Marble and wood statues each take their own number of sculpts to complete.
            sculptsNeededToComplete = sculptsNeededToCompleteMarble;
        } else
        {
            sculptsNeededToComplete = sculptsNeededToCompleteWood;
        }

        // The statue gets a reference to this skill along with every current upgrade value.
        deityStatue.DefineParameters(this, direction, skillDamage, skillKnockback, _critChance, sculptsNeededToComplete, isMarbleVersion, marbleVersionDuration, marbleVersionDamageIntervals, amountOfExtraHolyPillars, 
            extraHolyPillarDelay, areaMultiplier, canRepeatAttack, chanceToRepeatAttack, shouldGetExtraTime, chanceToGetExtraTime, extraTimeEarned, skillID);
        currentNumberOfUses--;
        amountOfStatuesSummoned++;
        UpdateNumberOfUses(false);
        // At zero uses the count is clamped, the indicator empties and the skill stays in cooldown
        // until a use comes back.
        if (currentNumberOfUses <= 0)
        {
            currentNumberOfUses = 0;
            GameplayUIManager.instance.UpdateIndicatorFillAmount(GameplayIndicatorType.SpecialAttack, 0f, skillSlotIndex);
            isInCooldown = true;
        }
    }

    /// <summary>
    /// With this override empty, no timer runs here; readiness comes from the use count.
    /// </summary>
    public override void ProcessSkillCooldown()
    {

    }

    public override string GetLevelDescription(int index)
    {
        if (index == 0)
        {
            // Marble returns the entry at index from the marble list and wood returns it from the
            // base list, for every index.
            if (isMarbleVersion)
            {
                return marbleLocalizedLevelDescriptions[0].GetLocalizedString();
            } else
            {
                return levelDescriptionsLocalizedStrings[0].GetLocalizedString();
            }
        } else
        {
            if (isMarbleVersion)
            {
                return marbleLocalizedLevelDescriptions[index].GetLocalizedString();
            }
            else
            {
                return levelDescriptionsLocalizedStrings[index].GetLocalizedString();
            }
        }
    }

    public override Sprite GetSkillSprite()
    {
        // Characters other than the Sculptor always get the base enabledSkillSprite.
        if (StageManager.instance.player.characterClass == CharacterClass.Sculptor)
        {
            Sculptor player = StageManager.instance.player as Sculptor;
            if (player.materialPathChosen)
            {
                if(player.marblePathChosen)
                {
                    // A recorded marble path also sets isMarbleVersion here.
                    isMarbleVersion = true;
                    return marbleVersionEnabledSkillSprite;
                } else
                {
                    return enabledSkillSprite;
                }
            } else
            {
                // Before a path is chosen, the first icon request picks the path with a 50/50
                // roll and records it on the player. Marble halves skill damage.
                if (marbleVersionDescriptionChosen)
                {
                    // Once the roll has happened, later calls return the same sprite without
                    // rolling again.
                    return isMarbleVersion ? marbleVersionEnabledSkillSprite : enabledSkillSprite;
                }
                marbleVersionDescriptionChosen = true;
                if(Random.Range(0f,1f) < 0.5f)
                {
                    isMarbleVersion = true;
                    player.marblePathChosen = true;
                    skillDamage /= 2;
                    return marbleVersionEnabledSkillSprite;
                } else
                {
                    isMarbleVersion = false;
                    player.marblePathChosen = false;
                    return enabledSkillSprite;
                }
            }
        } else
        {
            return enabledSkillSprite;
        }
    }

    public override string GetSkillDescription()
    {
        if (isMarbleVersion)
        {
            // The tooltip index is the level minus one, so level 1 reads entry 0.
            return marbleLocalizedTooltipDescritpions[currentLevel - 1].GetLocalizedString();
        }
        else
        {
            return base.GetSkillDescription();
        }
    }

    public override LocalizedString GetSkillDescriptionLocalizedString()
    {
        if (isMarbleVersion)
        {
            return marbleLocalizedTooltipDescritpions[currentLevel - 1];
        }
        else
        {
            return base.GetSkillDescriptionLocalizedString();
        }
    }

    public void DecreaseAmountOfSummonedStatues()
    {
        // Hands back a use, clears cooldown and refills the indicator so the skill can be cast
        // again.
        amountOfStatuesSummoned--;
        currentNumberOfUses++;
        isInCooldown = false;
        GameplayUIManager.instance.UpdateIndicatorFillAmount(GameplayIndicatorType.SpecialAttack, 1f, skillSlotIndex);
        UpdateNumberOfUses(false);
    }
}
