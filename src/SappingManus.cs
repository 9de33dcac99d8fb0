/*
 * Casts a thrown flask that later becomes a clawing summon. The flask is spawned at the character
 * and given damage, crit and summon settings, and its destination becomes the summon's position.
 * Each cast also adds Cinnabar to the Alchemist's concoction and records a usage. Level-ups raise
 * claw size, attack count, bleed chance and the attack animation version, and the Alchemist belt
 * switches the skill to a limited number of uses before cooldown.
 */
using UnityEngine;
using FMODUnity;

public class SappingManus : CharacterSkill
{
    public GameObject skillPrefab;
    public int attackAmount = 1;
    public float range = 2f;
    public float summonAttackRange = 2f;
    public float damageInterval;
    public int enemiesNeededForHealing = 20;

    private int attackVersion = 1;
    private float clawAttackSizeMultiplier = 1;
    private float bleedChance;
    private Alchemist alchemist;

    public override void InitializeSkill(CharacterStatusEffectManager statusEffectManager)
    {
        base.InitializeSkill(statusEffectManager);

        // Cached once and dereferenced on every cast, so the player must be an Alchemist for casts
        // to work.
        alchemist = StageManager.instance.player as Alchemist;
    }

    public override void LevelUpSkill()
    {
        base.LevelUpSkill();

        // Levels 3 and 5 each add one claw attack and move to the next attack animation version.
        if (currentLevel == 2)
        {
            clawAttackSizeMultiplier += 0.3f;
        }
        else if (currentLevel == 3)
        {
            attackVersion = 2;
            attackAmount++;
        }
        else if (currentLevel == 4)
        {
            bleedChance = 0.35f;
        }
        else if (currentLevel == 5)
        {
            attackVersion = 3;
            attackAmount++;
        }
    }

    public override void ApplySkillEffect(Vector3 position, Vector3 direction, Transform characterTransform, float _critChance)
    {
        //Get direction of character's movement
        float angle = Mathf.Atan2(direction.y, direction.x) * 180f / Mathf.PI;
        // Gamepad aim: the point range units from the character along direction's heading. The
        // round trip through the angle discards direction's length.
        Vector3 destination = new Vector3(characterTransform.position.x + Mathf.Cos(angle * Mathf.Deg2Rad) * range, characterTransform.position.y + Mathf.Sin(angle * Mathf.Deg2Rad) * range, 0);

        GameObject prefab = Instantiate(skillPrefab, characterTransform.position, Quaternion.identity);
        SappingManusFlask sappingManusFlask = prefab.GetComponent<SappingManusFlask>();

        // With mouse control the crosshair replaces both direction and destination, so the flask
        // lands on the cursor and range is ignored.
        if (!StageManager.instance.player.IsBeingControlledByGamepad())
        {
            Vector3 mousePosition = StageManager.instance.player.GetCrosshairPosition();
            direction = (mousePosition - characterTransform.position).normalized;
            destination = new Vector3(mousePosition.x, mousePosition.y, 0);
        }

        float extraCrit = 0;
        if (alchemist.IsVengefulStrikeActive())
        {
            extraCrit = alchemist.GetVengefulStrikeCritBonus();
        }

        sappingManusFlask.DefineProjectileParameters(skillDamage, skillKnockback, _critChance + extraCrit);
        sappingManusFlask.DefineParameters(attackAmount, damageInterval, bleedChance, clawAttackSizeMultiplier, attackVersion, summonAttackRange , enemiesNeededForHealing, skillID);
        sappingManusFlask.DefineProjectileDestination(destination);
        alchemist.AddReagentToConcoct(Reagent.Cinnabar);
        alchemist.IncreaseSappingManusUsage();

        if (hasNumberOfUses)
        {
            currentNumberOfUses--;
            UpdateNumberOfUses(false);

            // For example, with 3 uses the casts leave 2, 1 and 0, and the third cast refills to 3
            // and starts cooldown.
            if (currentNumberOfUses <= 0)
            {
                currentNumberOfUses = numberOfUses;
                isInCooldown = true;
            }
        }
        else
        {
            isInCooldown = true;
        }
    }

    public void ApplyAlchemistBelt()
    {
        hasNumberOfUses = true;
        IncreaseNumberOfUses(2);
    }
}
