/*
 * Buff area that applies its status effects to the player on entry and, when enabled, raises the
 * damage of sculptor statues inside it. Effects in buffEffects stay on after the player leaves,
 * while effects in onlyInsideAreaBuffEffects are removed on exit. Statues get the same strength
 * added on entry and subtracted on exit.
 */
using UnityEngine;

public class StatueBuffAreaCollider : BuffAreaCollider
{
    public enum StatueBuffType
    {
        DamageBuff
    }

    private StatueBuffType statueBuffType;
    private float statueBuffStrength;
    private bool shouldBuffStatues;

    /// <summary>
    /// Sets the base effect first and then the statue options; if the strength changes while a
    /// statue is inside, its exit subtracts a different amount than its entry added.
    /// </summary>
    public void SetStatusEffect(StatusEffect effect, bool isOnlyActiveInsideArea, bool _shouldBuffStatues, StatueBuffType _statueBuffType
    , float _statueBuffStrength)
    {
        SetStatusEffect(effect, isOnlyActiveInsideArea);
        shouldBuffStatues = _shouldBuffStatues;
        statueBuffType = _statueBuffType;
        statueBuffStrength = _statueBuffStrength;
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Player"))
        {
            // The player object is expected to carry a Character component, which every effect in
            // both lists is applied to.
            Character collidedCharacter = collision.GetComponent<Character>();
            for (int i = 0; i < buffEffects.Count; i++)
            {
                StatusEffect effect = buffEffects[i];
                collidedCharacter.ApplyStatusEffect(effect);
            }
            for (int i = 0; i < onlyInsideAreaBuffEffects.Count; i++)
            {
                StatusEffect effect = onlyInsideAreaBuffEffects[i];
                collidedCharacter.ApplyStatusEffect(effect);
            }
        }

        // Statue handling is independent of the player branch and runs only when statue buffing
        // was enabled through this extended SetStatusEffect.
        if (shouldBuffStatues && collision.CompareTag("Statue"))
        {
            SculptorStatue collidedStatue = collision.GetComponent<SculptorStatue>();
            BuffStatue(collidedStatue);
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.CompareTag("Player"))
        {
            Character collidedCharacter = collision.GetComponent<Character>();

            for (int i = 0; i < onlyInsideAreaBuffEffects.Count; i++)
            {
                StatusEffect effect = onlyInsideAreaBuffEffects[i];
                collidedCharacter.RemoveStatusEffect(effect);
            }
        }

        if (shouldBuffStatues && collision.CompareTag("Statue"))
        {
            SculptorStatue collidedStatue = collision.GetComponent<SculptorStatue>();
            RemoveBuffFromStatue(collidedStatue);
        }
    }

    private void BuffStatue(SculptorStatue statue)
    {
        if (statueBuffType == StatueBuffType.DamageBuff)
        {
            statue.IncreaseStatueDamage(statueBuffStrength);
        }
    }

    private void RemoveBuffFromStatue(SculptorStatue statue)
    {
        if(statueBuffType == StatueBuffType.DamageBuff)
        {
            statue.DecreaseStatueDamage(statueBuffStrength);
        }
    }
}
