/*
 * Character skill that fires a moving electric sphere and grows over five levels: stun chance, an
 * extra use, periodic discharges, faster discharges and a closing lightning bolt. Each cast passes
 * the current settings to a new VoltaicSphereProjectile, adds a Sulfur reagent to the alchemist
 * and counts down the remaining uses before the cooldown starts.
 */
using UnityEngine;

public class VoltaicSphere : CharacterSkill
{
    public GameObject skillPrefab;

    private float stunChance = 0f;

    //Second Upgrade 
    private bool shouldCauseElectricDischarges = false;
    
    //Third Upgrade
    private bool shouldCallLightningBolt = false;

    private float timeBetweenDischarges;

    private bool isFirstUse;

    private Alchemist alchemist;
    public override void InitializeSkill(CharacterStatusEffectManager statusEffectManager)
    {
        base.InitializeSkill(statusEffectManager);
        // The player must be an Alchemist, since ApplySkillEffect calls into this cached
        // reference.
        alchemist = StageManager.instance.player as Alchemist;
    }

    public override void LevelUpSkill()
    {
        base.LevelUpSkill();
        if (currentLevel == 2)
        {
            stunChance = 0.25f;
            IncreaseNumberOfUses(1);
        }
        else if (currentLevel == 3)
        {
            shouldCauseElectricDischarges = true;
            timeBetweenDischarges = 1.5f;
        }
        else if (currentLevel == 4)
        {
            stunChance = 0.5f;
            IncreaseNumberOfUses(1);
        }
        else if (currentLevel == 5)
        {
            // Halves the discharge interval set at level 3, from 1.5 to 0.75 seconds.
            timeBetweenDischarges -= timeBetweenDischarges * 0.5f;
            shouldCallLightningBolt = true;
        }
    }

    public override void ApplySkillEffect(Vector3 position, Vector3 direction, Transform characterTransform, float _critChance)
    {
        if (isFirstUse)
        {
            currentNumberOfUses = numberOfUses;
            isFirstUse = false;
        }

        VoltaicSphereProjectile skillProjectile = Instantiate(skillPrefab, position,
            Quaternion.identity).GetComponent<VoltaicSphereProjectile>();

        float critBonus = 0f;
        // An active vengeful strike adds its crit bonus to this cast only.
        if(alchemist.IsVengefulStrikeActive())
        {
            critBonus = alchemist.GetVengefulStrikeCritBonus();
        }

        skillProjectile.DefineParameters(skillDamage, _critChance + critBonus, shouldCauseElectricDischarges, shouldCallLightningBolt,
            timeBetweenDischarges, stunChance, skillID);

        // Turns the sphere so its right axis points along direction, which is the axis the
        // projectile moves along.
        skillProjectile.transform.localEulerAngles = new Vector3(0f, 0f, Mathf.Atan2(direction.y, direction.x) * 180 / Mathf.PI);
        currentNumberOfUses--;
        UpdateNumberOfUses();

        alchemist.AddReagentToConcoct(Reagent.Sulfur);
        alchemist.IncreaseVoltaicSphereUsage();

        // Cooldown starts only after all uses are spent; with 2 uses, the second cast empties the
        // count, refills it and starts the cooldown.
        if (currentNumberOfUses <= 0)
        {
            currentNumberOfUses = numberOfUses;
            isInCooldown = true;
        }
    }
}
