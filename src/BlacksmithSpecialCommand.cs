/*
 * Blacksmith special skill for forging and repairing. ForgeWeapon or RepairWeapon starts the skill
 * cooldown and, if Blacksmith Grit is learned and off its own cooldown, applies a shield. The
 * matching Finished call applies the result and removes the shield. Skill level gates the effects:
 * faster animation at levels 2 and 4, forging shockwaves at 3, larger repairs at 4 and 6, a
 * forging damage bonus from 5, and chance-based infinite or doubled durability from 6.
 * ProcessSkillCooldown also ticks the separate Grit cooldown.
 */
using UnityEngine;
using UnityEngine.InputSystem;

public class BlacksmithSpecialCommand : CharacterSkill
{
    public Sprite repairSprite;
    public DualAxe dualAxesWeapon;
    public Spear spearWeapon;
    public Claymore claymoreWeapon;

    public float bonusDamageMultiplier = 0.2f;

    public InfiniteDurabilityBuff infiniteDurabilityBuff;
    public ShieldBuff shieldBuff;

    public float chanceToApplyInfiniteDurability;
    public float chanceToDoubleDurability;

    /// <summary>
    /// Read through GetAnimationSpeed; it reaches 1.5 by level 4, plus anything added through
    /// IncreaseAnimationSpeed.
    /// </summary>
    private float animationSpeed = 1f;

    private Blacksmith blacksmith;
    private int repairAmount = 50;

    private bool isBlacksmithGritLearned;
    private bool isBlacksmithGritOnCooldown;
    private float blacksmithGritCooldown;
    private float blacksmithGritElapsedTime;

    public override void InitializeSkill(CharacterStatusEffectManager statusEffectManager)
    {
        base.InitializeSkill(statusEffectManager);

        blacksmith = StageManager.instance.player as Blacksmith;
        // Works on a copy of the infinite durability buff asset for this skill instance.
        infiniteDurabilityBuff = Instantiate(infiniteDurabilityBuff);
    }

    public override void LevelUpSkill()
    {
        base.LevelUpSkill();

         // Levels 1 and 5 add nothing here beyond the base class; the level 5 forging bonus is
         // checked in FinishedForgingWeapon.
         if (currentLevel == 2)
        {
            animationSpeed += 0.2f;
        }
        else if (currentLevel == 3)
        {
            blacksmith.ActivateForgingShockwaves();
        }
        else if (currentLevel == 4)
        {
            repairAmount = 100;
            animationSpeed += 0.3f;
        }
        else if (currentLevel == 6)
        {
            repairAmount = 999;
        }
    }

    public void ForgeWeapon()
    {
        isInCooldown = true;

        ActivateBlacksmithGrit();
    }

    public void RepairWeapon()
    {
        isInCooldown = true;

        ActivateBlacksmithGrit();
    }

    public void FinishedRepairingWeapon()
    {
        // The repair amount is 50, then 100 from level 4 and 999 from level 6.
        blacksmith.IncreaseWeaponDurability(repairAmount);

        if (currentLevel >= 6)
        {
            if (Random.Range(0f, 1f) < chanceToApplyInfiniteDurability)
            {
                blacksmith.ApplyStatusEffect(infiniteDurabilityBuff);
            }
        }

        RemoveBlacksmithGrit();
    }

    public void FinishedForgingWeapon()
    {
        if (currentLevel >= 5)
        {
            blacksmith.ApplyForgingBonus(bonusDamageMultiplier);
        }

        if (currentLevel >= 6)
        {
            if (Random.Range(0f, 1f) < chanceToDoubleDurability)
            {
                blacksmith.ApplyDurabilityBonus();
            }
        }

        RemoveBlacksmithGrit();
    }

    private void ActivateBlacksmithGrit()
    {
        if (isBlacksmithGritLearned && !isBlacksmithGritOnCooldown)
        {
            isBlacksmithGritOnCooldown = true;

            blacksmith.ApplyStatusEffect(shieldBuff);
        }
    }

    private void RemoveBlacksmithGrit()
    {
        if (isBlacksmithGritLearned)
        {
            // Removes the shield whether or not this forge or repair applied it.
            blacksmith.RemoveStatusEffect(shieldBuff);
        }
    }

    public override void ProcessSkillCooldown()
    {
        base.ProcessSkillCooldown();

        if (isBlacksmithGritOnCooldown)
        {
            blacksmithGritElapsedTime += Time.deltaTime;
            // The Grit cooldown restarts from zero once more than blacksmithGritCooldown seconds
            // have passed.
            if (blacksmithGritElapsedTime > blacksmithGritCooldown)
            {
                blacksmithGritElapsedTime = 0;
                isBlacksmithGritOnCooldown = false;
            }
        }
    }

    public float GetAnimationSpeed()
    {
        return animationSpeed;
    }

    public void IncreaseAnimationSpeed(float amount)
    {
        animationSpeed += amount;
    }

    /// <summary>
    /// This is the only place in this class where Grit becomes learned.
    /// </summary>
    public void SetBlacksmithGritCooldown(float cooldown)
    {
        isBlacksmithGritLearned = true;
        blacksmithGritCooldown = cooldown;
    }
}
