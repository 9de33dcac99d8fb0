/*
 * Character skill for the watering can swipe. Each cast swings a water swipe that follows the
 * character, may also fire a separate water burst, and spends one use, with the cooldown starting
 * when uses run out. Level-ups unlock full recharge, the burst and extra uses, and
 * ProcessSkillCooldown can refill every use at once instead of deferring to the base cooldown.
 */
using UnityEngine;

public class WateringCan : CharacterSkill
{
    public GameObject waterSwipePrefab;
    public GameObject waterBurstPrefab;
    public GameObject damageEffect;
    float waterSwipeSizeMultiplier = 1f;
    bool isWaterBurstActive;
    bool callAlternativeAnimation;
    bool shouldDropHeart;
    bool callAlternativeWateringCanAnimation;
    bool isFullRechargeActive;

    public override void LevelUpSkill()
    {
        base.LevelUpSkill();

        if (currentLevel == 2)
        {
            isFullRechargeActive = true;
        }
        else if (currentLevel == 3)
        {
            isWaterBurstActive = true;
        }
        else if (currentLevel == 4)
        {
            IncreaseNumberOfUses(3);
        }
    }

    public override void ProcessSkillCooldown()
    {
        if(isFullRechargeActive)
        {
            // With full recharge, missing uses come back together. The timer fills the UI as
            // cooldownTimer / skillCooldown, so 2 of 4 seconds shows 0.5, and passing
            // skillCooldown sets the uses back to the maximum.
            if (currentNumberOfUses < numberOfUses)
            {
                cooldownTimer += Time.deltaTime;

                GameplayUIManager.instance.UpdateIndicatorFillAmount(GameplayIndicatorType.SpecialAttack, cooldownTimer / skillCooldown);

                if (cooldownTimer > skillCooldown)
                {
                    cooldownTimer = 0f;
                    GameplayUIManager.instance.UpdateIndicatorFillAmount(GameplayIndicatorType.SpecialAttack, 1f);
                    currentNumberOfUses = numberOfUses;
                    UpdateNumberOfUses(false);
                }
            }
            else
            {
                base.ProcessSkillCooldown();
            }

        }
        else
        {
            base.ProcessSkillCooldown();
        }
    }

    public override void ApplySkillEffect(Vector3 position, Vector3 direction, Transform characterTransform, float _critChance)
    {
        //Animation
        if (callAlternativeWateringCanAnimation)
        {
            StageManager.instance.player.GetComponent<Animator>().Play("WateringCan2", 0, 0);
        }
        else
        {
            StageManager.instance.player.GetComponent<Animator>().Play("WateringCan", 0, 0);
        }
        // Alternates the character animation between casts, so consecutive swipes use different
        // clips.
        callAlternativeWateringCanAnimation = !callAlternativeWateringCanAnimation;

        #region Water Swipe
        GameObject waterSwipeInstance = Instantiate(waterSwipePrefab, position, Quaternion.identity);
        WateringCanWaterBurst wcwb = waterSwipeInstance.GetComponent<WateringCanWaterBurst>();
        wcwb.transform.eulerAngles = new Vector3(x: 0, y: 0, Mathf.Atan2(direction.y, direction.x) * 180f / Mathf.PI);
        // Parenting to the character makes the swipe move with it, while the burst below stays
        // where it was spawned.
        wcwb.transform.parent = characterTransform;
        wcwb.DefineParameters(skillDamage, skillKnockback, _critChance, callAlternativeAnimation, isWaterBurstActive, currentLevel);

        wcwb.transform.localScale = wcwb.transform.localScale * waterSwipeSizeMultiplier;

        if (isWaterBurstActive)
        {
            GameObject waterBurstInstance = Instantiate(waterBurstPrefab, position, Quaternion.identity);
            WateringCanDamageCollider wbdc = waterBurstInstance.GetComponent<WateringCanDamageCollider>();
            wbdc.transform.eulerAngles = new Vector3(x: 0, y: 0, Mathf.Atan2(direction.y, direction.x) * 180f / Mathf.PI);
            // The burst uses triple knockback and the same watering-can level as the swipe.
            wbdc.SetAttributes(skillDamage, skillKnockback * 3f, _critChance, damageEffect, true);
            wbdc.wateringCanLevel = currentLevel;
        }

        #endregion


        callAlternativeAnimation = !callAlternativeAnimation;
        // Each cast resets the recharge timer, so any partial progress is lost. On the last use
        // the count is refilled at once and the skill enters cooldown.
        currentNumberOfUses = currentNumberOfUses - 1;
        cooldownTimer = 0f;
        UpdateNumberOfUses(false);
        if (currentNumberOfUses <= 0)
        {
            currentNumberOfUses = numberOfUses;
            isInCooldown = true;
        }
    }

    public void SetWaterSwipeSizeMultiplier(float sizeMultiplier)
    {
        waterSwipeSizeMultiplier = sizeMultiplier;
    }
}
