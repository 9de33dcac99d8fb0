/*
 * Character skill that electrocutes the connecting threads lying near the character. CanUseSkill
 * and ApplySkillEffect both query the PlayerObject layer within skillRange, and only colliders
 * tagged ConnectingThread are electrocuted. Each thread receives the damage, duration and delay,
 * the lightning flags unlocked by level, and any Static Energy stun. LevelUpSkill changes the
 * duration, delay and flags, which take effect on the next use.
 */
using UnityEngine;

public class ShockingThreads : CharacterSkill
{
    public float skillRange;
    public float skillDuration;
    public GameObject damageEffect;
    public float eletrocuteDelay;

    private bool callLightningOnNeedles = false;
    private bool callSuperLightning = false;

    public override void LevelUpSkill()
    {
        base.LevelUpSkill();

        if (currentLevel == 2)
        {
            //Increase Duration of Damage by 2 seconds
            skillDuration += 2f;
        }
        else if (currentLevel == 3)
        {
            //Learn how to Call Lightning Bolt on Needles
            callLightningOnNeedles = true;
        }
        else if (currentLevel == 4)
        {
            //Reduce Eletrocude Time by 50%
            eletrocuteDelay = eletrocuteDelay / 2;
        }
        else if (currentLevel == 5)
        {
            //Learn how to do Super Lightning Bolt when eletrocuting a thread
            callSuperLightning = true;
        }
    }

    /// <summary>
    /// Usable only when at least one PlayerObject-layer collider is in range. The tag is not
    /// checked here, so any object on that layer in range lets this pass.
    /// </summary>
    public override bool CanUseSkill(Transform characterTransform)
    {
        Collider2D[] _nearbyColliders = Physics2D.OverlapCircleAll(characterTransform.position, skillRange, LayerMask.GetMask("PlayerObject"));

        if (_nearbyColliders.Length == 0)
        {
            return false;
        }

        return true;
    }

    public override void ApplySkillEffect(Vector3 position, Vector3 direction, Transform characterTransform, float _critChance)
    {
        float currentCritChance = _critChance;

        // Custom Fitting is spent before the range query, so it is consumed whether or not
        // anything is in range, turning this use into a guaranteed crit.
        if (StageManager.instance.player.characterClass == CharacterClass.Seamstress)
        {
            Seamstress _seamstress = StageManager.instance.player as Seamstress;

            if (_seamstress.IsCustomFittingActive())
            {
                _seamstress.SpendCustomFitting();

                currentCritChance = 1;
            }
        }

        Collider2D[] _nearbyColliders = Physics2D.OverlapCircleAll(characterTransform.position, skillRange, LayerMask.GetMask("PlayerObject"));

        if (_nearbyColliders.Length > 0)
        {
            Seamstress _seamstress = StageManager.instance.player.GetComponent<Seamstress>();

            bool _hasStaticEnergy = false;
            float _stunChance = 0;

            if (_seamstress != null && _seamstress.IsStaticEnergyLearned())
            {
                _hasStaticEnergy = true;

                // Stun chance by Static Energy level is 0.3, 0.4 or 0.5 for levels 1 to 3, and 0
                // otherwise.
                switch (_seamstress.GetStaticEnergyLevel())
                {
                    case 1:
                        _stunChance = 0.3f;
                        break;

                    case 2:
                        _stunChance = 0.4f;
                        break;

                    case 3:
                        _stunChance = 0.5f;
                        break;
                }
            }

            for (int i = 0; i < _nearbyColliders.Length; i++)
            {
                if (_nearbyColliders[i].CompareTag("ConnectingThread"))
                {
                    _nearbyColliders[i].GetComponent<ConnectingThread>().EletrocudeThread(skillDamage, currentCritChance,
                        damageEffect, skillDuration, eletrocuteDelay, callLightningOnNeedles, callSuperLightning, _hasStaticEnergy, _stunChance, skillID);
                }
            }

            // Cooldown starts whenever any PlayerObject collider is in range, even if none of them
            // carried the ConnectingThread tag.
            isInCooldown = true;
        }
    }

}
