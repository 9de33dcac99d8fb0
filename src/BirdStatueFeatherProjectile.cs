/*
 * A feather shot that flies straight along its own right axis for one second, then stops and plays
 * its Destroy animation. DefineParameters sets its rotation and hands the damage stats to its
 * damage collider; until then the feather does not move. At max level it also spawns an explosion
 * where it stopped.
 */
using UnityEngine;

public class BirdStatueFeatherProjectile : MonoBehaviour
{
    public GameObject explosionPrefab;
    public Animator animator;
    public SkillDamageCollider skillDamageCollider;
    public int movingSpeed;

    /// <summary>
    /// Flight time in seconds before the feather stops.
    /// </summary>
    float timeUntilDestroy = 1f;

    bool isMaxLevel;
    int skillDamage;
    float skillKnockback;
    float critChance;
    GameObject damageEffect;
    bool isMoving;
    float elapsedTime;

    public void DefineParameters(int _skillDamage, float _skillKnockback, float _critChance, bool _isMaxLevel, GameObject _damageEffect, float angle)
    {
        skillDamage = _skillDamage;
        skillKnockback = _skillKnockback;
        critChance = _critChance;
        damageEffect = _damageEffect;
        isMaxLevel = _isMaxLevel;
        // Rotating around z turns transform.right, which FixedUpdate moves along, into the firing
        // direction.
        transform.localEulerAngles = new Vector3(0f, 0f, angle);
        skillDamageCollider.SetAttributes(skillDamage, skillKnockback, critChance, damageEffect, true);

        isMoving = true;
    }

    void Update()
    {
        if (isMoving)
        {
            elapsedTime += Time.deltaTime;

            if(elapsedTime > timeUntilDestroy)
            {
                isMoving = false;
                animator.Play("Destroy");

                if (isMaxLevel)
                {
                    SkillDamageCollider explosion = Instantiate(explosionPrefab, transform.position, Quaternion.identity).GetComponent<SkillDamageCollider>();
                    explosion.SetAttributes(skillDamage, skillKnockback, critChance, damageEffect);
                    // Copying the skill ID credits explosion hits to the same skill as the
                    // feather.
                    explosion.skillID = skillDamageCollider.skillID;
                }
            }
        }
    }

    void FixedUpdate()
    {
        if (isMoving)
        {
            // Moving in FixedUpdate with fixedDeltaTime makes the distance per second equal
            // movingSpeed at any frame rate.
            transform.position += movingSpeed * Time.fixedDeltaTime * transform.right;
        }
    }

}
