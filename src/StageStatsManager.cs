using System;
using UnityEngine;
using FMODUnity;
using FMOD.Studio;

// Class
public class StageStatsManager : MonoBehaviour
{
    // Singleton
    public static StageStatsManager instance;

    // Stats
    public float battleDuration;
    public int damageDealtByWeapon;
    public int damageDealtBySpecialCommand;
    public int damageDealtByDodgeSkill;
    public int criticalHitsDealt;
    public int heartsHealed;
    public int timesBlocked;
    public int debuffsApplied;
    public int damageDealtByDebuffs;
    public int enemiesDefeated;
    public int elitesDefeated;
    public int fieldMaterialDefeated;

    // The dictionary to store skill ID and the total amount of damage done by that skill against enemies
    public SerializableDictionary<int, int> damageDealtInfo = new SerializableDictionary<int, int>();

    // Methods

    // Awake Method
    void Awake()
    {
        // Only the first instance to wake becomes the singleton; later ones stay in the scene but
        // are never assigned, so instance keeps pointing at the first.
        if (instance == null)
        {
            instance = this;
        }
    }

    // Methods

    // Get the StageStatsUI
    public virtual GameObject GetStageStatsUI()
    {
        // Base returns no UI; subclasses override this to supply their own stats screen.
        return null;
    }

    // Update Method
    void Update()
    {
        // Accumulates scaled frame time, so the duration pauses when Time.timeScale is zero and
        // stretches with slow motion.
        battleDuration += Time.deltaTime;
    }

    // Get Battle Duration
    public string GetBattleDuration()
    {
        TimeSpan timeSpan = TimeSpan.FromSeconds(battleDuration);
        // Format drops leading units that are zero: 75 seconds gives "1:15", 3725 seconds gives
        // "1:02:05", 90000 seconds gives "1:01:00:00".
        string formattedTime = timeSpan.ToString(
            timeSpan.Days > 0 ? @"d\:hh\:mm\:ss" :
            timeSpan.Hours > 0 ? @"h\:mm\:ss" :
            @"m\:ss");
        return formattedTime;
    }

    // Increase Damage Dealt Method
    public void IncreaseDamageDealt(int skillID, int amount)
    {
        // Skill ID 0 is treated as the weapon and -1 is ignored; any other ID is looked up by
        // skill type.
        if (skillID == 0)
        {
            // Increase by the weapon
            IncreaseDamageDealtByWeapon(amount);
        }
        else if (skillID == -1)
        {
            // Nothing for now
        }
        else
        {
            // Skill types other than the three handled here fall through the switch and their
            // damage is not recorded.
            switch (GameplayUIManager.instance.GetSkillType(skillID))
            {
                case SkillType.Active:
                    // Increase by the skill
                    IncreaseDamageDealtBySkill(skillID, amount);
                    break;
                case SkillType.SpecialSkill:
                    // Increase by the Special Skill
                    IncreaseDamageDealtBySpecialCommand(amount);
                    break;
                case SkillType.DodgeSkill:
                    // Increase by the Dodge Skill
                    IncreaseDamageDealtByDodgeSkill(amount);
                    break;
            }
        }
    }

    // Increase Damage Dealt By Weapon Method
    public void IncreaseDamageDealtByWeapon(int amount)
    {
        damageDealtByWeapon += amount;
    }

    // Increase Critical Hits Dealt Method
    public void IncreaseCriticalHitsDealt(int amount)
    {
        criticalHitsDealt += amount;
    }

    // Increase Damage Dealt By Skill Method
    public void IncreaseDamageDealtBySkill(int skillID, int amount)
    {
        // Only Active skills are tracked per ID; special and dodge skills go into single totals
        // instead.
        if (!damageDealtInfo.ContainsKey(skillID))
        {
            // Add the skill, set the damage to dealt
            damageDealtInfo.Add(skillID, amount);
        }
        else
        {
            damageDealtInfo[skillID] += amount;
        }
    }

    // Increase Damage Dealt By Special Command Method
    public void IncreaseDamageDealtBySpecialCommand(int amount)
    {
        damageDealtBySpecialCommand += amount;
    }

    // Increase Damage Dealt By Dodge Skill Method
    public void IncreaseDamageDealtByDodgeSkill(int amount)
    {
        damageDealtByDodgeSkill += amount;
    }

    // Increase Hearts Healed Method
    public void IncreaseHeartsHealed(int amount)
    {
        heartsHealed += amount;
    }

    // Increase Times Blocked Method
    public void IncreaseTimesBlocked(int amount)
    {
        timesBlocked += amount;
    }

    // Increase Debuffs Applied Method
    public void IncreaseDebuffsApplied(int amount)
    {
        debuffsApplied += amount;
    }

    // Increase Damage Dealt By Debuffs Method
    public void IncreaseDamageDealtByDebuffs(int amount)
    {
        damageDealtByDebuffs += amount;
    }

    // Increase Enemies Defeated Method
    public void IncreaseEnemiesDefeated(int amount = 1)
    {
        enemiesDefeated += amount;
    }

    // Increase Elites Defeated Method
    public void IncreaseElitesDefeated(int amount = 1)
    {
        elitesDefeated += amount;
    }

    // Increase Field Materials Defeated
    public void IncreaseFieldMaterialsDefeated(int amount = 1)
    {
        fieldMaterialDefeated += amount;
    }
}
