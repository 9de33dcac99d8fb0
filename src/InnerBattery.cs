/*
 * Elixir skill with no effect on direct use. Instead it counts the player's skill uses and, past a
 * threshold, spawns thunder rings at the player with this skill's damage, knockback and ID plus
 * the player's crit chance. Levels 2 and 3 raise the ring count.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "InnerBattery", menuName = "Player/ElixirSkill/InnerBattery")]
public class InnerBattery : ElixirSkill
{
    public GameObject skillPrefab;

    private int numberOfRings = 1;
    private int currentSkillsUsed = 0;
    public int skillsUntilActivation = 10;

    public override void LevelUpSkill()
    {
        base.LevelUpSkill();

        if (currentLevel == 2)
        {
            numberOfRings = 2;
        }
        else if (currentLevel == 3)
        {
            numberOfRings = 3;
        }
    }

    // Skill effect
    public override void ApplySkillEffect(Vector3 position, Vector3 direction, Transform characterTransform, float _critChance)
    {
        return;
    }

    public override void ReactToPlayerSkill()
    {
        currentSkillsUsed++;

        // The check is strictly greater, so with the default of 10 the rings fire on the 11th
        // skill use and the count then restarts at 0.
        if (currentSkillsUsed > skillsUntilActivation)
        {
            currentSkillsUsed = 0;
            InnerBatteryThunderRing ring = Instantiate(skillPrefab, StageManager.instance.player.transform.position, Quaternion.identity).GetComponent<InnerBatteryThunderRing>();
            ring.DefineParameters(skillDamage, skillKnockback, StageManager.instance.player.GetPlayerCritChance(), numberOfRings, skillID);
        }
    }
}
