/*
 * Runs the charge of the cumulus thunder skill. Each frame it keeps the circle indicator on the
 * crosshair or on a target, shrinks it over chargeDuration for each charge level, and can drop
 * half-damage bolts at random points around the crosshair while charging. Firing spawns one bolt
 * at the crosshair, scaled by sizeMultiplier, tells the owning skill so its cooldown starts, and
 * destroys this object. DefineParameters has to run before charging begins.
 */
using UnityEngine;

public class CumulusThunderAttack : ChargingIndicator
{
    public GameObject lightningBoltPrefab;

    private bool shouldSpawnExtraLightning;
    private float timeBetweenExtraLightningBolts;
    private float lightningBoltsElapsedTime;

    private int skillDamage;
    private float skillCritChance;
    private float sizeMultiplier;

    /// <summary>
    /// Radius in world units of the disc around the crosshair where extra bolts land.
    /// </summary>
    private float radius = 1.5f;

    private bool isCompletelyCharged;
    private CumulusThunder skillRef;

    private void Start()
    {

    }

    // Method used to define the skills overall parameters
    public void DefineParameters(CumulusThunder skill, int damage, float critChance, bool _shouldSpawnExtraLightning, float _timeBetweenExtraLightning, float _sizeMultiplier, int _chargesAmount, float _chargeDuration)
    {
        skillRef = skill;
        skillDamage = damage;
        skillCritChance = critChance;
        sizeMultiplier = _sizeMultiplier;
        shouldSpawnExtraLightning = _shouldSpawnExtraLightning;
        timeBetweenExtraLightningBolts = _timeBetweenExtraLightning;

        // The charge count and duration go to the base charging logic rather than to fields of
        // this class.
        DefineChargingParameters(_chargesAmount, _chargeDuration);
    }

    private void Update()
    {
        if (isInitialized)
        {
            if (followsCrosshair)
            {
                Vector3 currentCrosshairPosition = currentCharacter.GetCrosshairPosition();
                circleIndicator.transform.position = new Vector3(currentCrosshairPosition.x, currentCrosshairPosition.y, 0);
            }
            else
            {
                circleIndicator.transform.position = target.transform.position;
            }

            // Extra bolts and indicator shrinking only happen while charges remain; once full, the
            // indicator just keeps following its anchor until release.
            if (currentCharge < chargesAmount)
            {
                elapsedTime += Time.deltaTime;

                if (shouldSpawnExtraLightning)
                {
                    lightningBoltsElapsedTime += Time.deltaTime;
                    if (lightningBoltsElapsedTime > timeBetweenExtraLightningBolts)
                    {
                        lightningBoltsElapsedTime = 0f;
                        SpawnExtraLightning();
                    }
                }
                
                // Example: with chargeDuration 2 and initialScale 1, the indicator is at Lerp(1,
                // 0, 0.25) = 0.75 after 0.5 s and reaches 0 as the level ticks.
                float scale = Mathf.Lerp(initialScale, 0, elapsedTime / chargeDuration);
                circleIndicator.localScale = new Vector3(scale, scale, circleIndicator.localScale.z);

                if (elapsedTime > chargeDuration)
                {
                    // The timer restarts for each level, so N charges take about N times
                    // chargeDuration, and any overshoot past the threshold is dropped.
                    elapsedTime = 0f;
                    currentCharge++;
                    currentCharacter.UpdateSkillCharge(currentCharge);
                    if (currentCharge == chargesAmount)
                    {
                        circleIndicator.gameObject.SetActive(false);
                        // A full charge makes a super bolt, whether it is released here or by the
                        // player.
                        isCompletelyCharged = true;
                        if (releaseWhenChargeIsComplete)
                        {
                            PerformSkill();
                        }
                    }
                    else
                    {
                        circleIndicator.localScale = new Vector3(initialScale, initialScale, circleIndicator.localScale.z);
                    }
                }
            }
        }
    }

    protected override void PerformSkill()
    {
        base.PerformSkill();

        Vector3 currentCrosshairPosition = currentCharacter.GetCrosshairPosition();

        WeaverLightningBolt lightningBolt = Instantiate(lightningBoltPrefab, new Vector3(currentCrosshairPosition.x, currentCrosshairPosition.y, 0), Quaternion.identity).GetComponent<WeaverLightningBolt>();
        // The third argument is true only if every charge was reached, so an early release fires a
        // normal bolt.
        lightningBolt.DefineParameters(skillDamage, skillCritChance, isCompletelyCharged, false, 0f);
        lightningBolt.transform.localScale *= sizeMultiplier;

        skillRef.SkillHasBeenPerformed();

        // SkillHasBeenPerformed runs before destruction, and the destruction is what lets the
        // owning skill activate again.
        Destroy(gameObject);
    }

    private void SpawnExtraLightning()
    {
        Vector3 currentCrosshairPosition = currentCharacter.GetCrosshairPosition();

        Vector3 randomPoint = (Vector3)Random.insideUnitCircle * radius;

        WeaverLightningBolt lightningBolt = Instantiate(lightningBoltPrefab, new Vector3(currentCrosshairPosition.x, currentCrosshairPosition.y, 0) + randomPoint, Quaternion.identity).GetComponent<WeaverLightningBolt>();
        // Extra bolts deal half damage rounded up (for example, 7 becomes 4), are never fully
        // charged, and are not scaled by sizeMultiplier.
        lightningBolt.DefineParameters(Mathf.CeilToInt(skillDamage * 0.5f), skillCritChance, false, false, 0f);
    }
}
