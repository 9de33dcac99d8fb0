/*
 * Status effect that raises the Fisherman's movement speed by movementSpeedBonus and, on removal,
 * takes the same amount back and removes the boat. ApplyEffect must run first because it stores
 * the fisherman that RemoveEffect uses.
 */
using UnityEngine;

public class BoatVoyageBuff : StatusEffect
{
    public float movementSpeedBonus;

    Fisherman fisherman;

    public override void ApplyEffect(Character _target)
    {
        fisherman = StageManager.instance.player as Fisherman;

        fisherman.IncreaseStatus(StatName.MovementSpeed, movementSpeedBonus, false);
    }

    public override void RemoveEffect()
    {
        base.RemoveEffect();

        fisherman.DecreaseStatus(StatName.MovementSpeed, movementSpeedBonus);
        fisherman.RemoveBoat();
    }
}
