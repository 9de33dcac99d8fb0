/*
 * Active skill that sends the lumberjack's hatchet out and spawns a bubble attack where it starts,
 * gated by the hatchet being ready. InitializeSkill must run first, because it caches the player
 * and hatchet that CanUseSkill and ApplySkillEffect read. Level-ups change knockback, splash
 * level, bubble count and bubble size, and all of them are passed to the spawned attack.
 */
using UnityEngine;

public class BeaverBubbles : CharacterSkill
{
    public GameObject skillPrefab;
    public int bubbleAmount = 1;
    public float bubbleSizeMultiplier = 1;
    private Lumberjack lumberjack;
    private Hatchet hatchet;
    /// <summary>
    /// Stays 0 until level 2, so the attack keeps its default animation until then.
    /// </summary>
    private int waterSplashLevel;

    public override void LevelUpSkill()
    {
        base.LevelUpSkill();
        if(currentLevel == 2)
        {
            waterSplashLevel = 2;
            // Raises both current and base knockback by 40%, e.g. 5 becomes 7; level 5 compounds
            // this again.
            skillKnockback += skillKnockback * 0.4f;
            baseSkillKnockback += baseSkillKnockback * 0.4f;
        }
        else if(currentLevel == 3)
        {
            bubbleAmount = 3;
        }
        else if (currentLevel == 4)
        {
            bubbleAmount = 5;
            bubbleSizeMultiplier *= 1.5f;
        }
        else if (currentLevel == 5)
        {
            skillKnockback += skillKnockback * 0.4f;
            baseSkillKnockback += baseSkillKnockback * 0.4f;
            waterSplashLevel = 3;
            bubbleAmount = 8;
        }
    }

    public override void InitializeSkill(CharacterStatusEffectManager statusEffectManager)
    {
        base.InitializeSkill(statusEffectManager);
        lumberjack = StageManager.instance.player as Lumberjack;
        hatchet = lumberjack.GetHatchet();
    }

    public override bool CanUseSkill(Transform characterTransform)
    {
        return hatchet.CanUseSkill(false);
    }

    public override void ApplySkillEffect(Vector3 position, Vector3 direction, Transform characterTransform, float _critChance)
    {
        if (hatchet.CanUseSkill(false))
        {
            // Converts the direction to degrees, e.g. (0, 1) gives 90; the same angle aims the
            // hatchet and rotates the attack.
            float angle = Mathf.Atan2(direction.y, direction.x) * 180 / Mathf.PI;

            Vector3 spawnPos = hatchet.transform.position;
            // With the hatchet held, the attack starts just above the lumberjack instead of at the
            // hatchet's position.
            if (lumberjack.IsHatchedAttached())
            {
                spawnPos = new Vector3(lumberjack.transform.position.x, lumberjack.transform.position.y + 0.16f, 0);
            }

            hatchet.UseSkill(angle, false);
            BeaverBubblesAttack skillObject = Instantiate(skillPrefab, spawnPos, Quaternion.identity).GetComponent<BeaverBubblesAttack>();
            skillObject.DefineParameters(skillDamage, skillKnockback, _critChance, bubbleAmount, bubbleSizeMultiplier, waterSplashLevel, skillID);
            skillObject.transform.eulerAngles = new Vector3(0,0, angle);

            isInCooldown = true;
        }
    }
}
