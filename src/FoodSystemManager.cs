/*
 * Holds the food recipes chosen for a run, applies their effects to the character, weapon and
 * skills, and forwards combat events to each recipe in list order. InitializeFoodSystem builds the
 * list from saved IDs, applies the character effects and then the effects for the current weapon.
 * After that, Update ticks every recipe each frame. The React methods let recipes respond to
 * heals, hits, dodges, blocks, skill use and enemy events.
 */
using System.Collections.Generic;
using UnityEngine;

public class FoodSystemManager : MonoBehaviour
{
    public static FoodSystemManager instance;

    /// <summary>
    /// Recipes are Instantiate copies, so state changed on them stays off the database assets.
    /// </summary>
    public List<FoodRecipe> currentFoodRecipes = new List<FoodRecipe>();
    private bool isInitialized = false;


    private void Awake()
    {
        if(instance == null)
        {
            instance = this;
        }
    }

    /// <summary>
    /// Saved IDs of -1 are skipped. For example, saved [2, -1, 5] builds copies of recipes 2 and 5.
    /// The player must already exist on StageManager.instance, because its current weapon is read
    /// here.
    /// </summary>
    public void InitializeFoodSystem()
    {
        FoodRecipeDatabase foodRecipeDatabase = Instantiate(Resources.Load<FoodRecipeDatabase>("FoodSystem/FoodRecipeDatabase"));
        List<int> savedFoodRecipeIDs = SaveStateManager.instance.LoadSelectedFoodRecipes();
        for (int i = 0; i < savedFoodRecipeIDs.Count; i++)
        {
            if (savedFoodRecipeIDs[i] != -1)
            {
                // Each entry is its own copy of the database recipe.
                currentFoodRecipes.Add(Instantiate(foodRecipeDatabase.foodRecipes[savedFoodRecipeIDs[i]]));
            }
        }

        // Character effects are applied only after the whole list is built; weapon effects go
        // to the weapon the character starts with here, and to later weapons through
        // ApplyFoodEffectToWeapon.
        for (int i = 0; i < currentFoodRecipes.Count; i++)
        {
            currentFoodRecipes[i].ApplyFoodEffectToCharacter();
        }
        Weapon weapon = StageManager.instance.player.GetCurrentWeapon();
        if (weapon != null)
        {
            ApplyFoodEffectToWeapon(weapon);
        }
        // Turns on the per-frame recipe updates in Update.
        isInitialized = true;
    }

    /// <summary>
    /// Applies only the new recipe's character and weapon effects, so effects already applied by
    /// other recipes are not applied twice. This path does not set the initialized flag.
    /// </summary>
    public void AddFoodForTesting(int foodID)
    {
        FoodRecipeDatabase foodRecipeDatabase = Instantiate(Resources.Load<FoodRecipeDatabase>("FoodSystem/FoodRecipeDatabase"));
        currentFoodRecipes.Add(Instantiate(foodRecipeDatabase.foodRecipes[foodID]));
        currentFoodRecipes[currentFoodRecipes.Count - 1].ApplyFoodEffectToCharacter();
        
        Weapon weapon = StageManager.instance.player.GetCurrentWeapon();
        if (weapon != null)
        {
            currentFoodRecipes[currentFoodRecipes.Count - 1].ApplyFoodEffectToWeapon(weapon);
        }
    }

    /// <summary>
    /// No recipe is ticked until InitializeFoodSystem has finished.
    /// </summary>
    private void Update()
    {
        if (isInitialized)
        {
            for (int i = 0; i < currentFoodRecipes.Count; i++)
            {
                currentFoodRecipes[i].ProcessFoodRecipeUpdate();
            }
        }
    }

    /// <summary>
    /// Applies the weapon effects of every recipe; it is used for the starting weapon and can be
    /// called again when the weapon changes.
    /// </summary>
    public void ApplyFoodEffectToWeapon(Weapon weapon)
    {
        for (int i = 0; i < currentFoodRecipes.Count; i++)
        {
            currentFoodRecipes[i].ApplyFoodEffectToWeapon(weapon);
        }
    }

    /// <summary>
    /// Each recipe may change the given skill, in list order.
    /// </summary>
    public void ApplyFoodEffectToSkill(CharacterSkill skill)
    {
        for (int i = 0; i < currentFoodRecipes.Count; i++)
        {
            currentFoodRecipes[i].ApplyFoodEffectToSkill(skill);
        }
    }

    public void ReactToPlayerHeal()
    {
        for (int i = 0; i < currentFoodRecipes.Count; i++)
        {
            currentFoodRecipes[i].ReactToPlayerHeal();
        }
    }

    public void ReactToPlayerDodge(CharacterSkill dodgeSkill)
    {
        for (int i = 0; i < currentFoodRecipes.Count; i++)
        {
            currentFoodRecipes[i].ReactToPlayerDodge(dodgeSkill);
        }
    }

    public void ReactToPlayerBlock()
    {
        for (int i = 0; i < currentFoodRecipes.Count; i++)
        {
            currentFoodRecipes[i].ReactToPlayerBlock();
        }
    }

    /// <summary>
    /// The enemy that took the critical hit is passed to every recipe.
    /// </summary>
    public void ReactToCriticalHit(Enemy enemy)
    {
        for (int i = 0; i < currentFoodRecipes.Count; i++)
        {
            currentFoodRecipes[i].ReactToCriticalHit(enemy);
        }
    }

    public void ReactToPlayerHurt()
    {
        for (int i = 0; i < currentFoodRecipes.Count; i++)
        {
            currentFoodRecipes[i].ReactToPlayerHurt();
        }
    }

    public void ReactToWeaponAttack()
    {
        for (int i = 0; i < currentFoodRecipes.Count; i++)
        {
            currentFoodRecipes[i].ReactToWeaponAttack();
        }
    }

    public void ReactToSkillUse(CharacterSkill skill)
    {
        for (int i = 0; i < currentFoodRecipes.Count; i++)
        {
            currentFoodRecipes[i].ReactToSkillUse(skill);
        }
    }

    public void ReactToEnemyDeath(Enemy enemy)
    {
        for (int i = 0; i < currentFoodRecipes.Count; i++)
        {
            currentFoodRecipes[i].ReactToEnemyDeath(enemy);
        }
    }

    public void ReactToEnemyDebuff(StatusEffect debuff)
    {
        for (int i = 0; i < currentFoodRecipes.Count; i++)
        {
            currentFoodRecipes[i].ReactToEnemyDebuff(debuff);
        }
    }

    public void ApplyFoodEffectToDroppedGold(GoldCollectable goldCollectable)
    {
        
    }

    /// <summary>
    /// Every recipe sees the same damage value and critical flag.
    /// </summary>
    public void ReactToDamageDealtToEnemy(int damage, bool isCritical)
    {
        for (int i = 0; i < currentFoodRecipes.Count; i++)
        {
            currentFoodRecipes[i].ReactToDamageDealtToEnemy(damage, isCritical);
        }
    }
}
