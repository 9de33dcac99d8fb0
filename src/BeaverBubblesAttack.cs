/*
 * Splash attack spawned by BeaverBubbles. DefineParameters gives the same damage, knockback, crit
 * and skill ID to all three damage colliders, and picks the Level2 or Level3 animation from the
 * splash level, leaving the default state for any other value. SpawnBubbles creates one
 * BeaverBubble per requested bubble at the matching spawn point.
 */
using System.Collections.Generic;
using UnityEngine;

public class BeaverBubblesAttack : MonoBehaviour
{

    public SkillDamageCollider skillDamageCollider;
    public SkillDamageCollider skillDamageColliderLevel2;
    public SkillDamageCollider skillDamageColliderLevel3;
    public GameObject damageEffect;
    public SoundEffectsManager soundEffectsManager;
    public GameObject bubblePrefab;
    /// <summary>
    /// Must hold at least bubbleAmount points (up to 8 from BeaverBubbles), since SpawnBubbles
    /// indexes it directly.
    /// </summary>
    public List<Transform> bubbleSpawnPoints = new List<Transform>();

    public Animator animator;

    private float attackDuration = 0.1f;
    private float fullDuration = 1;
    private float elapsedTime;
    private int skillDamage;
    private float skillKnockback;
    private float critChance;
    private int bubbleAmount;
    private float bubbleSizeMultiplier;
    private int skillID;

    // Start is called before the first frame update
    void Start()
    {

    }

    public void DefineParameters(int _skillDamage, float _skillKnockback, float _critChance, int _bubbleAmount, float _bubbleSizeMultiplier, int waterSplashLevel, int _skillID)
    {
        skillDamage = _skillDamage;
        skillKnockback = _skillKnockback;
        critChance = _critChance;
        bubbleAmount = _bubbleAmount;
        bubbleSizeMultiplier = _bubbleSizeMultiplier;
        skillID = _skillID;
        skillDamageCollider.SetAttributes(skillDamage, skillKnockback, critChance, damageEffect, true);
        skillDamageColliderLevel2.SetAttributes(skillDamage, skillKnockback, critChance, damageEffect, true);
        skillDamageColliderLevel3.SetAttributes(skillDamage, skillKnockback, critChance, damageEffect, true);
        skillDamageCollider.skillID = skillID;
        skillDamageColliderLevel2.skillID = skillID;
        skillDamageColliderLevel3.skillID = skillID;

        if(waterSplashLevel == 2)
        {
            animator.Play("Level2");
        }
        else if(waterSplashLevel == 3)
        {
            animator.Play("Level3");
        }
    }

    private void SpawnBubbles()
    {
        for (int i = 0; i < bubbleAmount; i++)
        {
            BeaverBubble skillObject = Instantiate(bubblePrefab,
                bubbleSpawnPoints[i].position, Quaternion.identity).GetComponent<BeaverBubble>();
            if(bubbleSizeMultiplier > 1)
            {
                // Each bubble's explosion deals double the splash damage, e.g. 10 becomes 20; a
                // size multiplier above 1 (level 4 onward) also raises its knockback to 1.5 and
                // enlarges the explosion.
                skillObject.DefineParameters(skillDamage * 2, 1.5f, critChance, damageEffect, true, skillID);
            }
            else
            {
                skillObject.DefineParameters(skillDamage * 2, 1, critChance, damageEffect, false, skillID);
            }
            // Scales the bubble body itself; the 1.5 explosion scale is applied separately in
            // BurstBubble.
            skillObject.transform.localScale *= bubbleSizeMultiplier;
        }
    }
}
