/*
 * Flies straight in the given direction until it touches an enemy, a stage wall or the
 * environment. It then optionally leaves an explosion and a banana peel at that spot and destroys
 * itself; if it hits nothing, it expires after timeToDisappear seconds. DefineParameters must run
 * after spawning: it stores the hit values, switches to the blue look, primes the projectile's own
 * damage collider and turns the object so that FixedUpdate's push along transform.right follows
 * the direction.
 */
using UnityEngine;

public class BananaProjectile : MonoBehaviour
{
    public float timeToDisappear = 5f;
    public GameObject bananaExplosionPrefab;
    public GameObject blueBananaExplosionPrefab;
    public GameObject bananaPeelPrefab;
    public SkillDamageCollider skillDamageCollider;
    public GameObject damageEffect;
    public SpriteRenderer bananaSpriteRenderer;
    public Sprite blueBananaSprite;
    public Rigidbody2D rigidBody;
    public float movingSpeed;

    bool shouldExplode;
    bool shouldLeaveBananaPeel;
    int skillDamage;
    float skillKnockback;
    float critChance;
    float bananaPeelCreateChance;
    float bananaPeelDuration;
    float bananaPeelBuffStrength;

    float elapsedTime;
    bool isBlueBanana;

    public void DefineParameters(Vector3 direction, int _skillDamage, float _skillKnockback, float _critChance, bool _shouldExplode, bool _shouldLeaveBananaPeel, float _bananaPeelCreateChance, float _bananaPeelDuration, float _bananaPeelBuffStrength, bool _isBlueBanana)
    {
        skillDamage = _skillDamage;
        skillKnockback = _skillKnockback;
        critChance = _critChance;
        shouldExplode = _shouldExplode;
        shouldLeaveBananaPeel = _shouldLeaveBananaPeel;
        bananaPeelCreateChance = _bananaPeelCreateChance;
        bananaPeelDuration = _bananaPeelDuration;
        bananaPeelBuffStrength = _bananaPeelBuffStrength;
        isBlueBanana = _isBlueBanana;

        if (isBlueBanana)
        {
            bananaSpriteRenderer.sprite = blueBananaSprite;
        }

        skillDamageCollider.SetAttributes(skillDamage, skillKnockback, critChance, damageEffect, true);

        // Atan2 gives the heading in radians, which is converted to degrees; a direction of (0, 1)
        // gives 90°, so transform.right points up.
        transform.transform.eulerAngles = new Vector3(0f, 0f, Mathf.Atan2(direction.y, direction.x) * 180 / Mathf.PI);
    }

    private void Update()
    {
        elapsedTime += Time.deltaTime;
        if (elapsedTime > timeToDisappear)
        {
            Destroy(gameObject);
        }
    }

    private void FixedUpdate()
    {
        // Velocity is reset every physics step, so the banana moves at a constant movingSpeed and
        // only the rotation set in DefineParameters steers it.
        rigidBody.velocity = movingSpeed * transform.right;
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        // Hits on anything with other tags, such as the player, are ignored and the banana flies
        // on.
        if (collision.CompareTag("Enemy") || collision.CompareTag("StageWall") || collision.CompareTag("Environment"))
        {
            // Both explosion kinds share the banana's damage and crit chance but double its
            // knockback, so 3 becomes 6.
            if (shouldExplode)
            {
                if (isBlueBanana)
                {
                    GameObject explostion = Instantiate(blueBananaExplosionPrefab, transform.position, Quaternion.identity);
                    explostion.GetComponent<SkillDamageCollider>().SetAttributes(skillDamage, skillKnockback * 2f, critChance, damageEffect, true);
                }
                else
                {
                    GameObject explostion = Instantiate(bananaExplosionPrefab, transform.position, Quaternion.identity);
                    explostion.GetComponent<SkillDamageCollider>().SetAttributes(skillDamage, skillKnockback * 2f, critChance, damageEffect, true);
                }
            }

            // A chance of 0.25 leaves a peel on about a quarter of impacts. The peel inherits the
            // lifetime, the buff strength and the blue look.
            if (shouldLeaveBananaPeel && UnityEngine.Random.Range(0f, 1f) <= bananaPeelCreateChance)
            {
                GameObject bananaPeel = Instantiate(bananaPeelPrefab, transform.position, Quaternion.identity);
                bananaPeel.GetComponent<BananaPeel>().DefineParameters(bananaPeelDuration, bananaPeelBuffStrength, isBlueBanana);
            }


            // Destroyed on every counted hit, so a banana never passes through an enemy.
            Destroy(gameObject);
        }

    }
}
