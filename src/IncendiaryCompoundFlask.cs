/*
 * Flies a thrown flask to its destination over thrownDuration while a landing indicator grows from
 * zero to full size. On arrival it snaps to the destination, spawns a burning area, plays the
 * break sound and destroys itself. DefineParameters must be called before landing, since
 * SpawnBurningArea hands the stored duration, interval, burn damage, size multiplier and fireball
 * rate to the new area. The inherited damage, knockback and crit go through the area's base
 * DefineParameters first, then its fire settings.
 */
using UnityEngine;

public class IncendiaryCompoundFlask : PlayerArchProjectile
{
    public SoundEffectsManager soundEffectsManager;
    public GameObject burningAreaPrefab;

    private float damageInterval;
    private float duration;
    private int burnDamage;
    private float sizeMultiplier;
    private float timeBetweenFireProjectiles;

    public void DefineParameters(float _fireDuration, float _damageInterval, int _burnDamage, float _sizeMultiplier, float _timeBetweenFireProjectiles)
    {
        duration = _fireDuration;
        damageInterval = _damageInterval;
        burnDamage = _burnDamage;
        sizeMultiplier = _sizeMultiplier;
        timeBetweenFireProjectiles = _timeBetweenFireProjectiles;
    }

    protected override void MoveProjectile()
    {
        if (isGoingToDestination)
        {
            elapsedThrownTime += Time.deltaTime;

            rigidBody.velocity = flyingSpeed;
            // Progress is elapsedThrownTime / thrownDuration, so 0.3 s into a 0.6 s throw the
            // indicator is at half of finalIndicatorScale.
            circleArea.localScale = Vector3.Lerp(Vector2.zero, finalIndicatorScale, elapsedThrownTime / thrownDuration);
            if (elapsedThrownTime >= thrownDuration)
            {
                circleArea.localScale = finalIndicatorScale;
                isGoingToDestination = false;
                rigidBody.velocity = Vector2.zero;
                // Snapping to the destination removes drift from velocity-based movement, so the
                // area spawns exactly on the target point.
                transform.position = destination;
                SpawnBurningArea();
                soundEffectsManager.PlaySound("event:/SFX/Player/Viala/Flask_Break");
                Destroy(gameObject);
            }
        }
    }

    protected void SpawnBurningArea()
    {
        IncendiaryCompoundBurningArea burningArea = Instantiate(burningAreaPrefab, transform.position, Quaternion.identity).GetComponent<IncendiaryCompoundBurningArea>();
        burningArea.DefineParameters(damage, knockback, critChance, duration, sizeMultiplier, damageInterval);
        burningArea.DefineFireParameters(burnDamage, timeBetweenFireProjectiles);
    }
}
