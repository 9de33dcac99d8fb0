/*
 * Charged skill asset that creates a LumberingHurlSpawner on activation and hands it the charge
 * and throw settings. Later it tells that spawner either to start throwing axes or to discard
 * itself. It tracks one spawner at a time through currentSpawner and isCharging: ApplySkillEffect
 * sets them, and ReleaseSkillCharge or ResetSkillCharge clears them. Level-ups add bleeding, more
 * axes and cut waves.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "LumberingHurl", menuName = "Player/Skill/LumberingHurl")]
public class LumberingHurl : CharacterSkill
{
    public GameObject projectileSpawnerPrefab;

    public float delayBetweenAxes;
    public float chargeDuration;
    public float rotationDuration;

    private int chargesAmount = 3;
    private int axesAmount = 2;
    private bool isCharging;
    private LumberingHurlSpawner currentSpawner;

    private bool shouldCauseBleeding;
    private bool shouldSpawnCutWave;

    public override void LevelUpSkill()
    {
        base.LevelUpSkill();

        // The axe count is 2 at the start, 3 from level 3 and 5 from level 5.
        if (currentLevel == 2)
        {
            shouldCauseBleeding = true;
        }
        else if (currentLevel == 3)
        {
            axesAmount = 3;
        }
        else if (currentLevel == 4)
        {
            shouldSpawnCutWave = true;
        }
        else if (currentLevel == 5)
        {
            axesAmount = 5;
        }
    }

    public override void ApplySkillEffect(Vector3 position, Vector3 direction, Transform characterTransform, float _critChance)
    {
        Lumberjack lumberjack = StageManager.instance.player as Lumberjack;
        if (lumberjack.isChargingSkill)
        {
            return;
        }

        if (currentSpawner == null && !isCharging)
        {
            isCharging = true;

            // The 0.16 vertical offset matches the offset the spawner keeps while following the
            // player after release.
            currentSpawner = Instantiate(projectileSpawnerPrefab, new Vector3(characterTransform.position.x, characterTransform.position.y + 0.16f, 0), Quaternion.identity).GetComponent<LumberingHurlSpawner>();

            lumberjack = StageManager.instance.player as Lumberjack;
            lumberjack.PrepareForChargedSkill(this);
            // Damage adds the hoarder's-pride buff rounded up: 10 with a 0.25 buff gives 10 +
            // ceil(2.5) = 13. Charge duration and axe count are copied now, so later changes only
            // affect the next spawner.
            currentSpawner.DefineParameters(lumberjack, skillDamage + Mathf.CeilToInt(skillDamage * lumberjack.GetHoardersPrideDamageBuff()), skillKnockback, _critChance, chargeDuration, chargesAmount, rotationDuration, axesAmount, delayBetweenAxes, shouldCauseBleeding, shouldSpawnCutWave);
        }
    }

    public override void ReleaseSkillCharge(Vector3 position, Vector3 direction, Transform characterTransform, float critChance)
    {   
        if (isCharging)
        {
            currentSpawner.StartSpawningAxes();
            isCharging = false;
            currentSpawner = null;
            isInCooldown = true;
        }
    }

    /// <summary>
    /// Only meaningful while charging, since it forwards to the spawner that ApplySkillEffect
    /// created.
    /// </summary>
    public override void IncreaseSkillCharge()
    {
        currentSpawner.IncreaseSkillCharge();
    }

    public override void ResetSkillCharge()
    {
        base.ResetSkillCharge();
        isCharging = false;
        currentSpawner.ResetCharge();
        currentSpawner = null;
    }

    public void DecreaseChargingTime(float percentageAmount)
    {
        // Reduces the duration by a fraction of its current value, so repeated calls compound: 2 s
        // at 0.25 becomes 1.5 s, then 1.125 s.
        chargeDuration -= chargeDuration * percentageAmount;
    }
}
