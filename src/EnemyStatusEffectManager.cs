/*
 * Holds an enemy's active status effects and their UI icons, ticks their durations each frame, and
 * removes them when they finish, on damage, on request or on death. New effects are filtered by
 * immunity, by name so an effect is never held twice, and by boss rules. Every application and
 * removal updates the Chef ingredient flags, and applications also trigger Alchemist combination
 * debuffs, which re-enter ApplyStatusEffect. The manager also stores the damage-taken bonus and
 * extra critical chance that Enemy reads.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class EnemyStatusEffectManager : MonoBehaviour
{
    /// <summary>
    /// Each entry is a per-enemy copy made in ApplyStatusEffect, with at most one entry per effect
    /// name.
    /// </summary>
    public List<StatusEffect> currentStatusEffects = new List<StatusEffect>();
    public bool isImmuneToStatusEffects;
    public Enemy enemy;
    public Transform debuffHolder;
    public bool isImmuneToImmobilization;

    /// <summary>
    /// Icons under debuffHolder. They are matched to effects by effectName when removed.
    /// </summary>
    public List<StatusEffectUI> effectsUI = new List<StatusEffectUI>();

    /// <summary>
    /// Chef ingredient flags, kept in step with whether the matching named effects are present.
    /// </summary>
    private bool isChopped;
    private bool isSpiced;
    private bool isRoasted;
    private bool isCandied;
    private bool isFrosted;

    /// <summary>
    /// Set once a salty or sweet combination has been counted, so each is reported at most once
    /// until ReactToEnemyDeath clears them.
    /// </summary>
    private bool isPreparedByChef;
    private bool isPreparedSalt;
    private bool isPreparedSweet;

    /// <summary>
    /// Fraction added to incoming damage by Enemy.DoDamageToEnemy. Negative values reduce the
    /// damage.
    /// </summary>
    private float damageReceivedBonus;
    private float extraChanceToReceiveCritical;

    /// <summary>
    /// After a boss takes an immobilizing effect, further ones are refused until
    /// bossImmobilizeImmunityDuration seconds pass.
    /// </summary>
    private bool bossJustGotImmobilized;
    private float bossImmobilizeImmunityElapsedTime;
    private float bossImmobilizeImmunityDuration = 3f;

    public void Initialize(Enemy _enemy)
    {
        enemy = _enemy;
    }

    private void Update()
    {
        ProcessEffectsDurations();
        ProcessBossImmobilizationImmunityDelay();
    }

    public void IncreaseDamageReceivedBonus(float amount)
    {
        damageReceivedBonus += amount;
    }

    public void DecreaseDamageReceivedBonus(float amount)
    {
        damageReceivedBonus -= amount;
    }

    public void IncreaseExtraChanceToReceiveCritical(float amount)
    {
        extraChanceToReceiveCritical += amount;
    }

    public void DecreaseExtraChanceToReceiveCritical(float amount)
    {
        extraChanceToReceiveCritical -= amount;
    }

    public float GetDamageReceivedBonus()
    {
        return damageReceivedBonus;
    }

    public float GetExtraChanceToReceiveCritical()
    {
        return extraChanceToReceiveCritical;
    }

    /// <summary>
    /// Counts the lockout only while it is active and only for bosses, then clears it. With 3
    /// seconds, a boss frozen at time 0 can be frozen again once more than 3 seconds have been
    /// counted.
    /// </summary>
    protected void ProcessBossImmobilizationImmunityDelay()
    {
        if(enemy.isBoss)
        {
            if(bossJustGotImmobilized)
            {
                bossImmobilizeImmunityElapsedTime += Time.deltaTime;

                if(bossImmobilizeImmunityElapsedTime > bossImmobilizeImmunityDuration)
                {
                    bossJustGotImmobilized = false;
                    bossImmobilizeImmunityElapsedTime = 0;
                }
            }
        }
    }

    /// <summary>
    /// Walks backwards so RemoveAt does not shift entries not yet visited. The index is rechecked
    /// after ProcessEffectTime in case that call shrank the list. A finished effect has its Chef
    /// flag cleared, its changes undone and its icon removed, and then leaves the list.
    /// </summary>
    public void ProcessEffectsDurations()
    {
        for(int i = currentStatusEffects.Count - 1; i >= 0; i--)
        {
            currentStatusEffects[i].ProcessEffectTime();

            if (i < currentStatusEffects.Count)
            {
                if (currentStatusEffects[i].HasEffectFinished())
                {
                    CheckForChefsDebuffCombinations(currentStatusEffects[i], false);

                    currentStatusEffects[i].RemoveEffect();

                    if (currentStatusEffects[i].effectUiprefab != null)
                    {
                        RemoveStatusEffectUI(currentStatusEffects[i].effectName);
                    }

                    currentStatusEffects.RemoveAt(i);
                }
            }

        }
    }

    public bool IsAffectedByStatusEffect(string statusEffectName)
    {
        bool alreadyAffectedByEffect = false;

        foreach (StatusEffect statusEffect in currentStatusEffects)
        {
            if (statusEffect.effectName == statusEffectName)
            {
                alreadyAffectedByEffect = true;
                break;
            }
        }

        return alreadyAffectedByEffect;
    }

    /// <summary>
    /// Filters in this order: full immunity, immobilization immunity by name, duplicates by name,
    /// then last-boss and boss rules on a fresh copy.
    /// </summary>
    public void ApplyStatusEffect(StatusEffect _statusEffect)
    {
        if(isImmuneToStatusEffects)
        {
            return;
        }

        if(isImmuneToImmobilization)
        {
            if(_statusEffect.effectName == "Freeze" || _statusEffect.effectName == "Slow" || _statusEffect.effectName == "Stun" || _statusEffect.effectName == "Sleep")
            {
                return;
            }
        }

        // Search for status
        bool alreadyAffectedByEffect = false;

        foreach(StatusEffect statusEffect in currentStatusEffects)
        {
            if(statusEffect.effectName == _statusEffect.effectName)
            {
                alreadyAffectedByEffect = true;
                break;
            }
        }

        if(!alreadyAffectedByEffect)
        {
            // Works on a copy so per-enemy changes to duration or damage leave the shared asset
            // untouched.
            StatusEffect statusEffect = Instantiate(_statusEffect);

            if(enemy.IsStageLassBoss())
            {
                if(statusEffect.effectName == "Blind")
                {
                    return;
                }
            }

            // Bosses ignore Slow. They take Freeze, Stun or Sleep at one third of the duration
            // under the three-second lockout, so 6 seconds becomes 2. Poison hits them for one
            // tenth of its health percentage damage.
            if(enemy.isBoss)
            {
                if(statusEffect.effectName == "Slow")
                {
                    return;
                }
                else if (statusEffect.effectName == "Freeze" || statusEffect.effectName == "Stun" || _statusEffect.effectName == "Sleep")
                {
                    // Cannot get more than one immobilization every 3 seconds
                    if (bossJustGotImmobilized)
                    {
                        return;
                    }

                    // boss status effect duration is 3 times shorter than for normal enemies
                    statusEffect.effectDuration = statusEffect.effectDuration / 3f;
                    bossJustGotImmobilized = true;
                }
                else if(statusEffect.effectName == "Poison")
                {
                    (statusEffect as PoisonDebuff).healthPercentageDamage /= 10f;
                }
            }

            // The effect is added before ApplyEffect, so an effect that removes itself by name
            // during ApplyEffect is found in the list.
            currentStatusEffects.Add(statusEffect);
            statusEffect.ApplyEffect(enemy);

            if(statusEffect.effectUiprefab != null)
            {
                effectsUI.Add(Instantiate(statusEffect.effectUiprefab, debuffHolder).GetComponent<StatusEffectUI>());
            }

            CheckForChefsDebuffCombinations(statusEffect, true);
            // Alchemist combinations may call ApplyStatusEffect again for the combined debuff. The
            // duplicate check stops the same combined debuff from stacking.
            CheckForAlchemistCombinations(statusEffect);
        }

        
    }

    /// <summary>
    /// Effects that end when the enemy is hit, unless the damage call asks to keep them.
    /// </summary>
    public void RemoveStatusEffectAfterDamage()
    {
        RemoveStatusEffect("Bleeding");
        RemoveStatusEffect("ReelerangMark");
        RemoveStatusEffect("Sleep");
    }

    /// <summary>
    /// Removes the first match searching from the end. ApplyStatusEffect keeps names unique, so
    /// that is the only match. An unknown name does nothing.
    /// </summary>
    public void RemoveStatusEffect(string statusEffectName)
    {
        for (int i = currentStatusEffects.Count - 1; i >= 0; i--)
        {
            if (currentStatusEffects[i].effectName == statusEffectName)
            {
                CheckForChefsDebuffCombinations(currentStatusEffects[i], false);

                currentStatusEffects[i].RemoveEffect();

                if (currentStatusEffects[i].effectUiprefab != null)
                {
                    RemoveStatusEffectUI(currentStatusEffects[i].effectName);
                }

                currentStatusEffects.RemoveAt(i);

                return;
            }
        }
    }

    /// <summary>
    /// The inner break leaves once entry i is removed, so the removed index is not compared again.
    /// </summary>
    public void RemoveStatusEffects(List<string> statusEffectNames)
    {
        for (int i = currentStatusEffects.Count - 1; i >= 0; i--)
        {
            for(int j = 0; j < statusEffectNames.Count; j++)
            {
                if (currentStatusEffects[i].effectName == statusEffectNames[j])
                {
                    CheckForChefsDebuffCombinations(currentStatusEffects[i], false);

                    currentStatusEffects[i].RemoveEffect();

                    if (currentStatusEffects[i].effectUiprefab != null)
                    {
                        RemoveStatusEffectUI(currentStatusEffects[i].effectName);
                    }

                    currentStatusEffects.RemoveAt(i);

                    break;
                }
            }
           
        }
    }

    /// <summary>
    /// Destroys one icon with the given name, searching from the end.
    /// </summary>
    public void RemoveStatusEffectUI(string statusEffectName)
    {
        for (int i = effectsUI.Count - 1; i >= 0; i--)
        {
            if (effectsUI[i].effectName == statusEffectName)
            {
                Destroy(effectsUI[i].gameObject);
                effectsUI.RemoveAt(i);
                return;
            }
        }
    }

    public void RemoveAllStatusEffects()
    {
        for (int i = currentStatusEffects.Count - 1; i >= 0; i--)
        {
            CheckForChefsDebuffCombinations(currentStatusEffects[i], false);

            currentStatusEffects[i].RemoveEffect();

            if (currentStatusEffects[i].effectUiprefab != null)
            {
                RemoveStatusEffectUI(currentStatusEffects[i].effectName);
            }

            currentStatusEffects.RemoveAt(i);
        }
    }

    /// <summary>
    /// Lets each effect react first, then removes them all, which also clears the Chef ingredient
    /// flags when a Chef class is chosen. It then resets the damage bonus, the combination records
    /// and the boss lockout.
    /// </summary>
    public void ReactToEnemyDeath()
    {
        for(int i = 0; i < currentStatusEffects.Count; i++)
        {
            currentStatusEffects[i].ReactToEnemyDeath();
        }

        RemoveAllStatusEffects();

        damageReceivedBonus = 0;

        isPreparedSalt = false;
        isPreparedSweet = false;
        isPreparedByChef = false;

        bossJustGotImmobilized = false;
        bossImmobilizeImmunityElapsedTime = 0;
    }

    /// <summary>
    /// Runs only for Chef classes. It sets the named ingredient's flag to whether the effect is
    /// being applied or removed. On application it checks the salty set (Chopped, Spiced, Roasted)
    /// and the sweet set (Chopped, Candied, Frosted). Completing a set not yet counted marks it and
    /// reports to ServeCheckManager, with true for salty and false for sweet. For example, applying
    /// Roasted while Chopped and Spiced are present reports once.
    /// </summary>
    public void CheckForChefsDebuffCombinations(StatusEffect effect, bool isBeingApplied)
    {
        if (GameplayManager.instance.GetChosenClass() == CharacterClass.Chef || GameplayManager.instance.GetChosenClass() == CharacterClass.ChefGod)
        {
            switch (effect.effectName)
            {
                case "Chopped":
                    isChopped = isBeingApplied;
                    break;

                case "Spiced":
                    isSpiced = isBeingApplied;
                    break;

                case "Roasted":
                    isRoasted = isBeingApplied;
                    break;

                case "Candied":
                    isCandied = isBeingApplied;
                    break;

                case "Frosted":
                    isFrosted = isBeingApplied;
                    break;
            }

            if (isBeingApplied)
            {
                if (!isPreparedSalt || !isPreparedSweet)
                {
                    bool isPlayingLimitedEffectWasSalt = false;
                    if (isChopped && isSpiced && isRoasted && !isPreparedSalt)
                    {
                        isPreparedSalt = true;
                        isPreparedByChef = true;

                        isPlayingLimitedEffectWasSalt = true;
                        ServeCheckManager.instance.IncreaseNumberOfPreparedEnemies(isPlayingLimitedEffectWasSalt);
                    }

                    if (isChopped && isCandied && isFrosted && !isPreparedSweet)
                    {
                        isPreparedByChef = true;
                        isPreparedSweet = true;

                        isPlayingLimitedEffectWasSalt = false;
                        ServeCheckManager.instance.IncreaseNumberOfPreparedEnemies(isPlayingLimitedEffectWasSalt);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Runs only for Alchemist classes once IsMaladyIntensifierLearned is true. Each pair among
    /// Burn, Poison, Stun and Bleeding applies one debuff from the player: Burn and Poison give
    /// Ignite, Burn and Stun Static, Burn and Bleeding Curse, Poison and Stun Charged, Poison and
    /// Bleeding Disease, Stun and Bleeding Weak. The result is the same whichever of the two
    /// arrives second.
    /// </summary>
    private void CheckForAlchemistCombinations(StatusEffect effect)
    {
        if(GameplayManager.instance.GetChosenClass() == CharacterClass.Alchemist || GameplayManager.instance.GetChosenClass() == CharacterClass.AlchemistGoddess)
        {
            Alchemist alchemist = StageManager.instance.player as Alchemist;

            if(alchemist.IsMaladyIntensifierLearned())
            {
                switch (effect.effectName)
                {
                    case "Burn":

                        if(IsAffectedByStatusEffect("Poison"))
                        {
                            ApplyStatusEffect(alchemist.GetIgniteDebuff());
                        }
                        if(IsAffectedByStatusEffect("Stun"))
                        {
                            ApplyStatusEffect(alchemist.GetStaticDebuff());
                        }
                        if(IsAffectedByStatusEffect("Bleeding"))
                        {
                            ApplyStatusEffect(alchemist.GetCurseDebuff());
                        }

                        break;

                    case "Poison":

                        if (IsAffectedByStatusEffect("Burn"))
                        {
                            ApplyStatusEffect(alchemist.GetIgniteDebuff());
                        }
                        if (IsAffectedByStatusEffect("Stun"))
                        {
                            ApplyStatusEffect(alchemist.GetChargedDebuff());
                        }
                        if(IsAffectedByStatusEffect("Bleeding"))
                        {
                            ApplyStatusEffect(alchemist.GetDiseaseDebuff());
                        }

                        break;

                    case "Stun":

                        if (IsAffectedByStatusEffect("Poison"))
                        {
                            ApplyStatusEffect(alchemist.GetChargedDebuff());
                        }
                        if(IsAffectedByStatusEffect("Burn"))
                        {
                            ApplyStatusEffect(alchemist.GetStaticDebuff());
                        }
                        if(IsAffectedByStatusEffect("Bleeding"))
                        {
                            ApplyStatusEffect(alchemist.GetWeakDebuff());
                        }

                        break;

                    case "Bleeding":

                        if (IsAffectedByStatusEffect("Poison"))
                        {
                            ApplyStatusEffect(alchemist.GetDiseaseDebuff());
                        }
                        if(IsAffectedByStatusEffect("Stun"))
                        {
                            ApplyStatusEffect(alchemist.GetWeakDebuff());
                        }
                        if(IsAffectedByStatusEffect("Burn"))
                        {
                            ApplyStatusEffect(alchemist.GetCurseDebuff());
                        }

                        break;
                }
            }

            

        }
    }
}
