/*
 * Weapon asset for a vial-throwing attack: each attack spawns a spawner object from weaponEffect
 * just above the character and hands it a snapshot of the current damage, timing, size, count,
 * skill-bonus and status-effect settings. Level-ups and the skill methods change those settings on
 * the asset, so changes take effect from the next attack on. The weapon also keeps a running count
 * toward the self-targeted vial between attacks and passes it to each new spawner.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Vial", menuName = "Player/CharacterWeapon/Vial")]
public class Vial : Weapon
{
    //Parameters
    public float timeBetweenVials = 0.5f;
    private float explosionSizeMultiplier = 1.0f;
    private int vialAmount = 1;

    //Skill Bonus
    private float skillSizeIncreaseBonus = 0.0f;
    private float skillDamageIncreaseBonus = 0.0f;
    private float maxSizeIncrease = 0.3f;
    private float maxDamageIncrease = 0.3f;
    private float centerDamageBonus = 0.0f;
    private bool shouldSpawnSelfVial = false;
    private int attackUntilSelfVial = 5;
    private int selfVialCounter = 0;
    /// <summary>
    /// Upgrades add up over level-ups; a call at maxLevel changes nothing, and levels past 6 have
    /// no upgrade here.
    /// </summary>
    public override void IncreaseWeaponLevel()
    {
        if (weaponLevel == maxLevel) return;

        weaponLevel++;

        switch(weaponLevel)
        {
            case 2:
                skillSizeIncreaseBonus += 0.1f;
                break;
            case 3:
                vialAmount++;
                break;
            case 4:
                explosionSizeMultiplier += 0.5f;
                break;
            case 5:
                vialAmount++;
                break;
            case 6:
                // Halves the delay between vials, e.g. 0.5 becomes 0.25 seconds.
                timeBetweenVials -= timeBetweenVials * 0.5f;
                skillDamageIncreaseBonus += 0.1f;
                break;
        }
    }

    public override void PerformWeaponAttack(Vector3 position, Vector3 direction, Transform characterTransform)
    {
        GameObject spawner = Instantiate(weaponEffect, new Vector3(characterTransform.position.x, characterTransform.position.y + 0.16f, characterTransform.position.z), Quaternion.identity);

        VialSpawner vialSpawner = spawner.GetComponent<VialSpawner>();

        vialSpawner.DefineParameters(weaponDamage, weaponKnockback, characterStats.critChance, timeBetweenVials, explosionSizeMultiplier, vialAmount, skillSizeIncreaseBonus, skillDamageIncreaseBonus, characterTransform,
            maxSizeIncrease, maxDamageIncrease, centerDamageBonus, shouldSpawnSelfVial, selfVialCounter, attackUntilSelfVial,
            statusEffects, chancesToApplyStatus, afterDamageStatusEffects, chancesToApplyStatusAfterDamage);

        // Advances the weapon's copy of the self-vial count by the vials this attack throws and
        // restarts it at zero once it reaches attackUntilSelfVial; with 2 vials per attack and a
        // threshold of 5, the count runs 0, 2, 4, then 6, which resets to 0.
        if (shouldSpawnSelfVial)
        {
            selfVialCounter += vialAmount;
            if (selfVialCounter >= attackUntilSelfVial) selfVialCounter = 0;
        }

        // The cooldown starts right after spawning, while the spawner may still have vials left to
        // throw.
        isInCooldown = true;
    }

    public void IncreaseExplosionSizeMultiplier(float amount)
    {
        explosionSizeMultiplier += amount;
    }

    public void IncreaseVialAmount(int amount)
    {
        vialAmount += amount;
    }

    public void IncreaseCenterDamageBonus(float amount)
    {
        centerDamageBonus += amount;
    }

    /// <summary>
    /// Enables the self-targeted vial; amount is the number of thrown vials needed before one lands
    /// on the character.
    /// </summary>
    public void SetDiscardSolutionAttackAmount(int amount)
    {
        shouldSpawnSelfVial = true;
        attackUntilSelfVial = amount;
    }

    public void IncreaseSkillSizeMax(float amount)
    {
        maxSizeIncrease += amount;
    }

    public void IncreaseSkillDamageMax(float amount)
    {
        maxDamageIncrease += amount;
    }

    /// <summary>
    /// Throws one extra vial outside the normal attack, with damage scaled and rounded up (10 × 1.5
    /// gives 15) and the self vial off; it does not set the cooldown.
    /// </summary>
    public void ThrowEmergencyVial(float damageMultiplier)
    {
        GameObject spawner = Instantiate(weaponEffect, new Vector3(characterTransform.position.x, characterTransform.position.y + 0.16f, characterTransform.position.z), Quaternion.identity);
        spawner.GetComponent<VialSpawner>().DefineParameters(Mathf.CeilToInt(weaponDamage * damageMultiplier), weaponKnockback, characterStats.critChance, timeBetweenVials,
            explosionSizeMultiplier, 1, skillSizeIncreaseBonus, skillDamageIncreaseBonus, characterTransform,
            maxSizeIncrease, maxDamageIncrease, centerDamageBonus, false, attackUntilSelfVial, selfVialCounter,
            statusEffects, chancesToApplyStatus, afterDamageStatusEffects, chancesToApplyStatusAfterDamage);
    }
}
