/*
 * Runs one Lumbering Hurl cast in two phases separated by hasReleasedCharge. Before release,
 * Update follows the player with a shrinking circle indicator and raises currentCharge one step
 * each time the charge duration elapses, reporting each step to the lumberjack. StartSpawningAxes
 * switches phases and throws the first axe. Update then follows the player and throws the rest one
 * interval apart, each aimed at the mouse or gamepad crosshair and paired with a reversed hatchet
 * spin when the hatchet is attached. Axes report back through NotifyAxeDestruction, and the
 * spawner destroys itself once all of them have finished.
 */
using UnityEngine;
using UnityEngine.InputSystem;

public class LumberingHurlSpawner : MonoBehaviour
{
    public Transform circleIndicator;
    public SoundEffectsManager soundEffectsManager;
    public GameObject damageEffect;
    public GameObject projectilePrefab;

    public Transform rotationCenterHolder;
    public Transform projectileRotationCenter;

    public Transform hatchetRotationCenterHolder;
    public Transform hatchetProjectileRotationCenter;
    public GameObject hatchetProjectilePrefab;

    /// <summary>
    /// Indicator scale captured in DefineParameters; each charge stage shrinks the indicator from
    /// this value to zero.
    /// </summary>
    private float initialScale;
    private float elapsedTime;
    private float chargeDuration;
    private int chargesAmount;
    private Lumberjack lumberjack;
    private int currentCharge;

    private int skillDamage;
    private float skillKnockback;
    private float critChance;
    private float rotationDuration;
    private bool hasReleasedCharge;
    private int axesAmount;
    /// <summary>
    /// Counts axes spawned and is compared with axesAmount to stop throwing, while axesFinished
    /// counts axes that have completed.
    /// </summary>
    private int currentAmounfOfAxesThrown;
    private float timeBetweenAxes;

    private bool shouldCauseBleeding;
    private bool shouldSpawnCutWave;

    private int axesFinished;

    public void DefineParameters(Lumberjack _lumberjack, int _skillDamage, float _skillKnockback, float _critChance, float _preparationDuration, int _chargesAmount, float _rotationDuration, int _axesAmount, float _timeBetweenAxes, bool _shouldCauseBleeding, bool _shouldSpawnCutWave)
    {
        lumberjack = _lumberjack;
        chargeDuration = _preparationDuration;
        initialScale = circleIndicator.localScale.x;
        elapsedTime = 0;
        // Charge starts at 1, so with 3 charges there are two stages to fill.
        currentCharge = 1;

        skillDamage = _skillDamage;
        skillKnockback = _skillKnockback;
        critChance = _critChance;
        rotationDuration = _rotationDuration;

        chargesAmount = _chargesAmount;
        shouldCauseBleeding = _shouldCauseBleeding;
        shouldSpawnCutWave = _shouldSpawnCutWave;
        axesAmount = _axesAmount;
        timeBetweenAxes = _timeBetweenAxes;
    }

    private void Update()
    {
        if (!hasReleasedCharge)
        {
            if (currentCharge < chargesAmount)
            {

                circleIndicator.transform.position = lumberjack.transform.position;

                float outputDuration = 0;
                if (lumberjack.IsMoving())
                {
                    outputDuration = 0.4f;
                }

                // Moving cuts the charge rate by 40%, so a 1 s stage takes about 1.67 s while
                // walking.
                elapsedTime += (Time.deltaTime - (Time.deltaTime * (outputDuration)));
                float newScale = Mathf.Lerp(initialScale, 0, (elapsedTime / chargeDuration));

                circleIndicator.localScale = new Vector3(newScale, newScale, circleIndicator.localScale.z);

                // Reaching the last charge hides the indicator; otherwise the indicator refills
                // for the next stage and the timer restarts.
                if (elapsedTime > chargeDuration)
                {
                    elapsedTime = 0;
                    currentCharge++;
                    lumberjack.UpdateSkillCharge(currentCharge);

                    if (currentCharge == chargesAmount)
                    {
                        circleIndicator.gameObject.SetActive(false);
                    }
                    else
                    {
                        circleIndicator.localScale = new Vector3(initialScale, initialScale, circleIndicator.localScale.z);
                    }
                }
            }
        }
        else
        {
            if(lumberjack != null)
            {
                // Keeps the same 0.16 offset LumberingHurl used when creating the spawner, so the
                // child axes stay centered on the player.
                transform.position = new Vector3(lumberjack.transform.position.x, lumberjack.transform.position.y + 0.16f, 0);
            }

            // Reuses elapsedTime, which StartSpawningAxes cleared. With 3 axes and 0.2 s spacing,
            // axes go out at release, after about 0.2 s and after about 0.4 s.
            if (currentAmounfOfAxesThrown < axesAmount)
            {
                elapsedTime += Time.deltaTime;
                if (elapsedTime > timeBetweenAxes)
                {
                    elapsedTime = 0;
                    SpawnAxe();
                }
            }
        }
    }

    /// <summary>
    /// Setting the timer to the full duration makes the next charging Update exceed it and complete
    /// the current stage.
    /// </summary>
    public void IncreaseSkillCharge()
    {
        elapsedTime = chargeDuration;
    }

    public void StartSpawningAxes()
    {
        circleIndicator.gameObject.SetActive(false);
        elapsedTime = 0;
        hasReleasedCharge = true;
        lumberjack.ReleasedSkillCharge();

        // A full charge with super-charged lumber learned turns the buff on; NaturePower uses it
        // up on its next cast.
        if(currentCharge == 3 && lumberjack.IsSuperChargedLumberLearned())
        {
            lumberjack.ToggleSuperChargedLumber(true);
        }

        SpawnAxe();
    }

    private void SpawnAxe()
    {
        Vector3 mouseWorldPosition;
        
        if(StageManager.instance.IsCharacterBeingControlledByGamedpad())
        {
            mouseWorldPosition = StageManager.instance.GetCrosshairPosition();
        }
        else
        {
            mouseWorldPosition = StageManager.instance.mainCamera.ScreenToWorldPoint(Mouse.current.position.ReadValue());
        }

        // Degrees from Atan2 are written to the holder and read back, so the start angle is
        // normalized to 0 to 360 and the end angle is one full turn later.
        Vector3 directiong = (mouseWorldPosition - transform.position).normalized;
        rotationCenterHolder.eulerAngles = new Vector3(0, 0, Mathf.Atan2(directiong.y, directiong.x) * (180 / Mathf.PI));

        LumberingHurlProjectile newProjectile = Instantiate(projectilePrefab, projectileRotationCenter.position, Quaternion.identity).GetComponent<LumberingHurlProjectile>();
        // Parenting makes each axe move with the spawner, and destroying the spawner also destroys
        // any axes still under it.
        newProjectile.transform.parent = transform;
        float directionRotation = rotationCenterHolder.eulerAngles.z;
        newProjectile.SetParameters(this, skillDamage, critChance, damageEffect, rotationDuration, directionRotation, directionRotation + 360f, currentCharge, shouldCauseBleeding, shouldSpawnCutWave);

        currentAmounfOfAxesThrown++;

        // The hatchet spin is extra and is never reported to NotifyAxeDestruction.
        if(lumberjack.IsHatchedAttached())
        {
            SpawnHatchetProjectile();
        }
    }

    private void SpawnHatchetProjectile()
    {
        Vector3 mouseWorldPosition;

        if (StageManager.instance.IsCharacterBeingControlledByGamedpad())
        {
            mouseWorldPosition = StageManager.instance.GetCrosshairPosition();
        }
        else
        {
            mouseWorldPosition = StageManager.instance.mainCamera.ScreenToWorldPoint(Mouse.current.position.ReadValue());
        }

        Vector3 directiong = (mouseWorldPosition - transform.position).normalized;
        // Negating the direction points the hatchet opposite the axe, 180 degrees away.
        hatchetRotationCenterHolder.eulerAngles = new Vector3(0, 0, Mathf.Atan2(-directiong.y, -directiong.x) * (180 / Mathf.PI));

        HatchetLumberingHurlProjectile newProjectile = Instantiate(hatchetProjectilePrefab, hatchetProjectileRotationCenter.position, Quaternion.identity).GetComponent<HatchetLumberingHurlProjectile>();
        newProjectile.transform.parent = transform;
        float directionRotation = hatchetRotationCenterHolder.eulerAngles.z;
        newProjectile.SetParameters(lumberjack.GetHatchet(), skillDamage, critChance, damageEffect, rotationDuration, directionRotation, directionRotation + 360f, currentCharge);
    }

    public void NotifyAxeDestruction()
    {
        axesFinished++;

        // Uses >= so the spawner is destroyed once the count reaches the number of axes.
        if (axesFinished >= axesAmount)
        {
            Destroy(gameObject);
        }
    }

    public void ResetCharge()
    {
        // Cancel path used by LumberingHurl.ResetSkillCharge.
        Destroy(gameObject);
    }
}
