/*
 * A tree that takes cuts until it reaches three, then falls once, reports to its spawner and stage
 * stats, and shows progress on its completion UI after each cut.
 */
using UnityEngine;

public class LumberjackTree : MonoBehaviour
{
    public Transform cutHitEffectSpawnPoint;

    public GameObject cutHitEffect;

    public Animator animator;
    public SkillDamageCollider damageCollider;

    public StatueCompletionUI completionUI;

    public SoundEffectsManager soundEffectsManager;

    public bool isEventTree;
    public int treeVariationAmount;

    protected int cutsNeededToComplete = 3;
    protected int currentAmountOfCuts = 0;

    private bool isFalling = false;
    protected bool isOffScreen = false;

    protected LumberjackTreeSpawner spawner;

    public void DefineManager(LumberjackTreeSpawner _spawner)
    {
        spawner = _spawner;
    }

    /// <summary>
    /// Ignored once falling. Cuts pile up and are capped at the limit: two cuts plus an amount of 2
    /// records 3. Reaching the limit moves the tree to the Default layer and starts the fall
    /// instead of the hit animation.
    /// </summary>
    public virtual void CutTree(int amount, float cutAngle, int bonusLumber = 0, bool cutByHatchet = false)
    {
        if (isFalling)
        {
            return;
        }

        currentAmountOfCuts += amount;

        if (currentAmountOfCuts >= cutsNeededToComplete)
        {
            currentAmountOfCuts = cutsNeededToComplete;

            gameObject.layer = LayerMask.NameToLayer("Default");

            StartFall(cutAngle, bonusLumber, cutByHatchet);
        }
        else
        {
            soundEffectsManager.PlaySound("event:/SFX/Player/Axel/Tree_Chop");
            animator.Play("Hit", 0, 0);
        }

        // The completion indicator is shown and updated on every cut, including the final one.
        completionUI.gameObject.SetActive(true);
        completionUI.UpdateIndicator(false, currentAmountOfCuts);

        SpawnCutHitEffect();
    }

    private void Start()
    {
        // The integer Random.Range excludes the upper bound, so adding 1 makes every variation
        // from 0 to treeVariationAmount possible.
        int random = Random.Range(0, treeVariationAmount + 1);
        animator.SetFloat("treeType", random);
    }

    private void Update()
    {
        
    }

    /// <summary>
    /// Trees without a spawner still fall but give no lumber or stats. With a spawner, hatchet cuts
    /// and other cuts are counted separately.
    /// </summary>
    protected void StartFall(float cutAngle, int bonusLumber, bool cutByHatchet)
    {
        if (spawner != null)
        {
            spawner.NotifyCutTree(transform, bonusLumber, cutByHatchet);

            var tempStatsManager = StageStatsManager.instance as LumberjackStageStatsManager;

            if (cutByHatchet)
            {

                tempStatsManager.IncreaseAmountOfTreesCutByHatchet(1);
            }
            else
            {
                tempStatsManager.IncreaseAmountOfTreesCut(1);
            }
        }

        isFalling = true;

        // Angles above 90 and up to 270 give fall direction 0 and all others give 1. A cut at 180
        // gives 0; 45 or 300 give 1.
        if (cutAngle > 90 && cutAngle <= 270)
        {
            animator.SetFloat("fallDirection", 0f);
        }
        else
        {
            animator.SetFloat("fallDirection", 1f);
        }

        soundEffectsManager.PlaySound("event:/SFX/Player/Axel/Tree_Fall");

        animator.Play("Fall");
    }

    protected void SpawnCutHitEffect()
    {
        GameObject effect = Instantiate(cutHitEffect, cutHitEffectSpawnPoint.position, Quaternion.identity);

        float angleX = Random.Range(-1f, 1f);
        float angleY = Random.Range(-1f, 1f);

        // Gives the hit effect a random z rotation in degrees, taken from a random direction.
        effect.transform.eulerAngles = new Vector3(0f, 0f, Mathf.Atan2(angleX, angleY) * 180f / Mathf.PI);
    }
}
