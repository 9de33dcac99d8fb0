/*
 * Places a ChestIdol at the cast position with the settings reached at the current level, then
 * goes into cooldown. Levels 2 to 5 each change the area, duration, suction or buff values that
 * are passed on.
 */
using UnityEngine;

public class CollectionIdol : CharacterSkill
{
    public GameObject idolPrefab;
    public float skillAreaMultiplier = 1f;
    public float collectableMofifier = 1f;
    public int amountOfStatuesSummoned;
    public float skillDuration;
    public float movementSpeedBuffMultiplier;
    public float suctionPower;

    public override void LevelUpSkill()
    {
        base.LevelUpSkill();
        if(currentLevel == 2)
        {
            skillAreaMultiplier *= 2;
        } else if(currentLevel == 3)
        {
            // Adds 5 seconds to each idol's duration.
            skillDuration += 5;
        } else if(currentLevel == 4)
        {
            // This value goes straight to the idol's PointEffector2D forceMagnitude, where a
            // negative value pulls bodies toward the idol.
            suctionPower = -5;
        } else if (currentLevel == 5)
        {
            // A value above 0 makes the idol set up its movement speed buff.
            movementSpeedBuffMultiplier = 0.2f;
            collectableMofifier = 1.2f;
        }
    }

    public override void ApplySkillEffect(Vector3 position, Vector3 direction, Transform characterTransform, float _critChance)
    {
        ChestIdol chestIdol = Instantiate(idolPrefab, position, Quaternion.identity).GetComponent<ChestIdol>();

        Sculptor player = StageManager.instance.player.GetComponent<Sculptor>();
        chestIdol.DefineParameters(skillDuration, skillAreaMultiplier, movementSpeedBuffMultiplier, suctionPower, collectableMofifier);

        isInCooldown = true;
    }
}
