/*
 * Tracks an adventurer enemy's experience, level and learned skills, stored as a map from skill
 * index to skill level. InitializeAdventurerSkills seeds key 0 plus random skills from the
 * min..max index range, so a subclass must set that range before calling it. IncreaseExpCollected
 * adds experience and runs the threshold check. When a level is gained, ProcessAdventurerLevelUp
 * either learns a new skill or raises a known one, with level 3 as the cap.
 */
using System.Collections.Generic;
using UnityEngine;

public class CorruptedAdventurer : Enemy
{
    #region Cached References

    public GameObject levelUpEffect;

    #endregion

    #region Fields

    public bool isNormalEnemy;
    public List<float> attackWeights = new List<float>();

    protected float elapsedTime;
    protected Transform characterTransform;

    /// <summary>
    /// Experience needed for the next level. Each level-up raises it by 2000 times the new level,
    /// so the thresholds run 2000, 6000, 12000.
    /// </summary>
    protected int currentExpThreshold = 2000;
    [SerializeField] protected int expCollected;
    protected SerializableDictionary<int, int> skillsLearned = new SerializableDictionary<int, int>();
    protected int skillAmountLearnedAtSpawn = 1;
    protected int minAdventurerSkillIndex;
    protected int maxAdventurerSkillIndex;
    protected int currentLevel = 1;
    protected int chosenSkillForLevelUp;

    #endregion

    #region Methods

    protected virtual void InitializeAdventurerSkills()
    {
        // Key 0 is learned at level 1 before any random pick. The random range then starts at
        // minAdventurerSkillIndex.
        skillsLearned.Add(0, 1);
        for (int i = 0; i < skillAmountLearnedAtSpawn; i++)
        {
            int randomSkillIndex = Random.Range(minAdventurerSkillIndex, maxAdventurerSkillIndex + 1);
            if (skillsLearned.ContainsKey(randomSkillIndex))
            {
                // On a duplicate roll, an upward scan adds the first unlearned index. A roll on
                // the max restarts the scan at the min: with range 1..3 and skill 3 known, rolling
                // 3 scans from 1.
                if (randomSkillIndex == maxAdventurerSkillIndex)
                    randomSkillIndex = minAdventurerSkillIndex;
                for (int j = randomSkillIndex; j <= maxAdventurerSkillIndex; j++)
                {
                    if (!skillsLearned.ContainsKey(j))
                    {
                        skillsLearned.Add(j, 1);
                        break;
                    }
                }
            }
            else
            {
                skillsLearned.Add(randomSkillIndex, 1);
            }
        }
    }

    public void IncreaseExpCollected(int amount)
    {
        expCollected += amount;
        CheckExpCollectedThresholds();
    }

    // Called every time expCollected changes, we check to higher thresholds
    protected virtual void CheckExpCollectedThresholds()
    {
        bool hasIncreasedLevel = false;

        // Only one threshold is compared per call. For example, at 2000 exp level 1 becomes 2 and
        // the threshold becomes 2000 + 2000*2 = 6000.
        if (expCollected >= currentExpThreshold)
        {
            currentLevel += 1;
            currentExpThreshold += 2000 * currentLevel;
            hasIncreasedLevel = true;
        }

        if (hasIncreasedLevel)
            ProcessAdventurerLevelUp();
    }

    protected virtual void ProcessAdventurerLevelUp()
    {
        List<int> availableSkills = new List<int>();
        // Every index in range is a candidate unless it is already at level 3. An unlearned
        // candidate would be learned at level 1.
        for (int i = minAdventurerSkillIndex; i < maxAdventurerSkillIndex + 1; i++)
        {
            if (skillsLearned.ContainsKey(i))
            {
                if (skillsLearned[i] < 3)
                    availableSkills.Add(i);
            }
            else
            {
                availableSkills.Add(i);
            }
        }

        levelUpEffect.SetActive(true);
        chosenSkillForLevelUp = Random.Range(0, availableSkills.Count);

        Debug.Log("Level up");
        if (skillsLearned.ContainsKey(availableSkills[chosenSkillForLevelUp]))
        {
            Debug.Log("Increase skill " + availableSkills[chosenSkillForLevelUp] + " level");
            skillsLearned[availableSkills[chosenSkillForLevelUp]]++;
        }
        else
        {
            Debug.Log("Learned skill " + availableSkills[chosenSkillForLevelUp]);
            skillsLearned.Add(availableSkills[chosenSkillForLevelUp], 1);
        }
    }

    #endregion
    
}
