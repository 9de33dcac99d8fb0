/*
 * A crop weapon that places an earth-spike effect a fixed distance ahead of the character in the
 * attack direction. It spends one use and starts the cooldown per attack. Level bonuses in
 * DefineParameters set the use count, wave count, and size, and SetMuddyPatchDuration and
 * SetDefBreakChance turn on optional effects passed to each spawned effect.
 */
using UnityEngine;

public class EarthyThymeWeapon : CropWeapon
{
    public float range = 2;
    private int amountOfWaves = 1;

    private float sizeMultiplier = 1.2f;

    private bool isMuddyPatchActive;
    private float patchDuration = 2f;

    private bool shouldCauseDefBreak;
    private float defBreakChance;

    public override void DefineParameters(int currentCropLevel) {
        weaponLevel = currentCropLevel;
        farmer = ((Farmer) StageManager.instance.player);
        
        // Bonuses stack by threshold: level 5 has +2 uses, 3 waves, and a 1.5 size multiplier.
        if (weaponLevel > 1) {
            weaponUses++;
        }

        if (weaponLevel > 2) {
            amountOfWaves = 2;
        }

        if (weaponLevel > 3) {
            weaponUses++;
            sizeMultiplier = 1.5f;
        }

        if (weaponLevel > 4) {
            amountOfWaves = 3;
        }
    }

    public override void PerformWeaponAttack(Vector3 position, Vector3 direction, Transform characterTransform)
    {
        farmer.GetComponent<Animator>().Play("Attack");
        
        // The angle is taken in degrees and converted back to radians, so the center lies range
        // units from the character along the direction; with direction (0, 1) and range 2 it is 2
        // units above.
        float facingAngle = Mathf.Atan2(direction.y, direction.x) * 180 / Mathf.PI;
		
        Vector3 newCenter = new Vector3(characterTransform.position.x + Mathf.Cos(facingAngle * Mathf.Deg2Rad) * range,
            characterTransform.position.y + Mathf.Sin(facingAngle * Mathf.Deg2Rad) * range, 0);
        
        GameObject go = Instantiate(weaponEffect, newCenter, Quaternion.identity);
        EarthyThymeEffect newWave = go.GetComponent<EarthyThymeEffect>();
        
        // DefineParameters runs before SetStatusEffects, so each collider gets the defense-break
        // debuff before the weapon's own effects.
        newWave.DefineParameters(weaponDamage,
            weaponKnockback,
            characterStats.critChance, amountOfWaves, isMuddyPatchActive, patchDuration,
            shouldCauseDefBreak, defBreakChance);
        newWave.SetStatusEffects(statusEffects, 
            chancesToApplyStatus,
            afterDamageStatusEffects, 
            chancesToApplyStatusAfterDamage);

        newWave.transform.localScale = newWave.transform.localScale * sizeMultiplier;

        DecreaseAmountOfUses(1);
        FoodSystemManager.instance.ReactToWeaponAttack();
        
        isInCooldown = true;
    }

    public void SetMuddyPatchDuration(float duration)
    {
        isMuddyPatchActive = true;
        patchDuration = duration;
    }

    public void SetDefBreakChance(float chance) {
        shouldCauseDefBreak = true;
        defBreakChance = chance;
    }
}
