/*
 * A timed bubble that stores damage values from DefineParameters and, when BurstBubble runs,
 * spawns an explosion carrying them and removes itself. Update counts up to timeToDisappear and
 * then requests the End animation state.
 */
using UnityEngine;

public class BeaverBubble : MonoBehaviour
{
    public GameObject explosionPrefab;
    public Transform explosionSpawnPoint;
    public float timeToDisappear = 20f;
    public Animator animator;
    public SoundEffectsManager soundEffectsManager;
    private GameObject damageEffect;
    private int bubbleDamage;
    private float bubbleKnockback;
    private float bubbleCritChance;
    private float elapsedTime;
    private bool isEnding;
    private bool isBubbleIncreased;
    private int skillID;

    // Update is called once per frame
    private void Update()
    {
        if (!isEnding)
        {
            elapsedTime += Time.deltaTime;
            if (elapsedTime > timeToDisappear)
            {
                animator.Play("End");
            }
        }
    }

    /// <summary>
    /// Values are only stored here; they reach a damage collider when BurstBubble spawns the
    /// explosion.
    /// </summary>
    public void DefineParameters(int damage, float knockbackStrength, float critChance, GameObject _damageEffect, bool _isBubbleIncreased, int _skillID)
    {
        bubbleDamage = damage;
        bubbleKnockback = knockbackStrength;
        bubbleCritChance = critChance;
        skillID = _skillID;
        isBubbleIncreased = _isBubbleIncreased;
        damageEffect = _damageEffect;
    }

    public void BurstBubble()
    {
        soundEffectsManager.PlaySound("event:/SFX/Player/Axel/Bubble_Pop");
        SkillDamageCollider skillDamage = Instantiate(explosionPrefab, explosionSpawnPoint.transform.position, Quaternion.identity).GetComponent<SkillDamageCollider>();
        // Copies the stored values and skill ID onto the explosion's collider, so its hits use
        // this bubble's numbers.
        skillDamage.SetAttributes(bubbleDamage, bubbleKnockback, bubbleCritChance, damageEffect, true);
        skillDamage.skillID = skillID;

        // Enlarged bubbles make a 1.5 times wider explosion, e.g. a scale of 1 becomes 1.5.
        if (isBubbleIncreased)
        {
            skillDamage.transform.localScale *= 1.5f;
        }

        Destroy(gameObject);
    }
}
