/*
 * Tracks a character's active status effects, ticking them every frame and removing and undoing
 * those that finish, and owns at most one shield object. Applying an effect whose name is already
 * active refreshes the existing one instead of stacking. Otherwise a copy is instantiated, applied
 * and shown in the UI. Initialize must set the character before any effect or shield is applied.
 */
using System.Collections.Generic;
using UnityEngine;

public class CharacterStatusEffectManager : MonoBehaviour
{
    public List<StatusEffect> currentStatusEffects = new List<StatusEffect>();
    protected Character character;

    public bool isShielded;
    private GameObject currentShieldObject;

    public void Initialize(Character _character)
    {
        character = _character;
    }

    void Update()
    {
        ProcessEffectsDurations();
    }

    #region STATUS EFFECTS

    public void ProcessEffectsDurations()
    {
        // Iterating backward keeps RemoveAt from skipping the element after a removed one.
        for (int i = currentStatusEffects.Count - 1; i >= 0; i--)
        {
            currentStatusEffects[i].ProcessEffectTime();

            if (currentStatusEffects[i].HasEffectFinished())
            {
                // Only effects with a UI prefab got a UI entry, so removal checks the same
                // condition.
                if(currentStatusEffects[i].effectUiprefab != null)
                {
                    GameplayUIManager.instance.RemoveStatusEffectUI(currentStatusEffects[i].effectName);
                }
                currentStatusEffects[i].RemoveEffect();
                currentStatusEffects.RemoveAt(i); // Remove o efeito da lista após expirar
            }
        }
    }

    public void ApplyStatusEffect(StatusEffect _statusEffect)
    {
        bool statusEffectExistsOnCharacter = false;
        foreach (StatusEffect effect in currentStatusEffects)
        {
            if (effect.effectName == _statusEffect.effectName) // Se já tiver o mesmo efeito ativo
            {
                statusEffectExistsOnCharacter = true;
                // The existing instance takes the new values and keeps ticking; no new copy or UI
                // entry is made.
                effect.RefreshStatusEffect(_statusEffect);
                break;
            }
        }

        if (!statusEffectExistsOnCharacter) // Se o efeito não estiver no personagem, adiciona o efeito
        {
            // Timers run on a per-character copy, leaving the passed effect untouched.
            StatusEffect statusEffect = Instantiate(_statusEffect);
            currentStatusEffects.Add(statusEffect); //Adiciona o debuff no player para ele rodar o tempo
            statusEffect.ApplyEffect(character); //Aplica o efeito
            if (statusEffect.effectUiprefab != null)
            {
                GameplayUIManager.instance.AddStatusEffectUI(statusEffect.effectUiprefab);
            }
        }
    }

    /// <summary>
    /// Removes only the first match found scanning backward; ApplyStatusEffect keeps names unique,
    /// so normally at most one exists.
    /// </summary>
    public void RemoveStatusEffect(string statusEffectName)
    {
        for (int i = currentStatusEffects.Count - 1; i >= 0; i--)
        {
            if (currentStatusEffects[i].effectName == statusEffectName)
            {
                if (currentStatusEffects[i].effectUiprefab != null)
                {
                    GameplayUIManager.instance.RemoveStatusEffectUI(statusEffectName);
                }
                currentStatusEffects[i].RemoveEffect();
                currentStatusEffects.RemoveAt(i);
                return;
            }
        }
    }

    /// <summary>
    /// Removes every active effect whose name appears in the list; names not active are ignored.
    /// The break is needed because the element at i is gone after RemoveAt.
    /// </summary>
    public void RemoveStatusEffects(List<string> statusEffectNames)
    {
        for (int i = currentStatusEffects.Count - 1; i >= 0; i--)
        {
            for (int j = 0; j < statusEffectNames.Count; j++)
            {
                if (currentStatusEffects[i].effectName == statusEffectNames[j]) // Se já tiver o mesmo efeito ativo
                {
                    if (currentStatusEffects[i].effectUiprefab != null)
                    {
                        GameplayUIManager.instance.RemoveStatusEffectUI(statusEffectNames[j]);
                    }
                    currentStatusEffects[i].RemoveEffect();
                    currentStatusEffects.RemoveAt(i);
                    break;
                }
            }
        }
    }
    #endregion

    #region SHIELD
    /// <summary>
    /// A second activation while shielded is ignored, keeping the first shield. The shield is
    /// parented to the character so it follows it.
    /// </summary>
    public void ActivateShield(GameObject shieldPrefab)
    {
        if (isShielded)
        {
            return;
        }

        currentShieldObject = Instantiate(shieldPrefab, character.transform);

        isShielded = true;
    }

    public void RemoveShield()
    {
        if (!isShielded)
        {
            return;
        }

        isShielded = false;

        Destroy(currentShieldObject);
        currentShieldObject = null;
    }
    #endregion

    /// <summary>
    /// Returns the first active effect with that name, or null when none is active.
    /// </summary>
    public StatusEffect GetApplyedStatusEffect(string effectName)
    {
        foreach (StatusEffect effect in currentStatusEffects)
        {
            if (effect.effectName == effectName)
            {
                return effect;
            }
        }

        return null;
    }
}
