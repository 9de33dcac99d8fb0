/*
 * Projectile that flies straight along its facing and explodes after timeToExplode seconds or on
 * touching a stage wall or environment collider. DefineParameters sets damage and turns it to face
 * the direction; FixedUpdate moves it and Update runs the fuse. Once isExploding is set, movement,
 * timing and further triggers all stop.
 */
using UnityEngine;

public class SuperCornProjectile : MonoBehaviour
{
    public Animator animator;
    public SkillDamageCollider skillDamageCollider;
    public GameObject damageEffect;
    public SoundEffectsManager soundEffectsManager;
    public float timeToExplode = 5;
    public float movingSpeed;

    private int skillDamage;
    private float skillKnockback;
    private float critChance;
    private float elapsedTime;
    private bool isExploding;

    public void DefineParameters(Vector3 direction, int _skillDamage, float _skillKnockback, float _critChance, int _skillID)
    {
        skillDamage = _skillDamage;
        skillKnockback = _skillKnockback;
        critChance = _critChance;
        skillDamageCollider.SetAttributes(skillDamage, skillKnockback, critChance, damageEffect, true);
        skillDamageCollider.skillID = _skillID;
        // Facing the direction makes transform.right point along it, which FixedUpdate uses to
        // move.
        transform.transform.eulerAngles = new Vector3(0, 0, Mathf.Atan2(direction.y, direction.x) * 180 / Mathf.PI);
        soundEffectsManager.PlaySound("event:/SFX/Player/Agriana/Corntling_chargeup_shot");
    }

    private void Update()
    {
        if (!isExploding)
        {
            // Uses scaled frame time, so a zero time scale also pauses the fuse.
            elapsedTime += Time.deltaTime;

            if (elapsedTime > timeToExplode)
            {
                animator.Play("Explode");
                soundEffectsManager.PlaySound("event:/SFX/Player/Agriana/Corntling_chargeup_explosion");
                // Rotation is cleared so the explosion animation plays unrotated.
                transform.transform.eulerAngles = new Vector3(0, 0, 0);
                isExploding = true;
            }
        }
    }

    private void FixedUpdate()
    {
        if (!isExploding)
        {
            transform.position += transform.right * movingSpeed * Time.fixedDeltaTime;
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (!isExploding)
        {
            if (collision.CompareTag("StageWall") || collision.CompareTag("Environment"))
            {
                soundEffectsManager.PlaySound("event:/SFX/Player/Agriana/Corntling_chargeup_explosion");
                animator.Play("Explode");
                // Setting the flag here also keeps the fuse from playing the explosion a second
                // time.
                isExploding = true;
            }
        }
    }
}
