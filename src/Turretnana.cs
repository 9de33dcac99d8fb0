/*
 * Skill that plants a turretnana tree and passes it the turret's stats; level-ups add banana
 * peels, duration, explosions and more bananas per shot. As with the other planting skill,
 * planting prowess gives a chance to skip the cooldown.
 */
using UnityEngine;

public class Turretnana : CharacterSkill
{
    public GameObject seedPrefab;
    public float skillDuration;
    public float range = 5;
    public float bananaPeelDuration = 20;
    public float bananaPeelBuffStrength = 0.5f;
    public float bananaPeelCreateChance = 0.35f;

    private int bananasPerShot = 1;
    private bool shouldBananaExplode;
    private bool shouldLeaveBananaPeel;

    /// <summary>
    /// Only the new level's change is applied, so each unlock stays on: at level 5 peels are on,
    /// duration is up by 5, bananas explode and 3 are fired per shot.
    /// </summary>
    public override void LevelUpSkill()
    {
        base.LevelUpSkill();

        if (currentLevel == 2)
        {
            shouldLeaveBananaPeel = true;
        }
        else if (currentLevel == 3)
        {
            skillDuration += 5;
        }
        else if (currentLevel == 4)
        {
            shouldBananaExplode = true;
        }
        else if (currentLevel == 5)
        {
            bananasPerShot = 3;
        }
    }

    public override void ApplySkillEffect(Vector3 position, Vector3 direction, Transform characterTransform, float _critChance)
    {
        GameObject plantingObj = Instantiate(seedPrefab, position, Quaternion.identity);
        TurretnanaTree turretnanaTree = plantingObj.GetComponent<TurretnanaTree>();
        // DefineParameters runs before DefineTurretnanaParameters on the new tree.
        turretnanaTree.DefineParameters(5, currentLevel);
        turretnanaTree.DefineTurretnanaParameters(skillDamage, skillKnockback, skillDuration, bananasPerShot, _critChance, range, shouldBananaExplode, shouldLeaveBananaPeel, bananaPeelCreateChance, bananaPeelDuration, bananaPeelBuffStrength);
        Farmer player = StageManager.instance.player as Farmer;
        if (player.IsPlantingProwessLearned())
        {
            int currentPlantingProwessLevel = player.GetPlantingProwessLevel();
            float percentage = Random.Range(0.0f, 1.0f);

            float cooldownChance = 0f;

            if (currentPlantingProwessLevel == 1)
            {
                cooldownChance = 0.1f;
            }
            else if (currentPlantingProwessLevel == 2)
            {
                cooldownChance = 0.2f;
            }
            else if (currentPlantingProwessLevel == 3)
            {
                cooldownChance = 0.3f;
            }

            // The cooldown starts only when the roll is above the prowess chance: 10%, 20% or 30%
            // for levels 1 to 3, 0 for other levels.
            if (percentage > cooldownChance)
            {
                isInCooldown = true;
            }
        }
        else
        {
            isInCooldown = true;
        }
    }
}
