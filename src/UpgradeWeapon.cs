/*
 * Starts an upgrade of the Blacksmith's equipped, non-legendary weapon, passing the skill level, a
 * base chance, a bonus and a chance to upgrade several levels. Level-ups raise the base chance,
 * which is pushed into the Blacksmith at once, or raise the other values used by later uses.
 */
using UnityEngine;

public class UpgradeWeapon : CharacterSkill
{
    // Skill modifiers
    public float weaponUpgradeBonus = 0.025f;
    public float chanceToUpgradeMoreThanOneLevel;
    /// <summary>
    /// Kept in step with the Blacksmith's own base upgrade chance, because levels 2 and 4 set both
    /// to the same value.
    /// </summary>
    private float upgradeBaseChance = 1f;

    // Private variables
    private Blacksmith blacksmith;

    public override void InitializeSkill(CharacterStatusEffectManager statusEffectManager)
    {
        base.InitializeSkill(statusEffectManager);
        blacksmith = StageManager.instance.player as Blacksmith;
    }

    public override void LevelUpSkill()
    {
        base.LevelUpSkill();

        if (currentLevel == 2) 
        {
            upgradeBaseChance = 1.1f;
            blacksmith.SetBaseUpgradeChance(1.1f);
            blacksmith.UpdateUpgradeChance();
        }
        else if (currentLevel == 3) 
        { 
            weaponUpgradeBonus = 0.05f; 
        }
        else if (currentLevel == 4) 
        { 
            // Level 4 activates forge burst before raising the base chance to 1.2.
            blacksmith.ActivateForgeBurst();
            upgradeBaseChance = 1.2f;
            blacksmith.SetBaseUpgradeChance(1.2f);
            blacksmith.UpdateUpgradeChance();
        }
        else 
        { 
            // Every level other than 2, 3 or 4 reaches this branch and sets the multi-level chance
            // to 0.15.
            chanceToUpgradeMoreThanOneLevel = 0.15f; 
        }
    }

    public override void ApplySkillEffect(Vector3 position, Vector3 direction, Transform characterTransform, float _critChance)
    {
        // Without a weapon, or with a legendary one, nothing happens and no cooldown starts.
        if (blacksmith.HasWeaponEquipped())
        {
            if (!blacksmith.GetCurrentWeapon().IsLegendaryWeapon())
            {
                blacksmith.HasLearnedUpgradeWeapon();
                blacksmith.ToggleUpgradeChanceText(true);
                // The chance is refreshed and its text shown before the upgrade begins with this
                // skill's current values.
                blacksmith.UpdateUpgradeChance();
                blacksmith.InitializeWeaponUpgrade(currentLevel, upgradeBaseChance, weaponUpgradeBonus, chanceToUpgradeMoreThanOneLevel);
                isInCooldown = true;
            }
        }
    }
}
