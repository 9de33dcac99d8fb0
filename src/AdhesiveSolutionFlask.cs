/*
 * Projectile that flies toward its destination for thrownDuration while growing a ground circle.
 * On arrival it spawns an explosion scaled by the size multiplier, whose damage collider carries
 * an adhesive stun and, when enabled, a slow; then it destroys itself. DefineParameters must be
 * called before it lands, since SpawnExplosion reads the stored values.
 */
using UnityEngine;

public class AdhesiveSolutionFlask : PlayerArchProjectile
{
    public SoundEffectsManager soundEffectsManager;

    public SlowDebuff slowDebuff;
    private float skillSizeMultiplier = 1;
    public StunDebuff adhesiveDebuff;
    private float slowStrength;
    private float debuffDuration;
    private bool canCauseSlow;

    public void DefineParameters(float _debuffDuration, bool _canCauseSlow, float sizeMultiplier, float _slowStrength)
    {
        debuffDuration = _debuffDuration;
        canCauseSlow = _canCauseSlow;
        skillSizeMultiplier = sizeMultiplier;
        slowStrength = _slowStrength;
        // Multiplies the current scale, so each additional call compounds the size.
        destinationIndicator.transform.localScale *= skillSizeMultiplier;
    }

    protected override void MoveProjectile()
    {
        if (isGoingToDestination)
        {
            elapsedThrownTime += Time.deltaTime;
            rigidBody.velocity = flyingSpeed;
            // The circle grows in proportion to elapsed/thrownDuration, so halfway through the
            // throw it is at half its final size.
            circleArea.localScale = Vector3.Lerp(Vector2.zero, finalIndicatorScale, elapsedThrownTime / thrownDuration);

            if (elapsedThrownTime >= thrownDuration)
            {
                circleArea.localScale = finalIndicatorScale;
                isGoingToDestination = false;
                rigidBody.velocity = Vector2.zero;
                // Snapping to the destination makes the explosion appear exactly at the target
                // even if movement overshot it.
                transform.position = destination;
                SpawnExplosion();
                soundEffectsManager.PlaySound("event:/SFX/Player/Viala/Flask_Break");
                Destroy(gameObject);
            }
        }
    }

    protected override void SpawnExplosion()
    {
        GameObject bomb = Instantiate(explosionPrefab, transform.position, Quaternion.identity);
        SkillDamageCollider skillCollider = bomb.GetComponentInChildren<SkillDamageCollider>();
        bomb.transform.localScale *= skillSizeMultiplier;

        // Copying the debuff means changing its duration leaves the assigned template unchanged;
        // the field now refers to the copy.
        adhesiveDebuff = Instantiate(adhesiveDebuff);
        adhesiveDebuff.effectDuration = debuffDuration;
        skillCollider.SetStatusEffect(adhesiveDebuff, 1, false);

        if (canCauseSlow)
        {
            slowDebuff = Instantiate(slowDebuff);
            slowDebuff.slowMultiplier = slowStrength;
            skillCollider.SetStatusEffect(slowDebuff, 1, false);
        }
    }
}
