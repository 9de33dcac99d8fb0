/*
 * Character skill that fires a needle projectile and unlocks its upgrades by level. LevelUpSkill
 * turns on the lightning bolt, bolts-while-flying and super bolt flags and adds extra uses.
 * ApplySkillEffect spawns the projectile and hands it these flags, then spends one use and enters
 * cooldown when the uses run out.
 */
using UnityEngine;

public class SewingSnipe : CharacterSkill
{
    public GameObject skillPrefab;

    private bool isLightningBoltActive = false;
    private bool shouldCallLightningBoltsWhileFlying = false;
    private bool isSuperLightningBoltActive = false;

    /// <summary>
    /// Levels 2 and 5 each add one use. The flags set here are read only when a later projectile is
    /// created.
    /// </summary>
    public override void LevelUpSkill()
    {
        base.LevelUpSkill();

        if (currentLevel == 2)
        {
            //Increase Number of Uses
            IncreaseNumberOfUses(1);
        }
        else if (currentLevel == 3)
        {
            //Learn how to do Lightning Bolt
            isLightningBoltActive = true;
        }
        else if (currentLevel == 4)
        {
            //Lightning Bolts should be called while moving through the screen
            shouldCallLightningBoltsWhileFlying = true;
        }
        else if (currentLevel == 5)
        {
            //Learn how to do Super Lightning Bolt and increase the number of uses
            IncreaseNumberOfUses(1);
            isSuperLightningBoltActive = true;
        }
    }

    public override void ApplySkillEffect(Vector3 position, Vector3 direction, Transform characterTransform, float _critChance)
    {
        SewingSnipeProjectile _sewingSnipeProjectile = Instantiate(skillPrefab, position, Quaternion.identity).GetComponent<SewingSnipeProjectile>();

        float currentCritChance = _critChance;

        // A Seamstress with Custom Fitting active spends it to make this shot a guaranteed crit,
        // with chance 1.
        if (StageManager.instance.player.characterClass == CharacterClass.Seamstress)
        {
            Seamstress _seamstress = StageManager.instance.player as Seamstress;

            if (_seamstress.IsCustomFittingActive())
            {
                _seamstress.SpendCustomFitting();

                currentCritChance = 1;
            }
        }

        _sewingSnipeProjectile.DefineParameters(skillDamage, skillKnockback, currentCritChance, characterTransform, 
            isLightningBoltActive, shouldCallLightningBoltsWhileFlying, isSuperLightningBoltActive);
        // Rotates the projectile about Z so that its local right axis, which it moves along,
        // points in the aim direction; e.g. direction (0,1) gives 90 degrees.
        _sewingSnipeProjectile.transform.eulerAngles = new Vector3(0, 0, Mathf.Atan2(direction.y, direction.x) * 180 / Mathf.PI);

        currentNumberOfUses -= 1;

        UpdateNumberOfUses();

        // When the last use is spent, the counter refills to the full numberOfUses at once, and
        // isInCooldown gates the next shot.
        if (currentNumberOfUses <= 0)
        {
            currentNumberOfUses = numberOfUses;
            isInCooldown = true;
        }
    }

}
