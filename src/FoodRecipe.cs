/*
 * Base asset for a food recipe: its ID, display data and the materials needed to cook it, plus
 * empty virtual hooks for gameplay events. Subclasses override only the hooks they react to. Any
 * caller can therefore invoke every hook on any recipe, and the hooks a recipe doesn't override do
 * nothing.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Localization;

public class FoodRecipe : ScriptableObject
{
    public int foodRecipeID;

    public string foodRecipeName;
    public Sprite foodRecipeSprite;
    public List<UpgradeMaterialInfo> materialsNeededToCook = new List<UpgradeMaterialInfo>();
    public LocalizedString localizedRecipeName;
    public LocalizedString localizedRecipeDescription;
    [TextArea(1, 8)] public string description;

    public virtual void ProcessFoodRecipeUpdate()
    {

    }

    public virtual void ApplyFoodEffectToCharacter()
    {
        
    }

    public virtual void ApplyFoodEffectToWeapon(Weapon weapon)
    {

    }

    public virtual void ApplyFoodEffectToSkill(CharacterSkill skill)
    {

    }

    public virtual void ReactToPlayerHeal()
    {

    }

    public virtual void ReactToPlayerDodge(CharacterSkill dodgeSkill)
    {

    }

    public virtual void ReactToPlayerHurt()
    {

    }

    public virtual void ReactToPlayerBlock()
    {

    }

    public virtual void ReactToCriticalHit(Enemy enemy)
    {
        
    }

    public virtual void ReactToWeaponAttack()
    {

    }

    public virtual void ReactToSkillUse(CharacterSkill skill)
    {
        
    }

    public virtual void ReactToEnemyDeath(Enemy enemy)
    {
        
    }

    public virtual void ReactToEnemyDebuff(StatusEffect debuff)
    {
        
    }

    public virtual void ApplyFoodEffectToDroppedGold(GoldCollectable goldCollectable)
    {

    }

    public virtual void ReactToDamageDealtToEnemy(int damage, bool isCritical)
    {
        
    }

}
