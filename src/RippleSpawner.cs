/*
 * Spawns rippleAmount BurstAttack ripples at its own position, one per interval, and then destroys
 * itself. DefineParameters should run before the first interval passes, otherwise damage and skill
 * ID keep their default values.
 */
using UnityEngine;

public class RippleSpawner : MonoBehaviour
{
    public GameObject ripplePrefab;

    public float timeBetweenRipples;

    public int rippleAmount;

    private int rippleDamage;

    private float elapsedTime;

    private int currentRipples;

    private int skillID;

    public void DefineParameters(int _rippleDamage, int _rippleAmount , float _timeBetweenRipples, int _skillID)
    {
        rippleDamage = _rippleDamage;
        rippleAmount = _rippleAmount;
        timeBetweenRipples = _timeBetweenRipples;
        skillID = _skillID;
    }

    private void Update()
    {
        elapsedTime += Time.deltaTime;

        if (elapsedTime > timeBetweenRipples)
        {
            // Resetting to zero drops any overshoot, so with 0.5 s spacing the ripples land just
            // after 0.5, 1.0 and 1.5 s.
            elapsedTime = 0;

            GameObject ripple = Instantiate(ripplePrefab, transform.position, Quaternion.identity);
            BurstAttack attack = ripple.GetComponent<BurstAttack>();
            attack.DefineParameters(rippleDamage, 0, StageManager.instance.player.GetPlayerCritChance());
            attack.skillDamageCollider.skillID = skillID;

            currentRipples++;

            // The count is checked only after spawning, so one ripple still appears even when
            // rippleAmount is zero.
            if(currentRipples >= rippleAmount)
            {
                Destroy(gameObject);
            }
        }
    }
}
