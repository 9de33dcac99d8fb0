/*
 * Controls the charge and release of the spear Stress Test skill. After DefineParameters, Update
 * keeps the spawner just above the blacksmith and shrinks a circle indicator until the charge time
 * has passed, and then marks the skill as fully charged. StartAttack either starts the volley,
 * when fully charged, or cancels the charge. During a volley, Update aims at the crosshair or
 * mouse each frame and spawns SpearStressTestAttack strikes one delay apart. After one more delay
 * it calls FinishAttack. elapsedTime is shared: it times the charge first and then the spacing
 * between strikes.
 */
using UnityEngine;

public class SpearStressTestSpawner : MonoBehaviour
{
    public GameObject hanviltonChargedIndicator;
    public GameObject spearStressTestAttackPrefab;
    public Transform attackSpawnPoint;
    public Transform circleIndicator;
    public SoundEffectsManager soundEffectsManager;

    private StressTest skill;
    private float initialScale;
    private float elapsedTime;
    private bool isFullyCharged;
    private float chargeDuration;
    Blacksmith blacksmith;
    private int skillDamage;
    private float skillKnockback;
    private float critChance;
    private bool isAttacking;
    private int attackAmount;
    private int attacksPerformed;
    private float spearAttackDelay;
    private Spear spear;

    private void OnDestroy()
    {
        soundEffectsManager.StopLoopSound();
    }

    private void OnDisable()
    {
        soundEffectsManager.StopLoopSound();
    }

    public void DefineParameters(StressTest _skill, Spear weapon, Blacksmith _blacksmith, int _skillDamage, float _skillKnockback, float _critChance, float _preparationDuration, int _attackAmount, float _spearAttackDelay)
    {
        skill = _skill;
        blacksmith = _blacksmith;
        chargeDuration = _preparationDuration;
        // Only the x scale is stored; the shrink uses it for both x and y.
        initialScale = circleIndicator.localScale.x;
        spear = weapon;
        elapsedTime = 0;

        skillDamage = _skillDamage;
        skillKnockback = _skillKnockback;
        // The spear's crit bonus is added once, when the spawner is set up.
        critChance = _critChance + spear.GetCritChanceBonus();
        attackAmount = _attackAmount;
        spearAttackDelay = _spearAttackDelay;
        soundEffectsManager.PlayLoopSound("event:/SFX/Player/Axel/Charge_Up");
    }

    private void Update()
    {
        // Follows the blacksmith every frame, 0.16 units above it, and keeps its own z.
        transform.position = new Vector3(blacksmith.transform.position.x, blacksmith.transform.position.y + 0.16f, transform.position.z);

        if (!isAttacking)
        {
            if (!isFullyCharged)
            {
                elapsedTime = elapsedTime + Time.deltaTime;
                // Mathf.Lerp clamps t to 0..1, so the circle shrinks steadily to 0. With a
                // 2-second charge it is at half size after 1 second.
                float newScale = Mathf.Lerp(initialScale, 0, elapsedTime / chargeDuration);
                circleIndicator.localScale = new Vector3(newScale, newScale, circleIndicator.localScale.z);

                // When the charge is done, the skill is told it is fully charged, the circle is
                // swapped for the charged indicator, and the loop sound gives way to a single
                // charge sound.
                if (elapsedTime > chargeDuration)
                {
                    elapsedTime = 0;
                    isFullyCharged = true;
                    skill.SetFullyChargedStatus(true);
                    circleIndicator.gameObject.SetActive(false);
                    Instantiate(hanviltonChargedIndicator, blacksmith.transform.position, Quaternion.identity);
                    soundEffectsManager.StopLoopSound();
                    soundEffectsManager.PlaySound("event:/SFX/Player/Axel/1st_Charge");
                }
            }
        }
        else
        {
            Vector3 direction;
            if (StageManager.instance.IsCharacterBeingControlledByGamedpad())
            {
                direction = StageManager.instance.GetCrosshairPosition();
            }
            else
            {
                // The mouse's screen position is turned into a world point to aim at.
                direction = StageManager.instance.mainCamera.ScreenToWorldPoint(UnityEngine.InputSystem.Mouse.current.position.ReadValue());
            }

            Vector3 newDir = direction - transform.position;
            newDir = newDir.normalized;
            // Only x and y go into Atan2, so the z part of the aim vector does not change the
            // angle.
            transform.eulerAngles = new Vector3(0, 0, Mathf.Atan2(newDir.y, newDir.x) * 180 / Mathf.PI);

            // StartAttack has already spawned the first strike. For example, with attackAmount 3
            // and a delay of 0.2, strikes come at about 0, 0.2 and 0.4 seconds, and the attack
            // finishes at about 0.6.
            if (attacksPerformed < attackAmount)
            {
                elapsedTime = elapsedTime + Time.deltaTime;
                if (elapsedTime > spearAttackDelay)
                {
                    elapsedTime = 0;
                    SpawnSpearAttack(transform.eulerAngles.z);
                    attacksPerformed++;
                }
            }
            else
            {
                // After the last strike it waits one more delay before finishing.
                elapsedTime = elapsedTime + Time.deltaTime;
                if (elapsedTime > spearAttackDelay)
                {
                    FinishAttack();
                }
            }
        }
    }

    public void StartAttack()
    {
        // The volley starts only when the skill is fully charged. Releasing early goes to the else
        // branch, which ends the charge and destroys the spawner.
        if (isFullyCharged)
        {
            elapsedTime = 0f;
            isAttacking = true;
            Vector3 direction;
            if (StageManager.instance.IsCharacterBeingControlledByGamedpad())
            {
                direction = StageManager.instance.GetCrosshairPosition();
            }
            else
            {
                direction = StageManager.instance.mainCamera.ScreenToWorldPoint(UnityEngine.InputSystem.Mouse.current.position.ReadValue());
            }

            Vector3 newDir = direction - transform.position;
            newDir = newDir.normalized;
            transform.eulerAngles = new Vector3(0, 0, Mathf.Atan2(newDir.y, newDir.x) * 180 / Mathf.PI);

            blacksmith.InitiateSpearStressTest(this);
            skill.SetFullyChargedStatus(false);
            // The first strike spawns right away and counts toward attackAmount; the skill's
            // cooldown starts here.
            SpawnSpearAttack(transform.eulerAngles.z);
            attacksPerformed++;
            skill.isInCooldown = true;
        }
        else
        {        
            soundEffectsManager.StopLoopSound();
            blacksmith.ReleasedStressTestCharge();
            skill.SetFullyChargedStatus(false);
            Destroy(gameObject);
        }
    }

    private void SpawnSpearAttack(float angle)
    {
        SpearStressTestAttack attack = Instantiate(spearStressTestAttackPrefab, attackSpawnPoint.position, Quaternion.identity).GetComponent<SpearStressTestAttack>();
        attack.transform.eulerAngles = new Vector3(0, 0, angle);
        attack.DefineParameters(skillDamage, skillKnockback, critChance, spear.GetCurrentElementalAugment());
    }

    public void ResetCharge()
    {
        skill.SetFullyChargedStatus(false);
        blacksmith.ReleasedStressTestCharge();
        soundEffectsManager.StopLoopSound();
        Destroy(gameObject);
    }

    public void FinishAttack()
    {
        // Tells the blacksmith the Stress Test is over, then removes the spawner.
        blacksmith.FinishSpearStressTest();
        Destroy(gameObject);
    }
}
