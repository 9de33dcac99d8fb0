/*
 * A bee enemy that runs hurt processing each frame and moves on every physics step, with no alert
 * or attack logic of its own.
 */
using UnityEngine;

public class BeeFieldEvent : FieldEvent
{
    void Awake()
    {
        InitializeEnemy();
    }

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        ProcessHurt();
    }

    /// <summary>
    /// Adds nothing to the base damage handling; every argument is passed through unchanged.
    /// </summary>
    public override void DoDamageToEnemy(int damage, float knockbackStrength, Vector2 damageOriginPosition, bool isCritical, GameObject weaponHitEffect, bool shouldHitEffectRotate, int skillID = -1, bool shouldNotRemoveDamageDebuffs = false, bool shouldNotDisplayDamageNumber = false)
    {
        base.DoDamageToEnemy(damage, knockbackStrength, damageOriginPosition, isCritical, weaponHitEffect, shouldHitEffectRotate, skillID, shouldNotRemoveDamageDebuffs, shouldNotDisplayDamageNumber);
    }

    private void FixedUpdate()
    {
        enemyMovement.Move();
    }
}
