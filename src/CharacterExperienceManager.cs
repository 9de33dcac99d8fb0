/*
 * Tracks the character's level and experience. IncreaseExperience adds experience scaled by a
 * saved buff and by difficulty, then a coroutine turns surplus experience into level-ups and
 * updates the experience bar. The experience needed for each level is read from an animation curve
 * evaluated at the current level.
 */
using System.Collections;
using UnityEngine;

public class CharacterExperienceManager : MonoBehaviour
{
    public bool stopCollectingExp;
    public AnimationCurve experienceGrowthCurve;

    [SerializeField] protected int currentLevel = 1;
    [SerializeField] protected int currentExp = 0;

    protected CharacterStatus characterStatus;
    protected Animator characterAnimator;

    protected float experienceBonus;
    protected float difficultyExperienceBonus;

    public void Initialize(CharacterStatus status, Animator animator)
    {
        characterStatus = status;
        characterAnimator = animator;

        // Apply experience bonus
        experienceBonus = SaveStateManager.instance.LoadBuffInfo(StatName.ExperienceGain);

        // Apply difficulty experience modifier
        switch (GameplayManager.instance.GetCurrentDifficultySetting())
        {
            case DifficultySetting.Easy:
                // Easy adds 20% and Malignous removes 20%; any other difficulty leaves the bonus
                // at its default of 0.
                difficultyExperienceBonus = 0.2f;
                break;
            case DifficultySetting.Malignous:
                difficultyExperienceBonus = -0.2f;
                break;
        }
    }

    public void IncreaseExperience(int amount, bool givesALevel)
    {
        if (stopCollectingExp)
            return;

        if (givesALevel)
        {
            // A level-granting gain adds exactly the current level's requirement and ignores
            // amount and both bonuses.
            currentExp += Mathf.FloorToInt(experienceGrowthCurve.Evaluate(currentLevel));
        }
        else
        {
            // Each bonus is rounded on its own: amount 10 on Easy with a 0.1 buff gives 10 + 2 + 1
            // = 13.
            currentExp += amount + Mathf.RoundToInt(amount* difficultyExperienceBonus) + Mathf.RoundToInt(amount * experienceBonus);
        }

        StartCoroutine(CheckLevelUps());
    }

    protected void LevelUp()
    {
        currentLevel++;

        GameplayUIManager.instance.UpdateLevelText(currentLevel);
        GetComponent<Character>().LevelUp();
    }

    private IEnumerator CheckLevelUps()
    {
        int expNeeded = Mathf.FloorToInt(experienceGrowthCurve.Evaluate(currentLevel));

        // Loops so that one large gain can grant several levels, waiting one frame after each
        // LevelUp.
        while (currentExp >= expNeeded)
        {
            currentExp -= expNeeded;
            LevelUp();
            expNeeded = Mathf.FloorToInt(experienceGrowthCurve.Evaluate(currentLevel));

            yield return null;
        }
        
        GameplayUIManager.instance.UpdateExpBarFill((float)currentExp / (float)expNeeded);
    }
}
