/*
 * Base class for crop weapons. It adds sprites, a use counter, a pumpkin shield flag, and a cached
 * farmer on top of Weapon. Subclasses override DefineParameters to apply per-level bonuses.
 * AdaptToSkillLevel calls it with a planting skill's current level, and DecreaseAmountOfUses
 * spends uses with a chance of saving them.
 */
using System.Collections.Generic;
using UnityEngine;

public class CropWeapon : Weapon
{
    public int plantingSkillID;
    public Sprite weaponEnabledSprite;
    public Sprite weaponDisabledSprite;
    public Sprite miniIcon;
    
    public int cropWeaponID;

    [TextAreaAttribute(1, 8)]
    public List<string> pumpkinAegisEffectDescriptions = new List<string>();

    public int weaponUses;

    public bool hasShieldEquiped;

    protected Farmer farmer;

    public virtual void DefineParameters(int currentCropLevel)
    {
        farmer = ((Farmer) StageManager.instance.player);
    }

    public void AdaptToSkillLevel(CharacterSkill plantingSkill)
    {
        DefineParameters(plantingSkill.GetCurrentLevel());
    }

    public virtual void EquipPumpkinAegis() {
        hasShieldEquiped = true;
    }

    public virtual void RemovePumpkinAegis() {
        hasShieldEquiped = false;
    }

    /// <summary>
    /// Descriptions are indexed by weaponLevel - 1, so levels start at 1 and the list needs one
    /// entry per level. With the shield, the first shield text is appended.
    /// </summary>
    public override string GetWeaponDescription() {
        if (hasShieldEquiped) {
            return tooltipLocalizedDescriptions[weaponLevel - 1].GetLocalizedString() + pumpkinAegisEffectDescriptions[0];
        }

        return tooltipLocalizedDescriptions[weaponLevel - 1].GetLocalizedString();
    }

    public override UnityEngine.Localization.LocalizedString GetWeaponDescriptionLocalizedString()
    {
        return tooltipLocalizedDescriptions[weaponLevel - 1];
    }
    
    /// <summary>
    /// If the farmer has learned Indomitable Vegetables, a roll decides whether the uses are spent.
    /// At level 2 the chance is 0.2, so a roll of 0.15 keeps the uses and a roll of 0.5 spends
    /// them. Other levels leave the chance at 0, so the uses are spent unless the roll is exactly
    /// 0.
    /// </summary>
    public virtual void DecreaseAmountOfUses(int amount)
    {
        if (farmer.IsIndomitableVegetablesLearned())
        {
            int level = farmer.GetIndomitableVegetablesLevel();

            float dice = UnityEngine.Random.Range(0f, 1f);
            float chance = 0;

            if (level == 1)
            {
                chance = 0.1f;
            }
            
            if (level == 2)
            {
                chance = 0.2f;
            }
            
            if (level == 3)
            {
                chance = 0.3f;
            }

            if (dice > chance) {
                weaponUses -= amount;
            }
        }
        else
        {
            weaponUses -= amount;
        }
    }
}
