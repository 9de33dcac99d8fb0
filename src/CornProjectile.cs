/*
 * Moves a projectile along its facing at a fixed speed and removes it after a time limit or on its
 * first contact with an enemy, wall or environment trigger. On contact it may roll to spawn one
 * popcorn projectile. The popcorn lands at a random angle on a circle of radius popcornRange
 * around the impact point, gets double damage and no knockback, and the stage popcorn counter is
 * increased.
 */
using UnityEngine;

public class CornProjectile : MonoBehaviour
{
    public GameObject popcornProjectilePrefab;
    public SkillDamageCollider skillDamageCollider;
    public GameObject damageEffect;
    public SoundEffectsManager soundEffectsManager;
    public Rigidbody2D rigidBody;
    public float movingSpeed;
    public float timeToDisappear = 5.0f;

    //Statistics
    private bool shouldCreatePopcorn;
    private int skillDamage;
    private float skillKnockback;
    private float critChance;
    private float popcornCreateChance;
    private float popcornRange;
    private float popcornThrownDuration;

    private float elapsedTime;

    public void DefineParameters(Vector3 direction, int _skillDamage, float _skillKnockback, float _critChance, bool _shouldCreatePopcorn, float _popcornCreateChance, float _popcornRange, float _popcornThrownDuration)
    {
        skillDamage = _skillDamage;
        skillKnockback = _skillKnockback;
        critChance = _critChance;
        shouldCreatePopcorn = _shouldCreatePopcorn;
        popcornCreateChance = _popcornCreateChance;
        popcornRange = _popcornRange;
        popcornThrownDuration = _popcornThrownDuration;

        skillDamageCollider.SetAttributes(skillDamage, skillKnockback, critChance, damageEffect, true);

        // Rotating so the local right axis points along the direction is what lets FixedUpdate
        // drive the projectile with transform.right.
        transform.transform.eulerAngles = new Vector3(0.0f, 0.0f, Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg);

        soundEffectsManager.PlaySound("event:/SFX/Player/Agriana/Corntling_shot");
    }

    // Update is called once per frame
    void Update()
    {
        elapsedTime += Time.deltaTime;

        if (elapsedTime > timeToDisappear)
        {
            Destroy(gameObject);
        }
    }

    void FixedUpdate()
    {
        // Velocity is reassigned every physics step, so the speed stays constant whatever else
        // pushes the body.
        rigidBody.velocity = movingSpeed * transform.right;
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Enemy") || collision.CompareTag("StageWall") || collision.CompareTag("Environment"))
        {
            // Random.Range with floats includes both ends, so a chance of 0.25 succeeds on rolls
            // up to 0.25; a chance of 1 always spawns popcorn.
            if (shouldCreatePopcorn && Random.Range(0.0f, 1.0f) <= popcornCreateChance)
            {
                SummonPopcorn();
            }

            // Destruction happens on contact whether or not popcorn spawned, so each projectile
            // hits at most once.
            Object.Destroy(gameObject);
        }
    }

    protected void SummonPopcorn()
    {
        //Calculate angle
        float y = Random.Range(-1.0f, 1.0f);
        float x = Random.Range(-1.0f, 1.0f);
        // This value holds the angle in degrees; a pair like x 0, y 1 gives 90.
        float resultingInRadians = Mathf.Atan2(y, x) * Mathf.Rad2Deg;

        PopcornProjectile firstResult = Instantiate(popcornProjectilePrefab, transform.position, Quaternion.identity).GetComponent<PopcornProjectile>();
        // Converting back to radians places the target popcornRange units from the impact point;
        // 90 degrees with range 2 gives (x, y + 2).
        Vector3 firstResultPosition = new Vector3(transform.position.x + (Mathf.Cos(resultingInRadians * Mathf.Deg2Rad) * popcornRange), transform.position.y + (Mathf.Sin(resultingInRadians * Mathf.Deg2Rad) * popcornRange), 0.0f);
        // Damage is doubled, so skillDamage 10 gives 20.
        firstResult.DefineParameters(firstResultPosition, popcornThrownDuration, skillDamage * 2, 0, critChance);
        (StageStatsManager.instance as FarmerStageStatsManager).IncreaseAmountOfPopcornPopped(1);
    }
}
