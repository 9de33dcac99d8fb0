/*
 * A status effect that lowers the target's damage-received bonus by 0.5 and raises its movement
 * speed by 0.5, and attaches two visuals to it. RemoveEffect applies the opposite changes and
 * destroys the visuals. Unlike base effects, ApplyEffect sets target itself without calling the
 * base method.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "MaligdrumBuff", menuName = "Player/StatusEffect/MaligdrumBuff")]
public class MaligdrumBuff : StatusEffect
{
   public GameObject movSpeedBuffEffectPrefab;
   public GameObject shieldBuffEffectPrefab;

   private GameObject movSpeedBuffEffect;
   private GameObject shieldBuffEffect;

   public override void ApplyEffect(Enemy _target)
   {
      target = _target;

      target.DecreaseDamageReceivedBonus(0.5f);
      target.IncreaseStatus(StatName.MovementSpeed, 0.5f);

      movSpeedBuffEffect = Instantiate(movSpeedBuffEffectPrefab, target.transform.position, Quaternion.identity);
      // Parenting to the target makes the visual follow the enemy as it moves.
      movSpeedBuffEffect.transform.parent = target.transform;
      shieldBuffEffect = Instantiate(shieldBuffEffectPrefab, target.transform.position, Quaternion.identity);
      shieldBuffEffect.transform.parent = target.transform;
   }

   public override void RemoveEffect()
   {
      // Uses the target and visuals stored by the last ApplyEffect call on this instance.
      target.IncreaseDamageReceivedBonus(0.5f);
      target.DecreaseStatus(StatName.MovementSpeed, 0.5f);

      Destroy(movSpeedBuffEffect);
      Destroy(shieldBuffEffect);
   }
}
