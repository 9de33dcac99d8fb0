/*
 * Moves a thrown flask toward its destination over thrownDuration while growing a landing
 * indicator. On arrival it snaps into place, spawns a SappingManusSummon there with the settings
 * it was given, plays the break sound and destroys itself. DefineParameters stores the summon
 * settings, which SpawnSummon passes on unchanged.
 */
using UnityEngine;
using FMODUnity;

//Este script controla el movimiento de las botellas de el skill
public class SappingManusFlask : PlayerArchProjectile
{
    public SoundEffectsManager soundEffectsManager;
    public GameObject summonPrefab;

    private int attackVersion = 1;

    private float damageInterval;
    private int attackAmount;

    private float skillRange;

    private float bleedChance;

    private float clawAttackSizeMultiplier;

    private int skillID;
    private int enemiesNeededForHealing;

    public void DefineParameters(int _attackAmount, float _damageInterval, float _bleedChance, float _sizeMultiplier , int _attackVersion, float _skillRange , int _enemiesNeededForHealing, int _skillID)
    {
        attackAmount = _attackAmount;
        damageInterval = _damageInterval;
        bleedChance = _bleedChance;
        attackVersion = _attackVersion;
        clawAttackSizeMultiplier = _sizeMultiplier;
        skillRange = _skillRange;

        skillID = _skillID;
        enemiesNeededForHealing = _enemiesNeededForHealing;
    }

    protected override void MoveProjectile()
    {
        if (isGoingToDestination)
        {
            elapsedThrownTime += Time.deltaTime;
            rigidBody.velocity = flyingSpeed;

            //Scale up indicator
            circleArea.localScale = Vector3.Lerp(Vector2.zero, finalIndicatorScale, elapsedThrownTime / thrownDuration);

            if (elapsedThrownTime >= thrownDuration)
            {
                circleArea.localScale = finalIndicatorScale;

                isGoingToDestination = false;
                rigidBody.velocity = Vector2.zero;
                // Snapping to destination removes any drift from velocity-based movement, so the
                // summon appears exactly on the target point.
                transform.position = destination;

                //Spawn summon at position

                SpawnSummon();
                soundEffectsManager.PlaySound("event:/SFX/Player/Viala/Flask_Break");
                Destroy(gameObject);
            }
        }
    }

    protected void SpawnSummon()
    {
        GameObject prefab = Instantiate(summonPrefab, transform.position, Quaternion.identity);
        SappingManusSummon summon = prefab.GetComponent<SappingManusSummon>();
        // damage and critChance come from the projectile base class. skillRange here is the
        // summon's attack radius, not the throwing distance.
        summon.DefineParameters(damage, critChance, attackAmount, damageInterval, bleedChance, clawAttackSizeMultiplier, attackVersion , skillRange, enemiesNeededForHealing, skillID);
    }
}
