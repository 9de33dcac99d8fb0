/*
 * Skill that throws a single SewingJourneyHook toward the aim direction; while a hook exists,
 * further casts do nothing. Level-ups cut cooldown by 20% at level 2 and enable the destination
 * impact at 3. Level 4 raises the journey damage multiplier to 3, and level 5 doubles the impact
 * size and raises the multiplier to 4. The hook receives these values when it is spawned.
 */
using UnityEngine;

public class SewingJourney : CharacterSkill
{
    //Public Variables
    public GameObject skillPrefab;

    //Private Variables
    private bool isDestinationImpactActive;
    private float destinationImpactSizeMultiplier = 1f;
    /// <summary>
    /// This multiplies skill damage for the journey; 10 damage at multiplier 3 gives 30.
    /// </summary>
    private float journeyDamageMultiplier = 2;
    /// <summary>
    /// Unity's overloaded null check treats a destroyed hook as null, so a new hook can be thrown
    /// once the previous one is gone.
    /// </summary>
    private SewingJourneyHook currentHook;

    public override void LevelUpSkill()
    {
        base.LevelUpSkill();

        if (currentLevel == 2)
        {
            skillCooldown = skillCooldown - (skillCooldown * 0.2f);
            baseSkillCooldown = baseSkillCooldown - (baseSkillCooldown * 0.2f);
            skillCooldownWithoutTempBuffs = skillCooldownWithoutTempBuffs - (skillCooldownWithoutTempBuffs * 0.2f);
        }
        else if(currentLevel == 3)
        {
            isDestinationImpactActive = true;
        }
        else if(currentLevel == 4)
        {
            journeyDamageMultiplier = 3;
        }
        else if(currentLevel == 5)
        {
            destinationImpactSizeMultiplier = 2;
            journeyDamageMultiplier = 4;
        }
    }

    public override void ApplySkillEffect(Vector3 position, Vector3 direction, Transform characterTransform, float _critChance)
    {
        if (currentHook == null)
        {
            GameObject actualSkill = Instantiate(skillPrefab, position, Quaternion.identity);
            currentHook = actualSkill.GetComponent<SewingJourneyHook>();

            //Check if critical is predetermined
            float critChanceToChoose = _critChance;

            if (StageManager.instance.player.characterClass == CharacterClass.Seamstress)
            {
                Seamstress seamstress = (Seamstress)StageManager.instance.player;
                if (seamstress.IsCustomFittingActive())
                {
                    seamstress.SpendCustomFitting();

                    critChanceToChoose = 1;
                }
            }

            currentHook.DefineParameters(skillDamage, skillKnockback, critChanceToChoose, characterTransform, isDestinationImpactActive, destinationImpactSizeMultiplier, journeyDamageMultiplier);
            actualSkill.transform.eulerAngles = new Vector3(0, 0, Mathf.Atan2(direction.y, direction.x) * 180 / Mathf.PI);

            // Cooldown starts only when a hook was actually thrown.
            isInCooldown = true;
        }

    }
}
