/*
 * Throws a NoxiousMiasmaFlask along the aim direction, or straight to the crosshair when not using
 * a gamepad. Level ups change duration, cloud size, defense break and damage interval, and each
 * throw passes the current values to the flask. Each throw also adds Mercury to the Alchemist's
 * concoction and counts a use. With limited charges, cooldown starts only when they run out;
 * otherwise every throw starts cooldown. InitializeSkill must run before the first throw, since it
 * caches the Alchemist.
 */
using UnityEngine;

public class NoxiousMiasma : CharacterSkill
{
    public GameObject skillPrefab;
    public float range = 2f;
    public float skillDuration;
    public float damageInterval;

    private float poisonStrength = 0.1f;
    private float cloudSizeMultiplier = 1f;
    private float defenseBreakStrength;
    private Alchemist alchemist;

    public override void InitializeSkill(CharacterStatusEffectManager statusEffectManager)
    {
        base.InitializeSkill(statusEffectManager);

        alchemist = StageManager.instance.player as Alchemist;
    }

    public override void LevelUpSkill()
    {
        base.LevelUpSkill();

        // Each bonus is applied once, when its level is reached. Level 2 adds 50% duration, so 6 s
        // becomes 9 s, and level 5 adds 50% of the already raised value, so 9 s becomes 13.5 s.
        if (currentLevel == 2)
        {
            this.skillDuration += (skillDuration * 0.5f);
        }
        else if (currentLevel == 3)
        {
            this.cloudSizeMultiplier += 0.5f;
        }
        else if(currentLevel == 4)
        {
            this.defenseBreakStrength = 0.3f;
            // Level 4 enables defense break at 0.3 and cuts the interval by 30%, so 1 s becomes
            // 0.7 s.
            this.damageInterval -= damageInterval * 0.3f;
        }
        else if (currentLevel == 5)
        {
            this.cloudSizeMultiplier += 0.5f;
            this.skillDuration += (skillDuration * 0.5f);
        }
    }

    public override void ApplySkillEffect(Vector3 position, Vector3 direction, Transform characterTransform, float _critChance)
    {
        // Converts the direction to an angle and back to get a point range units from the
        // character along it. With range 2 and direction (0,1), the point is 2 units above.
        float angle = Mathf.Atan2(direction.y, direction.x) * (180 /  Mathf.PI);
        Vector3 projectileDestination = new Vector3(characterTransform.position.x + (range * Mathf.Cos(angle * Mathf.Deg2Rad)),
            characterTransform.position.y + (range * Mathf.Sin(angle * Mathf.Deg2Rad)), 0);


        NoxiousMiasmaFlask noxiousMiasmaFlask = Instantiate(skillPrefab, characterTransform.position, Quaternion.identity).GetComponent<NoxiousMiasmaFlask>();

        // Mouse aim replaces the computed point with the crosshair position, so range does not
        // limit mouse throws.
        if(!StageManager.instance.player.IsBeingControlledByGamepad())
        {
            Vector3 crossHair = StageManager.instance.player.GetCrosshairPosition();
            direction = (crossHair - characterTransform.position).normalized;
            projectileDestination = new Vector3(crossHair.x, crossHair.y, 0);
        }
        

        var addedCrit = 0f;

        // The Vengeful Strike crit bonus is added to this throw only while that effect is active.
        if (alchemist.IsVengefulStrikeActive())
            addedCrit = alchemist.GetVengefulStrikeCritBonus();

        noxiousMiasmaFlask.DefineProjectileParameters(skillDamage, skillKnockback, _critChance + addedCrit);
        noxiousMiasmaFlask.DefineParameters(skillDuration, this.damageInterval, this.poisonStrength, this.cloudSizeMultiplier, this.defenseBreakStrength);
        noxiousMiasmaFlask.DefineProjectileDestination(projectileDestination);

        alchemist.AddReagentToConcoct(Reagent.Mercury);
        alchemist.IncreaseNoxiousMiasmaUsage();

        if (hasNumberOfUses)
        {
            currentNumberOfUses--;
            UpdateNumberOfUses(false);
            if (currentNumberOfUses <= 0)
            {
                // Charges refill as cooldown begins: with 3 uses, the third throw starts cooldown
                // and resets the count to 3.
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
        // Switches the skill to charge mode and adds 2 uses through the base IncreaseNumberOfUses.
        this.IncreaseNumberOfUses(2);
    }
}
