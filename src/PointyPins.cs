/*
 * Skill that spawns a PointyPinsAttack at the character and passes it the options for the current
 * level. Levels add one use at 2, two extra side pins at 3 and bleeding at 4. At level 5 the last
 * use of each charge fires the ring of pins. Uses count down per cast; when they run out the count
 * is refilled and the skill enters cooldown.
 */
using UnityEngine;

public class PointyPins : CharacterSkill
{
    //Public Variables
    public GameObject skillPrefab;
    public float bleedingChance;

    //Private Variables
    private bool additionalPinsActivated;
    private bool isPinsAllAroundActive;
    private bool shouldCauseBleeding;

    public override void LevelUpSkill()
    {
        base.LevelUpSkill();

        if (currentLevel == 2)
        {
            IncreaseNumberOfUses(1);
        }
        else if(currentLevel == 3)
        {
            additionalPinsActivated = true;
        }
        else if(currentLevel == 4)
        {
            shouldCauseBleeding = true;
        }
    }

    public override void ApplySkillEffect(Vector3 position, Vector3 direction, Transform characterTransform, float _critChance)
    {
        GameObject actualSkill = Instantiate(skillPrefab, characterTransform.position, Quaternion.identity);
        PointyPinsAttack attackScript = actualSkill.GetComponent<PointyPinsAttack>();

        // currentNumberOfUses is read before the decrement below, so a value of 1 means this is
        // the final use before cooldown.
        if(currentLevel == 5)
        {
            if(currentNumberOfUses == 1)
            {
                isPinsAllAroundActive = true;
            }
            else
            {
                isPinsAllAroundActive = false;
            }
        }

        //Check if critical is predetermined
        float critChanceToChoose = _critChance;
        // A Custom Fitting charge on a Seamstress is spent here to make this cast a sure critical,
        // with chance 1.
        if (StageManager.instance.player.characterClass == CharacterClass.Seamstress)
        {
            Seamstress seamstress = (Seamstress)StageManager.instance.player;
            if (seamstress.IsCustomFittingActive())
            {
                seamstress.SpendCustomFitting();

                critChanceToChoose = 1;
            }
        }

        attackScript.DefineParameters(direction, skillDamage, skillKnockback, critChanceToChoose, characterTransform, shouldCauseBleeding, bleedingChance, additionalPinsActivated, isPinsAllAroundActive);
        currentNumberOfUses--;
        UpdateNumberOfUses(false);
        // The count is refilled before cooldown, so the next cycle starts with the full
        // numberOfUses.
        if (currentNumberOfUses <= 0)
        {
            currentNumberOfUses = numberOfUses;
            isInCooldown = true;
        }
    }
}
