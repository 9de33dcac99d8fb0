/*
 * Runs a corn machine gun that fires at a fixed interval while the attack is held, or, with the
 * pumpkin shield and at least 15 uses left, charges a shrinking indicator and fires a
 * quadruple-damage super corn each time the charge completes. StartContinuousAttack picks one of
 * the two modes and slows the farmer, ProcessContinuousAttack advances that mode each frame, and
 * FinishContinuousAttack undoes the slow and clears both modes. DefineParameters must run first,
 * since it sets the farmer and creates the indicator that the other methods use.
 */
using UnityEngine;

public class CorntlingGunWeapon : CropWeapon
{
   public float timeBetweenAttacks;
   public GameObject superCornProjectilePrefab;
   /// <summary>
   /// Fraction taken off the farmer's movement speed while the attack is held; it drops to 0.4 at
   /// level 5.
   /// </summary>
   private float movementSpeedDecrease = 0.6f;

   private bool shouldCreatePopcorn;
   public float popcornCreateChance;
   public float popcornThrownDuration;
   public float popcornRange = 1f;

   public GameObject chargeIndicatorPrefab;
   
   private float elapsedTime;
   private bool isFiring;
   private bool isCharging;
   /// <summary>
   /// Copy of movementSpeedDecrease taken at attack start, so the finish restores exactly what was
   /// removed even if DecreaseMovementSpeedDebuff changes the base value mid-attack.
   /// </summary>
   private float currentMovementSpeedDecrease;

   private float chargeElapsedTime;
   private float initialScale;
   private int currentChargeLevel;
   private Transform currentChargeIndicatorTransform;

   /// <summary>
   /// Counts normal shots so that the food system reacts once per three shots.
   /// </summary>
   private int attackCounter;
   
   
   public override void DefineParameters(int currentCropLevel) {
      weaponLevel = currentCropLevel;
      farmer = ((Farmer) StageManager.instance.player);
      
      // Level checks use ">" and are not exclusive, so bonuses stack: a level 5 weapon gets all
      // four blocks, including +30 uses.
      if (weaponLevel > 1) {
         weaponUses += 15;
         timeBetweenAttacks -= 0.07f;
      }

      if (weaponLevel > 2) {
         shouldCreatePopcorn = true;
      }

      if (weaponLevel > 3) {
         weaponUses += 15;
         // Adds half the damage, rounded up, so 7 becomes 7 + 4 = 11.
         weaponDamage += Mathf.CeilToInt(weaponDamage * 0.5f);
         weaponDamageWithoutTempBuffs += Mathf.CeilToInt(weaponDamageWithoutTempBuffs * 0.5f);
         baseWeaponDamage += Mathf.CeilToInt(baseWeaponDamage * 0.5f);
      }

      if (weaponLevel > 4) {
         movementSpeedDecrease -= 0.2f;
         timeBetweenAttacks -= 0.06f;
         popcornCreateChance += 0.5f;
      }

      maxAmountOfCharges = 1;

      // The indicator is parented to the farmer so it follows them, and its starting x scale is
      // recorded as the full-charge size.
      currentChargeIndicatorTransform = Instantiate(chargeIndicatorPrefab,
         farmer.transform).transform;
      currentChargeIndicatorTransform.gameObject.SetActive(false);
      initialScale = currentChargeIndicatorTransform.localScale.x;
   }

   public override void StartContinuousAttack() {
      base.StartContinuousAttack();

      currentMovementSpeedDecrease = movementSpeedDecrease;
      farmer.DecreaseStatus(StatName.MovementSpeed, currentMovementSpeedDecrease);
      
      // Charging needs the shield and enough uses to pay the 15 that one super corn costs;
      // otherwise the weapon fires normally.
      if (hasShieldEquiped) {
         if (weaponUses >= 15) {
            currentChargeIndicatorTransform.gameObject.SetActive(true);
            currentChargeIndicatorTransform.localScale = new Vector3(initialScale, initialScale,
               currentChargeIndicatorTransform.localScale.z);
         
            isCharging = true;
            farmer.InitiateCorntlingGunAttack(true);
         }
         else {
            farmer.InitiateCorntlingGunAttack(false);

            isFiring = true;
         }
      }
      else {
         farmer.InitiateCorntlingGunAttack(false);

         isFiring = true;
      }
   }

   public override void ProcessContinuousAttack(Vector3 position, Vector3 direction, Transform characterTransform) {

      if (isFiring) {
         elapsedTime += Time.deltaTime;

         // The timer is reset to 0 rather than reduced, so leftover time is dropped and at most
         // one shot is fired per frame.
         if (elapsedTime > timeBetweenAttacks) {
            elapsedTime = 0;

            attackCounter++;
         
            GameObject go = Instantiate(weaponEffect, position, Quaternion.identity);
            CornProjectile newProjectile = go.GetComponent<CornProjectile>();
            newProjectile.DefineParameters(direction, weaponDamage, weaponKnockback,
               characterStats.critChance, shouldCreatePopcorn, popcornCreateChance, popcornRange, popcornThrownDuration);

            for (int i = 0; i < statusEffects.Count; i++)
            {
               // Status effects are copied index by index from the parallel effect and chance
               // lists, so each chance list must be at least as long as its effect list.
               newProjectile.skillDamageCollider.SetStatusEffect(statusEffects[i],
                  chancesToApplyStatus[i], false);
            }
            
            for (int i = 0; i < afterDamageStatusEffects.Count; i++)
            {
               newProjectile.skillDamageCollider.SetStatusEffect(afterDamageStatusEffects[i],
                  chancesToApplyStatusAfterDamage[i], true);
            }
            
            DecreaseAmountOfUses(1);

            // With the counter reset here, the food system reacts on shots 3, 6, 9 and so on.
            if (attackCounter >= 3) {
               attackCounter = 0;
               FoodSystemManager.instance.ReactToWeaponAttack();
            }
         }
      }
      else if (isCharging) {
         if (currentChargeLevel < maxAmountOfCharges) {
            chargeElapsedTime += Time.deltaTime;

            // The indicator shrinks linearly from full size to zero over chargingDelay; halfway
            // through the delay it is at half its initial scale.
            float newScale = Mathf.Lerp(initialScale, 0, (chargeElapsedTime/ chargingDelay));

            currentChargeIndicatorTransform.localScale = new Vector3(newScale, newScale,
               currentChargeIndicatorTransform.localScale.z);
         
            if (chargeElapsedTime > chargingDelay) {
               chargeElapsedTime = 0;
               currentChargeLevel++;
               
               // maxAmountOfCharges is set to 1 in DefineParameters, so every completed charge
               // fires at once. FireSuperCorn resets the charge level to 0, so charging starts
               // again on the next frame and the Lerp restores full size.
               if (currentChargeLevel == maxAmountOfCharges) {
                  FireSuperCorn(position, direction);
                  
                  if(weaponUses > 0)
                     farmer.InitiateCorntlingGunAttack(true);
                  
               } else {
                  currentChargeIndicatorTransform.localScale = new Vector3(initialScale, initialScale,
                     currentChargeIndicatorTransform.localScale.z);
               }
            }
         }
      }
   }

   /// <summary>
   /// Fires the charged shot with four times the weapon damage and no knockback, copies the
   /// weapon's status effects onto it, then resets the charge state and spends 15 uses.
   /// </summary>
   public void FireSuperCorn(Vector3 position, Vector3 direction) {
      GameObject go = Instantiate(superCornProjectilePrefab, position, Quaternion.identity);
      SuperCornProjectile newProjectile = go.GetComponent<SuperCornProjectile>();
      newProjectile.DefineParameters(direction, weaponDamage * 4, 0,
         characterStats.critChance, plantingSkillID);

      for (int i = 0; i < statusEffects.Count; i++)
      {
         newProjectile.skillDamageCollider.SetStatusEffect(statusEffects[i],
            chancesToApplyStatus[i], false);
      }


      for (int i = 0; i < afterDamageStatusEffects.Count; i++)
      {
         newProjectile.skillDamageCollider.SetStatusEffect(afterDamageStatusEffects[i],
            chancesToApplyStatusAfterDamage[i], true);
      }

      chargeElapsedTime = 0f;
      currentChargeLevel = 0;
            
      FoodSystemManager.instance.ReactToWeaponAttack();
      DecreaseAmountOfUses(15);
   }

   public override void FinishContinuousAttack() {
      // The guard makes a second finish call, or one without a started attack, do nothing, so the
      // speed is never restored twice.
      if (isFiring || isCharging) {
         base.FinishContinuousAttack();
         farmer.FinishCorntlingGunAttack();
         farmer.IncreaseStatus(StatName.MovementSpeed, currentMovementSpeedDecrease, false);

         currentChargeIndicatorTransform.gameObject.SetActive(false);

         chargeElapsedTime = 0f;

         isFiring = false;
         isCharging = false;
      }
   }

   /// <summary>
   /// Adds uses directly, without the random saving applied when uses are spent.
   /// </summary>
   public void IncreaseAmmo(int amount) {
      weaponUses += amount;
   }

   public void DecreaseTimeBetweenShots(float amount)
   {
      timeBetweenAttacks -= amount;
   }

   public void DecreaseMovementSpeedDebuff(float amount)
   {
      movementSpeedDecrease -= amount;
   }
}
