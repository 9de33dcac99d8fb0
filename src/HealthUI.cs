using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows up to eight hearts; the hearts list must hold at least eight images, since every method
/// indexes it up to 7.
/// </summary>
public class HealthUI : MonoBehaviour
{
    //Reference to the list of hearts in the UI
    public List<Image> hearts;

    //reference to the filled heart sprite
    public Sprite filledHeart;

    //reference to the Empty heart sprite
    public Sprite hollowHeart;

    //reference to the blocked heart sprite
    public Sprite blockedHeart;

    /// <summary>
    /// Shows maxHealth full hearts and hides the rest, so a value of 8 or more fills the row.
    /// </summary>
    public void InitializeHealthUI(int maxHealth)
    {
        //Ensures that the max health will not exceed the amount of hearts
        if (maxHealth > 8)
        {
            maxHealth = 8;
        }

        //goes through all filled hearts and ensures they are active in UI and have a filled sprite
        for (int i = 0; i < maxHealth; i++)
        {
            hearts[i].gameObject.SetActive(true);
            hearts[i].sprite = filledHeart;
        }

        //goes through all the hearts that should not be active and disables them
        for (int i = maxHealth; i < 8; i++)
        {
            hearts[i].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Draws full hearts up to currentHealth, hollow ones up to currentMaxHealth and blocked ones
    /// up to maxHealth, then hides the rest. Callers must keep currentHealth &lt;= currentMaxHealth
    /// &lt;= maxHealth &lt;= 8, because nothing here clamps them; e.g. 3, 5, 7 gives three full,
    /// two hollow, two blocked and one hidden heart.
    /// </summary>
    public void UpdateHealth(int currentHealth, int currentMaxHealth, int maxHealth)
    {
        //goes through and activates all filled hearts
        for (int i = 0; i < currentHealth; i++)
        {
            hearts[i].gameObject.SetActive(true);
            hearts[i].sprite = filledHeart;
        }

        //this loop goes from current health to current max health and activates hearts and ensures the correct sprite is assigned
        for (int i = currentHealth; i < currentMaxHealth; i++)
        {
            hearts[i].gameObject.SetActive(true);
            hearts[i].sprite = hollowHeart;
        }


        //this loop goes from current max health to max health and activates hearts and ensures the correct sprite is assigned
        for (int i = currentMaxHealth; i < maxHealth; i++)
        {
            hearts[i].gameObject.SetActive(true);
            hearts[i].sprite = blockedHeart;
        }

        //goes through remaining hearts and disables them
        for (int i = maxHealth; i < 8; i++)
        {
            hearts[i].gameObject.SetActive(false);
        }
    }
}
