/*
 * Keeps three health values: maxHealth, current health, and currentMaxHealth, a healing ceiling
 * that blocked health lowers. Healing is capped at that ceiling, blocking can push the ceiling
 * down to 1 but no lower, and every change is sent to the health UI with all three values.
 */
using UnityEngine;

public class CharacterHealthManager : MonoBehaviour
{
    public GameObject healingEffect;

    protected int maxHealth;
    protected int currentHealth;
    /// <summary>
    /// Healing ceiling; equals maxHealth until IncreaseBlockedHealth lowers it, and
    /// DecreaseBlockedHealth raises it back to at most maxHealth.
    /// </summary>
    protected int currentMaxHealth;

    public void Initialize(CharacterStats stats)
    {
        maxHealth = stats.health;
        currentHealth = maxHealth;
        currentMaxHealth = maxHealth;

        GameplayUIManager.instance.UpdateHealth(currentHealth, currentMaxHealth, maxHealth);
    }

    public void DecreaseHealth(int amount)
    {
        currentHealth -= amount;
        if (currentHealth < 0)
        {
            // Health stops at 0; nothing in this class reacts to reaching 0.
            currentHealth = 0;
        }

        GameplayUIManager.instance.UpdateHealth(currentHealth, currentMaxHealth, maxHealth);
    }

    public void HealHealth(int amount)
    {
        currentHealth += amount;
        if (currentHealth > currentMaxHealth)
        {
            currentHealth = currentMaxHealth;
        }

        // The healing effect is spawned as a child even when health was already full.
        Instantiate(healingEffect, transform);

        GameplayUIManager.instance.UpdateHealth(currentHealth, currentMaxHealth, maxHealth);
    }

    public int GetCurrentHealth()
    {
        return currentHealth;
    }

    public int GetMaxHealth()
    {
        return maxHealth;
    }

    public void IncreaseMaxHealth(int amount)
    {
        maxHealth += amount;
        currentHealth += amount;
        // Raising max health also restores the ceiling to the full maximum, which drops any
        // blocked health.
        currentMaxHealth = maxHealth;

        GameplayUIManager.instance.UpdateHealth(currentHealth, currentMaxHealth, maxHealth);
    }

    public void DecreaseMaxHealth(int amount)
    {
        maxHealth -= amount;
        // Neither value is floored here; the unblocked ceiling is capped at the new maximum.
        currentHealth -= amount;
        if (currentMaxHealth > maxHealth)
        {
            currentMaxHealth = maxHealth;
        }

        GameplayUIManager.instance.UpdateHealth(currentHealth, currentMaxHealth, maxHealth);
    }

    public void IncreaseBlockedHealth(int amount)
    {
        currentMaxHealth -= amount;
        // The ceiling stays at least 1: with maxHealth 100 and 120 blocked, the ceiling becomes 1
        // and current health is cut to 1.
        if (currentMaxHealth <= 0)
        {
            currentMaxHealth = 1;
        }

        if (currentHealth > currentMaxHealth)
        {
            currentHealth = currentMaxHealth;
        }

        GameplayUIManager.instance.UpdateHealth(currentHealth, currentMaxHealth, maxHealth);
    }

    public void DecreaseBlockedHealth(int amount)
    {
        currentMaxHealth += amount;
        if (currentMaxHealth > maxHealth)
        {
            currentMaxHealth = maxHealth;
        }

        GameplayUIManager.instance.UpdateHealth(currentHealth, currentMaxHealth, maxHealth);
    }
}
