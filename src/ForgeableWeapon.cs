/*
 * Manages a forgeable weapon's durability, damage growth, elemental augment and legendary status
 * for the blacksmith, on top of the base Weapon. DefineParameters must run first: it caches the
 * blacksmith, which BreakWeapon later reads, and sets current durability to the alloy-boosted
 * maximum. Damage and repair calls then move currentDurability between 0 and weaponDurability, and
 * each of them redraws the basic-attack use counter. Upgrades and forging bonuses compound
 * weaponDamage. SetWeaponAsLegendary stores the spend interval that other code reads back.
 */
using UnityEngine;
using UnityEngine.Localization;

public class ForgeableWeapon : Weapon
{
    public Sprite weaponEnabledSprite;  //sprite representing weapon when it's ready to be used by the player
    public Sprite weaponDisabledSprite; //sprite representing weapon when it's not ready to be used by the player
    public int forgeableWeaponID;
    public int weaponDurability;
    public ForgeableWeaponType weaponType;
    public GameObject weaponBreakPrefab;


    protected Blacksmith blacksmith;
    protected int currentDurability;
    protected ElementalAugmentType currentElementalAugment;
    protected int currentUpgradeLevel;
    protected bool shouldNotSpendDurability;
    protected bool isLegendary;
    protected float legendaryDurabilitySpendInterval;
    protected int legendarylevel;

    public bool alreadyThrown;

    /// <summary>
    /// Adds flat durability by metallic alloy level (+25, +50 or +100), then fills current
    /// durability to the new maximum. For example, a base of 100 at level 2 gives 150/150. Any
    /// other level adds nothing. The bonus is added to weaponDurability itself, so each call adds
    /// it again.
    /// </summary>
    public virtual void DefineParameters()
    {
        blacksmith = StageManager.instance.player as Blacksmith;
        int metallicAlloyLevel = blacksmith.GetMetallicAlloyLevel();
        if(metallicAlloyLevel == 1)
        {
            weaponDurability += 25;
        }
        else if(metallicAlloyLevel == 2)
        {
            weaponDurability += 50;
        }
        else if(metallicAlloyLevel == 3)
        {
            weaponDurability += 100;
        }

        currentDurability = weaponDurability;
    }

    public override string GetWeaponDescription()
    {
        // weaponLevel is 1-based, so level 1 reads index 0 of the tooltip list.
        return tooltipLocalizedDescriptions[weaponLevel - 1].GetLocalizedString();
    }

    public override LocalizedString GetWeaponDescriptionLocalizedString()
    {
        return tooltipLocalizedDescriptions[weaponLevel - 1];
    }

    public int GetMaxWeaponDurability()
    {
        return weaponDurability;
    }

    public int GetWeaponDurability()
    {
        return currentDurability;
    }

    /// <summary>
    /// While infinite durability is toggled on, the call returns before any change or UI refresh.
    /// Otherwise the value is floored at 0, so over-spending never goes negative.
    /// </summary>
    public void DecreaseWeaponDurability(int amount)
    {
        if (shouldNotSpendDurability) return;

        currentDurability -= amount;
        if(currentDurability < 0)
        {
            currentDurability = 0;
        }
        GameplayUIManager.instance.UpdateIndicatorAmountOfUses(GameplayIndicatorType.BasicAttack, currentDurability, 0, false);
    }

    /// <summary>
    /// Clamped to the maximum, so a large amount such as 999 simply refills the weapon.
    /// </summary>
    public void IncreaseWeaponDurability(int amount)
    {
        currentDurability += amount;
        if (currentDurability > weaponDurability)
        {
            currentDurability = weaponDurability;
        }
        GameplayUIManager.instance.UpdateIndicatorAmountOfUses(GameplayIndicatorType.BasicAttack, currentDurability, 0, false);
    }

    public virtual void BreakWeapon(bool spawnBreakEffect)
    {
        //spawn break effect
        if (spawnBreakEffect)
        {
            // The shard effect spawns at the blacksmith's position and deals half the weapon's
            // damage in integer division (15 becomes 7). Soul level 2 turns on the last flag, and
            // level 3 also raises the fourth argument from 0.05 to 0.1.
            WeaponBreakEffect weaponBreakEffect = Instantiate(weaponBreakPrefab, blacksmith.transform.position, Quaternion.identity).GetComponent<WeaponBreakEffect>();
            int weaponSoulLevel = blacksmith.GetWeaponSoulLevel();
            if (weaponSoulLevel == 1)
            {
                weaponBreakEffect.DefineParameters(weaponDamage / 2, 0, characterStats.critChance, 0.05f, false);
            }
            else if (weaponSoulLevel == 2)
            {
                weaponBreakEffect.DefineParameters(weaponDamage / 2, 0, characterStats.critChance, 0.05f, true);
            }
            else if(weaponSoulLevel == 3)
            {
                weaponBreakEffect.DefineParameters(weaponDamage / 2, 0, characterStats.critChance, 0.1f, true);
            }
        }
    }

    public virtual void ApplyElementalAugment(ElementalAugmentType augment)
    {
        currentElementalAugment = augment;

    }

    public ElementalAugmentType GetCurrentElementalAugment()
    {
        return currentElementalAugment;
    }

    public int GetCurrentUpgradeLevel()
    {
        return currentUpgradeLevel;
    }

    public virtual void UpgradeWeapon(float upgradeDamageBonus)
    {
        // Rounds the added damage up, so small weapons still gain: 10 damage with a 0.15 bonus
        // becomes 10 + ceil(1.5) = 12. Repeated upgrades compound on the already increased damage.
        weaponDamage += Mathf.CeilToInt(weaponDamage * upgradeDamageBonus);
        currentUpgradeLevel++;
    }   

    public virtual void ApplyForgingBonus(float damageMultiplier)
    {
        // Same rounded-up compounding as UpgradeWeapon, but the upgrade level is left unchanged.
        weaponDamage += Mathf.CeilToInt(weaponDamage * damageMultiplier);
    }

    public virtual void ApplyDurabilityBonus()
    {
        // Doubles the maximum and refills the weapon to it, so a half-worn 100-durability weapon
        // ends at 200/200.
        weaponDurability *= 2;
        currentDurability = weaponDurability;
        GameplayUIManager.instance.UpdateIndicatorAmountOfUses(GameplayIndicatorType.BasicAttack, currentDurability, 0, false);
    }

    public virtual void ToggleInfiniteDurability(bool isActive)
    {
        shouldNotSpendDurability = isActive;
    }

    public void SetWeaponAsLegendary(float durabilitySpendInterval, int mythicalForgeLevel)
    {
        legendaryDurabilitySpendInterval = durabilitySpendInterval;
        legendarylevel = mythicalForgeLevel;
        isLegendary = true;
    }

    public bool IsLegendaryWeapon()
    {
        return isLegendary;
    }

    public float GetDurabilitySpendInterval()
    {
        return legendaryDurabilitySpendInterval;
    }
}
