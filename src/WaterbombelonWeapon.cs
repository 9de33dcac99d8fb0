/*
 * Crop weapon that throws watermelon projectiles in a fan around the aim direction.
 * DefineParameters turns the crop level into extra uses, crop watering and a projectile count.
 * PerformWeaponAttack spawns one, three or five projectiles, each landing range units from the
 * character.
 */
using UnityEngine;

public class WaterbombelonWeapon : CropWeapon
{
    public float thrownDuration;
    public float range = 2f;
    int amountOfProjectiles = 1;
    float explosionSizeMultiplier = 1f;
    int timesToWater = 1;
    bool shouldWaterCrops;

    public override void DefineParameters(int currentCropLevel)
    {
        // The thresholds stack: level 4 gives 6 extra uses, crop watering and three projectiles,
        // and level 5 raises that to five projectiles. Uses are added to the current value, so a
        // repeated call adds them again.
        weaponLevel = currentCropLevel;

        farmer = StageManager.instance.player as Farmer;

        if (weaponLevel > 1)
        {
            weaponUses = weaponUses + 3;
        }
        if (weaponLevel > 2)
        {
            shouldWaterCrops = true;
            amountOfProjectiles = 3;
        }
        if (weaponLevel > 3)
        {
            weaponUses = weaponUses + 3;
        }
        if (weaponLevel > 4)
        {
            amountOfProjectiles = 5;
        }
    }

    public override void PerformWeaponAttack(Vector3 position, Vector3 direction, Transform characterTransform)
    {
        farmer.GetComponent<Animator>().Play("Attack");

        // Angles are in degrees from the aim direction; three projectiles add offsets of plus and
        // minus 60, and five also add plus and minus 90.
        SummonWaterbombelon(Mathf.Atan2(direction.y, direction.x) * 180f / Mathf.PI, characterTransform, characterStats.critChance);
        if (amountOfProjectiles >= 3)
        {
            SummonWaterbombelon(Mathf.Atan2(direction.y, direction.x) * 180f / Mathf.PI - 60, characterTransform, characterStats.critChance); 
            SummonWaterbombelon(Mathf.Atan2(direction.y, direction.x) * 180f / Mathf.PI + 60, characterTransform, characterStats.critChance);
        }
        if(amountOfProjectiles >= 5)
        {
            SummonWaterbombelon(Mathf.Atan2(direction.y, direction.x) * 180f / Mathf.PI - 90, characterTransform, characterStats.critChance);
            SummonWaterbombelon(Mathf.Atan2(direction.y, direction.x) * 180f / Mathf.PI + 90, characterTransform, characterStats.critChance);
        }

        // One attack costs one use, no matter how many melons are thrown.
        DecreaseAmountOfUses(1);
        FoodSystemManager.instance.ReactToWeaponAttack();
        isInCooldown = true;
    }

    protected void SummonWaterbombelon(float angle, Transform characterTransform, float _critChance)
    {
        GameObject weaponEffectInstance = Instantiate(weaponEffect, characterTransform.position, Quaternion.identity);
        WaterbombelonProjectile waterbombelon = weaponEffectInstance.GetComponent<WaterbombelonProjectile>();
        // Puts the landing point on a circle of radius range around the character, at z 0. For
        // example, a range of 2 and an angle of 90 lands 2 units straight up.
        Vector3 destination = new Vector3(characterTransform.position.x + Mathf.Cos(angle * Mathf.Deg2Rad) * range, characterTransform.position.y + Mathf.Sin(angle * Mathf.Deg2Rad) * range, 0f);
        waterbombelon.DefineParameters(destination, thrownDuration, weaponDamage, weaponKnockback, _critChance, shouldWaterCrops, weaponHitEffect, hasShieldEquiped, explosionSizeMultiplier, timesToWater);
        waterbombelon.SetStatusEffects(statusEffects, chancesToApplyStatus, afterDamageStatusEffects, chancesToApplyStatusAfterDamage);
    }

    public void IncreaseHowManyTimesCropsAreWatered(int amount)
    {
        timesToWater += amount;
    }

    public void SetExplosionSizeMultiplier(float sizeMultiplier)
    {
        // Replaces the current multiplier instead of multiplying it, and it applies to projectiles
        // thrown afterwards.
        explosionSizeMultiplier = sizeMultiplier;
    }
}
