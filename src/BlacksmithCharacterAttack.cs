/*
 * Drives the blacksmith's basic attack around a single equipped forged weapon. Update ticks the
 * weapon cooldown and, when auto-attack is on or the button is held, calls ProcessAttack.
 * ProcessAttack checks the character's state, the weapon's durability and its cooldown.
 * PerformAttack then aims, plays the weapon-specific animation, spends durability and sharpness,
 * and fires the weapon. Damage and attack-speed buffs are kept as running totals here, so
 * EquipWeapon can reapply them to whichever weapon is equipped next. When durability reaches zero
 * a flag is set, and FinishAttackAnimation breaks the weapon once the attack animation ends.
 */
using FMODUnity;
using UnityEngine;
using UnityEngine.InputSystem;

// Basic attack for the blacksmith
public class BlacksmithCharacterAttack : CharacterAttack
{
    /// <summary>
    /// Sprite used for both the disabled and enabled image of the basic-attack indicator once the
    /// weapon is removed.
    /// </summary>
    public Sprite noWeaponSprite;
    private CharacterStatusEffectManager statusEffectManager;

    /// <summary>
    /// Same object as currentWeapon, typed as ForgeableWeapon for durability, level and augment
    /// calls; both are set in EquipWeapon and cleared together in RemoveWeapon.
    /// </summary>
    private ForgeableWeapon currentForgedWeapon;
    /// <summary>
    /// Set when durability hits zero in PerformAttack or DecreaseWeaponDurability;
    /// FinishAttackAnimation consumes it, so the weapon is not removed mid-swing.
    /// </summary>
    private bool breakWeaponWhenAttackFinishes;
    /// <summary>
    /// Running total of attack speed buffs, kept even while unarmed so that EquipWeapon can apply
    /// it to the next weapon.
    /// </summary>
    [SerializeField] private float currentAttacksSpeedBuffAmount;
    [SerializeField] float currentWeaponDamageBuffAmount;

    private Blacksmith blacksmith;

    /// <summary>
    /// Durability spent per attack by non-legendary weapons; dual axes subtract their own reduction
    /// from this value.
    /// </summary>
    private int currentDurabilityPerAttack = 10;
    /// <summary>
    /// Suffix of the animator state played as "Attack" plus this index; dual axes and spear advance
    /// it, the claymore leaves it as it is.
    /// </summary>
    private int animationIndex = 1;

    public override void Initialize(Camera _mainCamera, CharacterStatus status, CharacterStats stats, Animator _animator, Transform _crosshair, CharacterSkillManager skillManager, CharacterStatusEffectManager _statusEffectManager)
    {
        mainCamera = _mainCamera;
        // Places the firing point firingPointRadius units along the holder's local x axis, so
        // rotating the holder in PerformAttack swings it around the character.
        firingPoint.localPosition = new Vector2(firingPointRadius, 0);
        characterStatus = status;
        characterStats = stats;
        animator = _animator;
        crosshair = _crosshair;
        characterSkillManager = skillManager;
        statusEffectManager = _statusEffectManager;
        // Cached from the stage's player; every durability, sharpness and charge call below goes
        // through it, so the player must be a Blacksmith.
        blacksmith = StageManager.instance.player as Blacksmith;
    }

    public void SetDurabilityPerAttack(int amount)
    {
        currentDurabilityPerAttack = amount;
    }

    public override void OnAttack(InputAction.CallbackContext context)
    {
        // Attack input is ignored entirely while no weapon is equipped.
        if (currentWeapon != null)
        {
            base.OnAttack(context);
        }
    }

    private void Update()
    {
        if (currentWeapon != null)
        {
            // The weapon cooldown only advances while a weapon is equipped.
            currentWeapon.ProcessWeaponCooldown();

            if (isAutoAttackActivated)
            {
                ProcessAttack();
            }
            else
            {
                if (isAttackHeld)
                {
                    ProcessAttack();
                }
            }
        }
    }

    protected override void ProcessAttack()
    {
        if (currentWeapon == null) return;

        if (characterStatus.isDashing || characterStatus.isLevelingUp || characterStatus.isDead || characterStatus.isInSpecialAnimation
          || characterStatus.isEndingStage || characterStatus.isStunned || characterStatus.isGamePaused || blacksmith.IsCharging()) return;

        // A weapon at zero durability cannot attack while it waits for FinishAttackAnimation to
        // break it.
        if (currentForgedWeapon.GetWeaponDurability() <= 0) return;

        if (currentWeapon.IsWeaponOnCooldown()) return;

        PerformAttack();
    }

    /// <summary>
    /// Hook for subclasses; it does nothing here, so StopAttackCharge has no effect in this class.
    /// </summary>
    protected virtual void ResetCharge()
    {

    }

    public void StopAttackCharge()
    {
        ResetCharge();
    }

    protected void PerformAttack()
    {
        Vector3 direction;

        if (characterStatus.isBeingControlledByGamepad)
        {
            // Gamepad aim uses the offset to the crosshair for the direction and copies the
            // crosshair parent's z rotation onto the holder.
            direction = (crosshair.position - firingPointHolder.transform.position).normalized;
            firingPointHolder.transform.eulerAngles = new Vector3(0, 0, crosshair.transform.parent.localEulerAngles.z);
        }
        else
        {
            // Mouse aim converts the cursor to world space; the holder angle is atan2 of the
            // direction in degrees, so direction (0, 1) gives 90.
            direction = (mainCamera.ScreenToWorldPoint(Mouse.current.position.ReadValue()) - firingPointHolder.transform.position).normalized;
            firingPointHolder.transform.eulerAngles = new Vector3(0f, 0f, Mathf.Atan2(direction.y, direction.x) * 180 / Mathf.PI);
        }

        // Mirrors the firing point holder along x when the character is flipped to face left,
        // keeping its y scale.
        if (transform.localScale.x == -1)
        {
            firingPointHolder.localScale = new Vector3(Mathf.Abs(transform.localScale.x) * -1, firingPointHolder.localScale.y, 1);
        }
        else
        {
            firingPointHolder.localScale = new Vector3(Mathf.Abs(transform.localScale.x) * 1, firingPointHolder.localScale.y, 1);
        }

        characterStatus.isAttacking = true;
        characterStatus.isUsingSkill = false;

        // forgeableWeaponID is one-based while ForgeableWeaponType is zero-based, hence the minus
        // one; the raw ID feeds the animator's weaponIndex, where zero means unarmed.
        switch (currentForgedWeapon.forgeableWeaponID - 1)
        {
            case (int)ForgeableWeaponType.DualAxes:
                animator.Play("Attack" + animationIndex.ToString(), 0, 0);
                animationIndex++;
                // Below level 3, dual axes alternate Attack1 and Attack2; from level 3 they cycle
                // 1, 2, 3, 1.
                if (currentForgedWeapon.weaponLevel < 3)
                {
                    if (animationIndex > 2)
                    {
                        animationIndex = 1;
                    }
                }
                else
                {
                    if (animationIndex > 3)
                    {
                        animationIndex = 1;
                    }
                }

                // Legendary weapons never lose durability from attacks.
                if (!currentForgedWeapon.IsLegendaryWeapon())
                {
                    DualAxe dualAxe = currentForgedWeapon as DualAxe;
                    // Example: 10 per attack minus a reduction of 12 gives -2, which is clamped to
                    // 1, so dual axes always spend at least one point.
                    int realDurabilityUse = currentDurabilityPerAttack - dualAxe.GetDurabilityUseReduction();
                    if (realDurabilityUse <= 0) realDurabilityUse = 1;
                    blacksmith.DecreaseWeaponDurability(realDurabilityUse);
                }
                break;

            case (int)ForgeableWeaponType.Spear:
                animator.Play("Attack" + animationIndex.ToString(), 0, 0);
                animationIndex++;
                if (animationIndex > 3)
                {
                    animationIndex = 1;
                }

                if (!currentForgedWeapon.IsLegendaryWeapon())
                {
                    blacksmith.DecreaseWeaponDurability(currentDurabilityPerAttack);
                }
                break;

            case (int)ForgeableWeaponType.Claymore:
                // The claymore does not advance animationIndex, so it replays the current index.
                animator.Play("Attack" + animationIndex.ToString(), 0, 0);

                if (!currentForgedWeapon.IsLegendaryWeapon())
                {
                    blacksmith.DecreaseWeaponDurability(currentDurabilityPerAttack);
                }
                break;
        }

        currentWeapon.PerformWeaponAttack(firingPoint.position, direction, transform);

        // Every attack also costs the blacksmith one point of sharpness, legendary or not.
        blacksmith.DecreaseSharpness(1);

        // Checked after firing so the last attack still lands; the break itself waits for the end
        // of the animation.
        if (currentForgedWeapon.GetWeaponDurability() <= 0)
        {
            breakWeaponWhenAttackFinishes = true;
        }
    }

    public void EquipWeapon(ForgeableWeapon forgeableWeapon, bool isNewWeapon = true)
    {
        // The buff totals are applied on every equip; isNewWeapon only controls the one-time setup
        // of stats, parameters, skills and food effects.
        currentWeapon = forgeableWeapon;
        currentForgedWeapon = currentWeapon as ForgeableWeapon;
        // The animator blend value uses the one-based weapon ID; RemoveWeapon resets it to zero.
        animator.SetFloat("weaponIndex", forgeableWeapon.forgeableWeaponID);

        if (isNewWeapon)
        {
            currentWeapon.SetParameters(characterStats, transform, statusEffectManager);
            currentForgedWeapon.DefineParameters();
            currentForgedWeapon.ApplyWeaponSkills();
            FoodSystemManager.instance.ApplyFoodEffectToWeapon(currentForgedWeapon);
        }

        currentWeapon.IncreaseAttackSpeed(currentAttacksSpeedBuffAmount, true);
        currentWeapon.IncreaseWeaponDamage(currentWeaponDamageBuffAmount, true);

        UpdateUIIndicator();
    }

    public void RemoveWeapon(bool spawnBreakEffect)
    {
        if (currentForgedWeapon != null)
        {
            // Buff totals are taken off the weapon before it breaks; the totals themselves stay,
            // ready for the next EquipWeapon.
            ResetWeaponBuffs();
            currentForgedWeapon.BreakWeapon(spawnBreakEffect);
        }

        // Notifies the blacksmith even when no weapon was equipped.
        blacksmith.WeaponBreak();

        breakWeaponWhenAttackFinishes = false;

        // Status effects tied to the broken weapon are removed by name.
        statusEffectManager.RemoveStatusEffect("AnnealingSand");
        statusEffectManager.RemoveStatusEffect("InfiniteDurability");

        currentWeapon = null;
        currentForgedWeapon = null;
        // Clearing the held flag keeps a held button from carrying over to the next weapon.
        isAttackHeld = false;

        animator.SetFloat("weaponIndex", 0);

        GameplayUIManager.instance.InitializeIndicator(GameplayIndicatorType.BasicAttack, noWeaponSprite, noWeaponSprite, false, 0);
    }

    /// <summary>
    /// Handles durability loss from outside PerformAttack and schedules the same deferred break
    /// when durability runs out.
    /// </summary>
    public void DecreaseWeaponDurability(int amount)
    {
        if (currentWeapon != null)
        {
            currentForgedWeapon.DecreaseWeaponDurability(amount);

            if (currentForgedWeapon.GetWeaponDurability() <= 0)
            {
                breakWeaponWhenAttackFinishes = true;
            }
        }
    }

    public void IncreaseWeaponDurability(int amount)
    {
        if (currentWeapon != null)
        {
            currentForgedWeapon.IncreaseWeaponDurability(amount);
        }
    }

    public void ApplyElementalAugment(ElementalAugmentType augment)
    {
        if (currentForgedWeapon != null)
        {
            switch (augment)
            {
                case ElementalAugmentType.None:
                    animator.SetFloat("elementalAugment", 0);
                    break;

                case ElementalAugmentType.Fire:
                    animator.SetFloat("elementalAugment", 1);
                    break;

                case ElementalAugmentType.Wind:
                    animator.SetFloat("elementalAugment", 2);
                    break;

                case ElementalAugmentType.Water:
                    animator.SetFloat("elementalAugment", 3);
                    break;
            }

            currentForgedWeapon.ApplyElementalAugment(augment);
        }
    }

    public ElementalAugmentType GetCurrentElementalAugment()
    {
        if (currentForgedWeapon != null)
        {
            return currentForgedWeapon.GetCurrentElementalAugment();
        }

        return ElementalAugmentType.None;
    }

    public override Weapon GetCurrentWeapon()
    {
        return currentForgedWeapon;
    }

    public bool TryToUpgradeWeapon(int weaponUpgradeSkillLevel, float weaponUpgradeChance, float upgradeDamageBonus, float chanceToUpgradeMoreThanOneLevel)
    {
        if (currentForgedWeapon != null)
        {
            // Each existing upgrade level cuts the chance by 0.05, so a 0.6 chance on a weapon at
            // upgrade level 4 becomes 0.4.
            float actualUpgradeChance = weaponUpgradeChance - (currentForgedWeapon.GetCurrentUpgradeLevel() * 0.05f);
            if (Random.Range(0f, 1f) < actualUpgradeChance)
            {
                currentForgedWeapon.UpgradeWeapon(upgradeDamageBonus);

                // A second roll adds two more upgrades, three in total for this call.
                if (Random.Range(0f, 1f) < chanceToUpgradeMoreThanOneLevel)
                {
                    currentForgedWeapon.UpgradeWeapon(upgradeDamageBonus);
                    currentForgedWeapon.UpgradeWeapon(upgradeDamageBonus);
                }

                UpdateUIIndicator();
                return true;
            }
            else
            {
                return false;
            }
        }

        return false;
    }

    public bool HasWeaponEquipped()
    {
        if (currentForgedWeapon != null)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    private void UpdateUIIndicator()
    {
        // Needs an equipped forged weapon; every caller here invokes it only right after equipping
        // or behind a null check.
        ForgeableWeapon forgeableWeapon = currentWeapon as ForgeableWeapon;

        // The indicator's number shows current durability, and the fill is set to full.
        GameplayUIManager.instance.InitializeIndicator(GameplayIndicatorType.BasicAttack, forgeableWeapon.weaponDisabledSprite, forgeableWeapon.weaponEnabledSprite, true, forgeableWeapon.GetWeaponDurability());
        GameplayUIManager.instance.UpdateIndicatorFillAmount(GameplayIndicatorType.BasicAttack, 1f);
        GameplayUIManager.instance.UpdateIndicatorSkillInfo(GameplayIndicatorType.BasicAttack, currentWeapon.GetWeaponNameLocalizedString(), currentWeapon.weaponLevel, true, currentWeapon.GetWeaponDescriptionLocalizedString(), currentWeapon.weaponDamage, currentWeapon.weaponAttackSpeed, currentWeapon.GetWeaponID());
        GameplayUIManager.instance.UpdateStatPanel(StatName.WeaponDamage, currentWeapon.weaponDamage);
    }

    public override void IncreaseAttackSpeed(float amount, bool isTempBuff)
    {
        // The total is updated even while unarmed; the current weapon only receives this change.
        currentAttacksSpeedBuffAmount += amount;
        if (currentWeapon != null)
        {
            currentWeapon.IncreaseAttackSpeed(amount, isTempBuff);
        }
    }

    public override void DecreaseAttackSpeed(float amount)
    {
        currentAttacksSpeedBuffAmount -= amount;
        if (currentWeapon != null)
        {
            currentWeapon.DecreaseAttackSpeed(amount);
        }
    }

    /// <summary>
    /// Subtracts the full totals from the current weapon without changing them; a weapon must be
    /// equipped.
    /// </summary>
    public void ResetWeaponBuffs()
    {
        currentWeapon.DecreaseAttackSpeed(currentAttacksSpeedBuffAmount);
        currentWeapon.DecreaseWeaponDamage(currentWeaponDamageBuffAmount);
    }

    public override void IncreaseWeaponDamage(float amount, bool isTempBuff)
    {
        currentWeaponDamageBuffAmount += amount;
        if (currentWeapon != null)
        {
            currentWeapon.IncreaseWeaponDamage(amount, isTempBuff);
            // Damage changes refresh the stat panel; attack speed changes do not.
            GameplayUIManager.instance.UpdateStatPanel(StatName.WeaponDamage, currentWeapon.weaponDamage);
        }
    }

    public override void DecreaseWeaponDamage(float amount)
    {
        currentWeaponDamageBuffAmount -= amount;
        if (currentWeapon != null)
        {
            currentWeapon.DecreaseWeaponDamage(amount);
            GameplayUIManager.instance.UpdateStatPanel(StatName.WeaponDamage, currentWeapon.weaponDamage);
        }
    }

    public void ApplyForgingBonus(float damageMultiplier)
    {
        if (currentForgedWeapon != null)
        {
            currentForgedWeapon.ApplyForgingBonus(damageMultiplier);
            UpdateUIIndicator();
        }
    }

    public void ApplyDurabilityBonus()
    {
        if (currentForgedWeapon != null)
        {
            currentForgedWeapon.ApplyDurabilityBonus();
        }
    }

    public void ToggleInfiniteDurability(bool isActive)
    {
        if (currentForgedWeapon != null)
        {
            currentForgedWeapon.ToggleInfiniteDurability(isActive);
        }
    }

    public override void FinishAttackAnimation()
    {
        // Runs at the end of an attack animation; it clears the attacking state and performs any
        // pending break.
        characterStatus.isAttacking = false;

        if (breakWeaponWhenAttackFinishes)
        {
            (StageStatsManager.instance as BlacksmithStageStatsManager).IncreaseAmountOfWeaponsBroken();

            // The break is counted in the blacksmith stage stats just above, and the weapon is
            // then removed with its break effect.
            RemoveWeapon(true);
        }
    }
}
