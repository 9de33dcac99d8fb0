/*
 * Lumberjack skill that sends the hatchet sliding to a target point. Initialization caches the
 * Lumberjack and its hatchet and gives the hatchet the base slide values. Whether the skill can be
 * used is decided by the hatchet. Each cast spawns an indicator at the target, hands the hatchet
 * the level, speed, damage, crit chance and burst size, and starts the cooldown.
 */
using UnityEngine;

public class WaterSlide : CharacterSkill
{
    public GameObject indicatorPrefab;

    public float slideSpeed = 2f;

    public float range;

    public float waterBurstSizeMultiplier = 0.6f;

    private Lumberjack lumberjack;

    private Hatchet hatchet;

    public override void LevelUpSkill()
    {
        base.LevelUpSkill();
        // Level 2 changes nothing here beyond the base level-up. Levels 3 and 5 set slide speed to
        // 3 and 4, and levels 4 and 6 set burst size to 1 and 1.4.
        if (currentLevel != 2)
        {
            if (currentLevel == 3)
            {
                slideSpeed = 3f;
            }
            else if (currentLevel == 4)
            {
                waterBurstSizeMultiplier = 1f;
            }
            else if (currentLevel == 5)
            {
                slideSpeed = 4f;
            }
            else if (currentLevel == 6)
            {
                waterBurstSizeMultiplier = 1.4f;
            }
        }
    }

    public override void InitializeSkill(CharacterStatusEffectManager statusEffectManager)
    {
        base.InitializeSkill(statusEffectManager);
        lumberjack = StageManager.instance.player as Lumberjack;
        hatchet = lumberjack.GetHatchet();
        // Uses the player's crit chance at initialization; each cast also passes its own damage
        // and crit chance to the hatchet.
        hatchet.SetSlideParameters(skillDamage, lumberjack.GetPlayerCritChance(), skillKnockback);
    }

    public override bool CanUseSkill(Transform characterTransform)
    {
        return hatchet.CanUseSkill(true);
    }

    public override void ApplySkillEffect(Vector3 position, Vector3 direction, Transform characterTransform, float _critChance)
    {
        if (hatchet.CanUseSkill(true))
        {
            // Gamepad aim lands range units along direction. Otherwise the crosshair point is used
            // directly, at whatever distance it is.
            float angle = Mathf.Atan2(direction.y, direction.x) * 180f / Mathf.PI;
            Vector3 targetPosition = new Vector3(characterTransform.position.x + Mathf.Cos(angle * Mathf.Deg2Rad) * range, characterTransform.position.y + Mathf.Sin(angle * Mathf.Deg2Rad) * range, 0f);
            if (!lumberjack.IsBeingControlledByGamepad())
            {
                Vector3 crosshairPosition = lumberjack.GetCrosshairPosition();
                direction = (crosshairPosition - characterTransform.position).normalized;
                angle = Mathf.Atan2(direction.y, direction.x) * 180f / Mathf.PI;
                targetPosition = new Vector3(crosshairPosition.x, crosshairPosition.y, 0f);
            }
            GameObject indicatorObject = Object.Instantiate(indicatorPrefab, targetPosition, Quaternion.identity);
            hatchet.InitiateRepositionCommand(indicatorObject, targetPosition, currentLevel, slideSpeed, skillDamage, _critChance, skillKnockback, waterBurstSizeMultiplier);
            // Cooldown starts only when the hatchet allowed the slide.
            isInCooldown = true;
        }
    }
}
