/*
 * A thrown flask that grows its landing indicator over thrownDuration and snaps to the destination
 * on arrival. It then spawns a miasma cloud, plays the break sound and destroys itself.
 * DefineParameters must run before landing. The cloud receives the inherited damage, knockback and
 * crit through its base DefineParameters, then its poison and defense break strengths.
 */
using UnityEngine;

public class NoxiousMiasmaFlask : PlayerArchProjectile
{
    public SoundEffectsManager soundEffectsManager;
    public GameObject miasmaPrefab;

    private float damageInterval;
    private float miasmaDuration;
    private float poisonStrength;
    private float defenseBreakStrength;
    
    private float sizeMultiplier;

    public void DefineParameters(float _miasmaDuration, float _damageInterval, float _poisonStrength, float _sizeMultiplier, float _defenseBreakStrength)
    {
        miasmaDuration = _miasmaDuration;
        damageInterval = _damageInterval;
        poisonStrength = _poisonStrength;
        defenseBreakStrength = _defenseBreakStrength;
        sizeMultiplier = _sizeMultiplier;
    }

    protected override void MoveProjectile()
    {
        if (isGoingToDestination)
        {
            elapsedThrownTime += Time.deltaTime;

            rigidBody.velocity = flyingSpeed;
            // Indicator progress is elapsed over total throw time, so 0.2 s into a 0.8 s flight it
            // is at a quarter of finalIndicatorScale.
            circleArea.localScale = Vector3.Lerp(Vector2.zero, finalIndicatorScale, elapsedThrownTime / thrownDuration);
            if (elapsedThrownTime >= thrownDuration)
            {
                circleArea.localScale = finalIndicatorScale;
                isGoingToDestination = false;
                rigidBody.velocity = Vector2.zero;
                transform.position = destination;
                SpawnMiasmaCloud();
                soundEffectsManager.PlaySound("event:/SFX/Player/Viala/Flask_Break");
                Destroy(gameObject);
            }
        }
    }

    protected void SpawnMiasmaCloud()
    {
        NoxiusMiasmaCloud miasmaCloud = Instantiate(miasmaPrefab, transform.position, Quaternion.identity).GetComponent<NoxiusMiasmaCloud>();
        // Passes 1 as the area argument and applies sizeMultiplier to the whole cloud transform
        // afterwards, so 1.5 makes the cloud 1.5 times its prefab scale.
        miasmaCloud.DefineParameters(damage, knockback, critChance, miasmaDuration, 1, damageInterval);
        miasmaCloud.DefineMiasmaParameters(this.poisonStrength, this.defenseBreakStrength);
        miasmaCloud.transform.localScale *= sizeMultiplier;
    }
}
