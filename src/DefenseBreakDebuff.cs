/*
 * A status effect asset that makes an enemy take more damage by effectStrength while active and
 * shows an effect that follows the enemy. RemoveEffect subtracts the same field, so effectStrength
 * must not change between apply and remove, or the enemy keeps a leftover bonus.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "DefenseBreakDebuff", menuName = "Game/StatusEffect/DefenseBreakDebuff")]
public class DefenseBreakDebuff : StatusEffect
{
    public float effectStrength = 0.1f;

    public GameObject defBreakEffectPrefab;

    private GameObject defBreakEffect;
    public override void ApplyEffect(Enemy _target)
    {
        base.ApplyEffect(_target);
        defBreakEffect = Instantiate(defBreakEffectPrefab, target.transform.position, Quaternion.identity);
        // Parenting the effect to the enemy makes it move with the enemy, and it is destroyed
        // explicitly when the effect is removed.
        defBreakEffect.transform.parent = target.transform;
        target.IncreaseDamageReceivedBonus(effectStrength);
    }
    
    public override void RemoveEffect()
    {
        base.RemoveEffect();
        Destroy(defBreakEffect);
        target.DecreaseDamageReceivedBonus(effectStrength);
    }
}
