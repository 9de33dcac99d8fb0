using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Farmer attack: the equipped weapon is always the head of currentCollectedWeapons, and the rest
/// of the list is the stock shown in the basket UI.
/// </summary>
public class FarmerCharacterAttack : CharacterAttack
{
    public Sprite noWeaponSprite;

    public FarmerStockSpecialUI cropStockUI;

    bool changeWeaponWhenAttackFinishes;
    CharacterStatusEffectManager statusEffectManager;

    bool isContinouslyAttacking;
    bool isPumpkinAegisEquipped;
    /// <summary>
    /// Counts harvests made while the stock size is at least four; every fifth one gets a damage
    /// bonus.
    /// </summary>
    int currentAmountOfWeaponsCollected;

    /// <summary>
    /// Running total of attack speed buffs, reapplied to each newly equipped crop so buffs carry
    /// over between weapons.
    /// </summary>
    [SerializeField]
    float currentAttacksSpeedBuffAmount;
    /// <summary>
    /// Running total of damage buffs, reapplied on equip in the same way as the speed total.
    /// </summary>
    [SerializeField]
    float currentWeaponDamageBuffAmount;


    public List<CropWeapon> currentCollectedWeapons = new List<CropWeapon>();

    public override void Initialize(Camera _mainCamera, CharacterStatus status, CharacterStats stats, Animator _animator, Transform _crosshair, CharacterSkillManager skillManager, CharacterStatusEffectManager _statusEffectManager)
    {
        mainCamera = _mainCamera;
        firingPoint.localPosition = new Vector2(firingPointRadius, 0);

        characterStatus = status;
        characterStats = stats;
        animator = _animator;
        crosshair = _crosshair;
        characterSkillManager = skillManager;
        statusEffectManager = _statusEffectManager;
    }

    /// <summary>
    /// Continuous weapons fire once on release and then stop; other weapons use the base handling.
    /// Input is ignored with no weapon.
    /// </summary>
    public override void OnAttack(UnityEngine.InputSystem.InputAction.CallbackContext context)
    {
        // if the current weapon is not null
        if (currentWeapon != null)
        {
            // if the weapon is a weapon with continuous attack
            if (currentWeapon.isContinuousAttackWeapon)
            {
                // if the player has activated auto attack
                if (isAutoAttackActivated)
                {
                    // Auto attack drives continuous weapons from Update, so a held button is
                    // dropped here.
                    isAttackHeld = false;
                    return;
                }

                // if the player is pressing the attack button
                if (context.performed)
                {
                    // set that the button is being held
                    isAttackHeld = true;

                    // if the player is not continuously attacking yet
                    if (!isContinouslyAttacking)
                    {
                        // start continuous attack
                        StartContinuousAttack();
                    }

                }
                else if (context.canceled)
                {
                    isAttackHeld = false;
                    // if the continuous attack already started and the player is no longer holding the button
                    if (isContinouslyAttacking)
                    {
                        // perform the attack
                        PerformAttack();

                        // stop the continuous attack
                        StopContinuousAttack();
                    }
                }
            }
            else
            {
                base.OnAttack(context);
            }
        }
    }

    /// <summary>
    /// The cooldown ticks only while a weapon is equipped, so it pauses with an empty basket.
    /// </summary>
    void Update()
    {
        // if the current weapon is not null
        if (currentWeapon != null)
        {
            // this method processes the cooldown of the attack
            currentWeapon.ProcessWeaponCooldown();

            // if the player has activated auto attack
            if (isAutoAttackActivated)
            {
                if (currentWeapon.isContinuousAttackWeapon)
                {
                     // if the weapon is continuously attacking
                    if (isContinouslyAttacking)
                    {
                        // process an attack
                        ProcessContinuousAttack();
                    }
                    else // if the weapon is not continuously attacking
                    {
                        // start the attack
                        StartContinuousAttack();
                    }
                }
                else
                {
                    ProcessAttack();
                }
            }
            else // if the player is not using auto attack
            {
                // if the player is holding the button to attack
                if (isAttackHeld)
                {
                    if (isContinouslyAttacking)
                    {
                        // process an attack
                        ProcessContinuousAttack();
                    }
                    else if (currentWeapon.isContinuousAttackWeapon)
                    {
                        // start the continuous attack once it is allowed
                        StartContinuousAttack();
                    }
                    else
                    {
                        // attempt to process a normal attack
                        ProcessAttack();
                    }
                }
                else // if the player is not holding the button to attack
                {
                    // Releasing the button ends a continuous attack that was started by auto
                    // attack or by holding.
                    if (isContinouslyAttacking)
                    {
                        // stop the continuous attack
                        StopContinuousAttack();
                    }
                }
            }
        }
    }

    protected override void ProcessAttack()
    {
        if (currentWeapon == null)
        {
            return;
        }

        // Assumes the list is not empty whenever currentWeapon is set; an empty list would throw
        // here.
        if (currentCollectedWeapons[0].weaponUses <= 0)
        {
            return;
        }

        // Unlike the continuous path, a special animation also blocks a normal attack.
        if (characterStatus.isDashing ||
            characterStatus.isLevelingUp ||
            characterStatus.isDead ||
            characterStatus.isInSpecialAnimation ||
            characterStatus.isEndingStage ||
            characterStatus.isStunned ||
            characterStatus.isGamePaused)
        {
            return;
        }

        if (currentWeapon.IsWeaponOnCooldown())
        {
            return;
        }

        PerformAttack();
    }

    protected void ProcessContinuousAttack()
    {
        if (currentWeapon == null)
        {
            return;
        }

        if (currentCollectedWeapons[0].weaponUses <= 0)
        {
            return;
        }

        // isInSpecialAnimation is not checked here, so a running continuous attack keeps firing
        // during one.
        if (characterStatus.isDashing ||
            characterStatus.isLevelingUp ||
            characterStatus.isDead ||
            characterStatus.isEndingStage ||
            characterStatus.isStunned ||
            characterStatus.isGamePaused)
        {
            return;
        }

        if (currentWeapon.IsWeaponOnCooldown())
        {
            return;
        }

        PerformContinuousAttack();
    }

    protected virtual void StartContinuousAttack()
    {
        if (characterStatus.isLevelingUp ||
            characterStatus.isGamePaused ||
            characterStatus.isDashing ||
            characterStatus.isDead ||
            characterStatus.isInSpecialAnimation ||
            characterStatus.isEndingStage || 
            characterStatus.isStunned)
        {
            return;
        }

        if (currentWeapon.IsWeaponOnCooldown())
        {
            return;
        }

        // set that the player is continously attacking
        isContinouslyAttacking = true;

        // call the continuous attack in the current weapon
        currentWeapon.StartContinuousAttack();
    }

    protected virtual void ResetCharge()
    {
    }

    public void StopAttackCharge()
    {
        ResetCharge();
    }

    /// <summary>
    /// Assumes currentWeapon is set; callers only reach this while isContinouslyAttacking is true.
    /// </summary>
    public virtual void StopContinuousAttack()
    {
        // set that the player is not continuously attacking anymore
        isContinouslyAttacking = false;

        // stop the continuous attack in the current weapon
        currentWeapon.FinishContinuousAttack();
    }

    protected void PerformAttack()
    {
        // obtains the direction to shoot the projectile or instantiate the weapon depending on the input device
        Vector3 aimDirection;

        // if the player is using gamepad
        if (characterStatus.isBeingControlledByGamepad)
        {
            // normalize the direction of the weapon
            aimDirection = (crosshair.transform.position - firingPointHolder.transform.position).normalized;

            // sets the rotation according to the direction of the crosshair
            firingPointHolder.transform.eulerAngles = new Vector3(0f, 0f, crosshair.transform.parent.localEulerAngles.z);
        }
        else
        {
            // obtain the screen current mouse position
            Vector3 mouseCurrentPosition = mainCamera.ScreenToWorldPoint(UnityEngine.InputSystem.Mouse.current.position.ReadValue());

            // calculates the normalized aim direction 
            aimDirection = (mouseCurrentPosition - firingPointHolder.transform.position).normalized;

            // calculates the new rotation of the firing point holder
            firingPointHolder.transform.eulerAngles = new Vector3(0f, 0f, Mathf.Atan2(aimDirection.y, aimDirection.x) * Mathf.Rad2Deg);
        }

        // flips the entire firing point when the player flips as well
        if (this.transform.localScale.x == -1)
        {
            // The exact comparison only holds for a scale of exactly -1; any other negative scale
            // takes the unflipped branch.
            firingPointHolder.localScale = new Vector3(Mathf.Abs(this.transform.localScale.x) * -1, firingPointHolder.localScale.y, 1);
        }
        else
        {
            firingPointHolder.localScale = new Vector3(Mathf.Abs(this.transform.localScale.x) * 1, firingPointHolder.localScale.y, 1);
        }

        // The weapon is only swapped after the attack animation calls FinishAttackAnimation, so
        // the empty crop stays equipped until then.
        characterStatus.isAttacking = true;
        characterStatus.isUsingSkill = false;

        // call the attack on the weapon
        currentWeapon.PerformWeaponAttack(firingPoint.position, aimDirection, this.transform);

        GameplayUIManager.instance.UpdateIndicatorAmountOfUses(GameplayIndicatorType.BasicAttack, currentCollectedWeapons[0].weaponUses, 0);

        // The weapon decrements its own uses, so this check must come after PerformWeaponAttack.
        if (currentCollectedWeapons[0].weaponUses <= 0)
        {
            changeWeaponWhenAttackFinishes = true;
        }
    }

    protected void PerformContinuousAttack()
    {
        // obtains the direction to shoot the projectile or instantiate the weapon depending on the input device
        Vector3 aimDirection;

        // if the player is using gamepad
        if (characterStatus.isBeingControlledByGamepad)
        {
            // normalize the direction of the weapon
            aimDirection = (crosshair.transform.position - firingPointHolder.transform.position).normalized;

            // sets the rotation according to the direction of the crosshair
            firingPointHolder.transform.eulerAngles = new Vector3(0f, 0f, crosshair.transform.parent.localEulerAngles.z);
        }
        else
        {
            // obtain the screen current mouse position
            Vector3 mouseCurrentPosition = mainCamera.ScreenToWorldPoint(UnityEngine.InputSystem.Mouse.current.position.ReadValue());

            // calculates the normalized aim direction 
            aimDirection = (mouseCurrentPosition - firingPointHolder.transform.position).normalized;

            // calculates the new rotation of the firing point holder
            firingPointHolder.transform.eulerAngles = new Vector3(0f, 0f, Mathf.Atan2(aimDirection.y, aimDirection.x) * Mathf.Rad2Deg);
        }

        // flips the entire firing point when the player flips as well
        if (this.transform.localScale.x == -1)
        {
            firingPointHolder.localScale = new Vector3(Mathf.Abs(this.transform.localScale.x) * -1, firingPointHolder.localScale.y, 1);
        }
        else
        {
            firingPointHolder.localScale = new Vector3(Mathf.Abs(this.transform.localScale.x) * 1, firingPointHolder.localScale.y, 1);
        }

        characterStatus.isAttacking = true;
        characterStatus.isUsingSkill = false;

        // call the continuous attack on the weapon
        currentWeapon.ProcessContinuousAttack(firingPoint.position, aimDirection, this.transform);

        GameplayUIManager.instance.UpdateIndicatorAmountOfUses(GameplayIndicatorType.BasicAttack, currentCollectedWeapons[0].weaponUses, 0);

        // A continuous attack has no animation end to wait for, so the state is cleared and the
        // weapon swap is triggered straight away.
        if (currentCollectedWeapons[0].weaponUses <= 0)
        {
            changeWeaponWhenAttackFinishes = true;
            isContinouslyAttacking = false;
            isAttackHeld = false;
            currentWeapon.FinishContinuousAttack();

            FinishAttackAnimation();
        }
    }

    /// <summary>
    /// Capacity is the stock size plus one slot for the equipped weapon; for example, a stock of 4
    /// holds 5 crops.
    /// </summary>
    public bool HasTheMaxAmountOfWeapons()
    {
        // if the number of weapons already collected is
        if (currentCollectedWeapons.Count >= cropStockUI.GetCurrentStockSize() + 1)
        {
            return true;            
        }

        return false;
    }

    /// <summary>
    /// Adds a harvested crop. The first crop is equipped, and later ones go to the stock UI. Crops
    /// over capacity are ignored.
    /// </summary>
    public void DefineHarvestedCrop(CropWeapon cropWeapon)
    {
        // if the number of weapons already collected is
        if (currentCollectedWeapons.Count >= cropStockUI.GetCurrentStockSize() + 1)
        {
            return;
        }

        // if the player as at least four weapons
        if (cropStockUI.GetCurrentStockSize() >= 4)
        {
            // The bonus applies only to the fifth crop; for example, harvests 1 to 4 count up and
            // the 5th gets +0.25 damage and resets the counter.
            currentAmountOfWeaponsCollected++;

            // if the amount of weapons collected equals to five
            if (currentAmountOfWeaponsCollected >= 5)
            {
                // increase the crop weapon damage in 0.25
                cropWeapon.IncreaseWeaponDamage(0.25f, true);
                // set the counter to zero
                currentAmountOfWeaponsCollected = 0;
            }
        }

        currentCollectedWeapons.Add(cropWeapon);

        // if the player does not have any weapons yet
        if (currentCollectedWeapons.Count == 1)
        {
            // Only the head is equipped, so the stock UI needs no update for it.
            EquipWeapon(cropWeapon);            
        }
        else // if the player already has weapons
        {
            // create a list neede to change the ui
            List<Sprite> miniIcons = new List<Sprite>();

            // get the miniicons of all weapons beside the one being currently used
            for (int i = 1; i < currentCollectedWeapons.Count; i++)
            {
                miniIcons.Add(currentCollectedWeapons[i].miniIcon);
            }

            cropStockUI.UpdateStock(miniIcons);
        }
    }

    /// <summary>
    /// The order matters: parameters, skills and food set the base values, and then the stored buff
    /// totals are layered on top.
    /// </summary>
    void EquipWeapon(CropWeapon cropWeapon)
    {
        // set the current weapon
        currentWeapon = cropWeapon;

        // if the pumpkin aegis is equpped
        if (isPumpkinAegisEquipped)
        {
            // Crops harvested after the aegis was equipped did not get it from EquipPumpkinAegis,
            // so it is applied here on equip.
            currentCollectedWeapons[0].EquipPumpkinAegis();
        }

        // adapts to the planting prowess level
        currentCollectedWeapons[0].AdaptToSkillLevel(characterSkillManager.GetSkillByID(currentCollectedWeapons[0].plantingSkillID));

        // update the current weapon in the UI
        animator.SetFloat("weaponIndex", cropWeapon.cropWeaponID);

        // defines the paramters of the weapon - dps, the difference of damage or speed for each character, etc
        currentWeapon.SetParameters(characterStats, transform, statusEffectManager);

        // apply the skill bonus
        currentWeapon.ApplyWeaponSkills();

        // apply the food effects
        FoodSystemManager.instance.ApplyFoodEffectToWeapon(currentWeapon);

        // update the speed and damage according to the current amount of modifiers
        currentWeapon.IncreaseAttackSpeed(currentAttacksSpeedBuffAmount, true);
        currentWeapon.IncreaseWeaponDamage(currentWeaponDamageBuffAmount, true);

        // update the UI indicators
        UpdateUIIndicator();
    }

    /// <summary>
    /// Leaves currentWeapon null, which turns off attacks, Update and the buff forwarding until a
    /// new crop is harvested.
    /// </summary>
    void RemoveWeapon()
    {
        currentWeapon = null;
        isAttackHeld = false;

        animator.SetFloat("weaponIndex", 0);
        GameplayUIManager.instance.InitializeIndicator(GameplayIndicatorType.BasicAttack, noWeaponSprite, noWeaponSprite, false, 0);
    }

    public void EquipPumpkinAegis()
    {
        isPumpkinAegisEquipped = true;

        // for each weapon in the farmer basket
        for (int i = 0; i < currentCollectedWeapons.Count; i++)
        {
            currentCollectedWeapons[i].EquipPumpkinAegis();
        }
    }

    public void RemovePumpkinAegis()
    {
        isPumpkinAegisEquipped = false;

        // for each weapon in the farmer basket
        for (int i = 0; i < currentCollectedWeapons.Count; i++)
        {
            currentCollectedWeapons[i].RemovePumpkinAegis();
        }
    }

    /// <summary>
    /// Only the equipped crop gains uses; stocked crops keep their own counts.
    /// </summary>
    public void IncreaseWeaponUses(int amount)
    {
        // if there is a weapon being used
        if (currentWeapon != null)
        {
            // increase the amount of uses in the weapon
            currentCollectedWeapons[0].weaponUses += amount;

            // update the ui
            GameplayUIManager.instance.UpdateIndicatorAmountOfUses(GameplayIndicatorType.BasicAttack, currentCollectedWeapons[0].weaponUses, 0);
        }
    }

    private void UpdateUIIndicator()
    {
        // Assumes currentWeapon is a CropWeapon; a null result from the cast would throw on the
        // next line.
        CropWeapon cropWeapon = currentWeapon as CropWeapon;
        GameplayUIManager.instance.InitializeIndicator(GameplayIndicatorType.BasicAttack, cropWeapon.weaponDisabledSprite, cropWeapon.weaponEnabledSprite, true, cropWeapon.weaponUses);
        GameplayUIManager.instance.UpdateIndicatorFillAmount(GameplayIndicatorType.BasicAttack, 1f, 0);
        GameplayUIManager.instance.UpdateIndicatorSkillInfo(GameplayIndicatorType.BasicAttack, currentWeapon.GetWeaponNameLocalizedString(), currentWeapon.weaponLevel, true, currentWeapon.GetWeaponDescriptionLocalizedString(), currentWeapon.weaponDamage, currentWeapon.weaponAttackSpeed, currentWeapon.GetWeaponID());

        GameplayUIManager.instance.UpdateStatPanel(StatName.WeaponDamage, currentWeapon.weaponDamage);
    }

    #region Skills

    /// <summary>
    /// The total is stored even with no weapon so that the next equipped crop still gets the buff.
    /// </summary>
    public override void IncreaseAttackSpeed(float amount, bool isTempBuff)
    {
        currentAttacksSpeedBuffAmount += amount;

        // if the player has weapons
        if (currentWeapon != null)
        {
            currentWeapon.IncreaseAttackSpeed(amount, isTempBuff);
        }
    }

    public override void DecreaseAttackSpeed(float amount)
    {
        currentAttacksSpeedBuffAmount -= amount;

        // if the player has weapons
        if (currentWeapon != null)
        {
            currentWeapon.DecreaseAttackSpeed(amount);
        }
    }

    public override void IncreaseWeaponDamage(float amount, bool isTempBuff)
    {
        currentWeaponDamageBuffAmount += amount;

        // if the player has weapons
        if (currentWeapon != null)
        {
            currentWeapon.IncreaseWeaponDamage(amount, isTempBuff);

            GameplayUIManager.instance.UpdateStatPanel(StatName.WeaponDamage, currentWeapon.weaponDamage);
        }
    }

    public override void DecreaseWeaponDamage(float amount)
    {
        currentWeaponDamageBuffAmount -= amount;

        // if the player has weapons
        if (currentWeapon != null)
        {
            currentWeapon.DecreaseWeaponDamage(amount);

            GameplayUIManager.instance.UpdateStatPanel(StatName.WeaponDamage, currentWeapon.weaponDamage);
        }
    }
    #endregion

    /// <summary>
    /// The flag is cleared after ChangeWeapon so the equip that happens in it does not see a
    /// pending swap.
    /// </summary>
    public override void FinishAttackAnimation()
    {
        characterStatus.isAttacking = false;

        if (changeWeaponWhenAttackFinishes)
        {
            ChangeWeapon();
            changeWeaponWhenAttackFinishes = false;
        }
    }

    /// <summary>
    /// Drops the used-up head, then equips the next crop or falls back to the empty state.
    /// </summary>
    void ChangeWeapon()
    {
        // removes the first weapon from the list
        currentCollectedWeapons.RemoveAt(0);

        // if there are more weapons
        if (currentCollectedWeapons.Count > 0)
        {
            // equip the next one
            EquipWeapon(currentCollectedWeapons[0]);

            // create a list neede to change the ui
            List<Sprite> miniIcons = new List<Sprite>();

            // get the miniicons of all weapons beside the one being currently used
            for (int i = 1; i < currentCollectedWeapons.Count; i++)
            {
                miniIcons.Add(currentCollectedWeapons[i].miniIcon);
            }

            cropStockUI.UpdateStock(miniIcons);
        }
        else
        {
            RemoveWeapon();
        }
    }
}
