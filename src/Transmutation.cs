/*
 * Places a transmutation circle at a fixed distance from the character along the aim direction,
 * scaled by level. It passes the circle damage, crit (plus the Alchemist's vengeful strike bonus
 * when active), the conversion bonus and whether materials are converted. Each cast adds Mercury
 * to the Alchemist's concoction and always starts cooldown.
 */
using UnityEngine;

public class Transmutation : CharacterSkill
{
    public GameObject skillPrefab;
    private float skillSizeMultiplier = 1;

    public float skillRange;

    public float conversionBonus;//Amount that will be multiplied
    private bool affectsMaterials;

    private Alchemist alchemist;

    public override void InitializeSkill(CharacterStatusEffectManager statusEffectManager)
    {
        base.InitializeSkill(statusEffectManager);

        alchemist = StageManager.instance.player as Alchemist;
    }

    public override void LevelUpSkill()
    {
        base.LevelUpSkill();
        // Level 4 is the only step that enables material conversion; levels 3 and 5 each add 0.5
        // to conversionBonus.
        if (currentLevel == 2)
        {
            skillSizeMultiplier += 0.3f;
        }
        else if (currentLevel == 3)
        {
            conversionBonus += 0.5f;
        }
        else if (currentLevel == 4)
        {
            affectsMaterials = true;
        }
        else if (currentLevel == 5)
        {
            conversionBonus += 0.5f;
            skillSizeMultiplier += 0.5f;
        }
    }

    public override void ApplySkillEffect(Vector3 position, Vector3 direction, Transform characterTransform, float _critChance)
    {
        //Get direction of character's movement
        float angle = Mathf.Atan2(direction.y, direction.x) * 180f / Mathf.PI;

        // Ignores the crosshair: the circle always lands skillRange away along direction's
        // heading, whatever direction's length. A zero direction gives angle 0 and places the
        // circle to the right.
        Vector3 destination = new Vector3(characterTransform.position.x + Mathf.Cos(angle * Mathf.Deg2Rad) * skillRange, characterTransform.position.y + Mathf.Sin(angle * Mathf.Deg2Rad) * skillRange, 0);

        GameObject prefab = Instantiate(skillPrefab, destination, Quaternion.identity);
        TransmutationCircle transmutationCircle =  prefab.GetComponent<TransmutationCircle>();

        //Change scale
        prefab.transform.localScale *= skillSizeMultiplier;

        float extraCrit = 0;
        if (alchemist.IsVengefulStrikeActive())
        {
            extraCrit = alchemist.GetVengefulStrikeCritBonus();
        }

        transmutationCircle.DefineParameters(skillDamage, _critChance + extraCrit, conversionBonus , affectsMaterials);
        alchemist.AddReagentToConcoct(Reagent.Mercury);

        isInCooldown = true;
    }
}
