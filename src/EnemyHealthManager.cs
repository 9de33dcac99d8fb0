/*
 * Tracks an enemy's hit points. Initialize copies the base value from EnemyStats and then scales
 * it for the current difficulty. ReduceHealth floors the value at zero and marks the shared
 * EnemyStatus as dead. The two heal methods cap the value at the scaled maximum.
 */
using UnityEngine;

public class EnemyHealthManager : MonoBehaviour
{
    public int maxHealth;
    public int currentHealth;

    public GameObject healingEffect;

    protected EnemyStats enemyStats;
    protected EnemyStatus enemyStatus;

    public void Initialize(EnemyStats stats, EnemyStatus status)
    {
        enemyStats = stats;
        enemyStatus = status;

        // Must come before AdaptHealthToDifficultySetting, which scales maxHealth in place and
        // then resets currentHealth to match.
        maxHealth = enemyStats.health;
        currentHealth = maxHealth;

        AdaptHealthToDifficultySetting();
    }

    public void ResetHealth()
    {
        currentHealth = maxHealth;
    }

    public void ReduceHealth(int amount)
    {
        currentHealth -= amount;

        if (currentHealth <= 0)
        {
            currentHealth = 0;
            enemyStatus.isDead = true;
        }
    }

    public void HealHealth(int amount)
    {
        currentHealth += amount;

        // The effect is spawned as a child of this enemy on every call, even when health is
        // already full.
        Instantiate(healingEffect, transform);

        if (currentHealth > maxHealth)
        {
            currentHealth = maxHealth;
        }
    }

    /// <summary>
    /// The returned amount is the rounded-up requested heal, not the amount actually restored. With
    /// max 50 and 0.25, it returns 13 even if only 5 fits under the cap.
    /// </summary>
    public int HealPercentageHealth(float healPercentage)
    {
        int healedAmount = Mathf.CeilToInt(maxHealth * healPercentage);
        currentHealth += healedAmount;

        if(currentHealth > maxHealth)
        {
            currentHealth = maxHealth;
        }

        return healedAmount;
    }

    /// <summary>
    /// Scales maxHealth in place, so calling it twice stacks. On Easy the division is integer: 5
    /// becomes 2, and 1 becomes 0, which is then raised to 1. On Hard, 7 times 1.5 = 10.5 is
    /// floored to 10. Settings with no case, and a missing GameplayManager, leave health unchanged.
    /// </summary>
    public void AdaptHealthToDifficultySetting()
    {
        if(GameplayManager.instance == null)
        {
            return;
        }

        switch (GameplayManager.instance.GetCurrentDifficultySetting())
        {
            case DifficultySetting.Easy:
                maxHealth /= 2;

                if (maxHealth <= 0)
                {
                    maxHealth = 1;
                }

                currentHealth = maxHealth;
                break;
            case DifficultySetting.Hard:
                maxHealth = Mathf.FloorToInt(maxHealth * 1.5f);
                currentHealth = maxHealth;
                break;
            case DifficultySetting.Malignous:
                maxHealth = Mathf.FloorToInt(maxHealth * 3f);
                currentHealth = maxHealth;
                break;
        }
    }
}
