/*
 * Casts the cinnamon spikes skill. Each cast places a CinnamonAttack range units along the aim
 * direction and configures it from the current level and the Chef's Sticky Sugar talent. Each cast
 * also spends one use. Cooldown begins only when the uses run out, and at that point they refill.
 */
using UnityEngine;

public class CinnamonSpikes : CharacterSkill
{
    public GameObject skillPrefab;

    public float range;
    public float skillRadius;
    public float delayBetweenSpikes;
    public float skillDuration;

    public float slowMultiplier;

    private bool shouldSpawnSpikes;
    private bool shouldSpawnBigSpikes;

    private float slowStrength;

    public override void LevelUpSkill()
    {
        base.LevelUpSkill();

        if (currentLevel == 2)
        {
            IncreaseNumberOfUses(2);
        }
        else if (currentLevel == 3)
        {
            // Before level 3 the placed attack never spawns spikes and ends after its 1.5 s wait.
            shouldSpawnSpikes = true;
        }
        else if (currentLevel == 4)
        {
            delayBetweenSpikes = delayBetweenSpikes / 2;
            skillRadius = 2f;
        }
        else if (currentLevel == 5)
        {
            shouldSpawnBigSpikes = true;
            // The delay halves at both level 4 and level 5; for example, 0.4 s becomes 0.2 s and
            // then 0.1 s.
            delayBetweenSpikes = delayBetweenSpikes / 2;
        }
    }

    public override void ApplySkillEffect(Vector3 position, Vector3 direction, Transform characterTransform, float _critChance)
    {
        float angle = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;

        Vector3 newDestination = new Vector3(characterTransform.position.x + Mathf.Cos(angle * Mathf.Deg2Rad) * range, characterTransform.position.y + Mathf.Sin(angle * Mathf.Deg2Rad) * range, 0);

        // The attack is placed directly at the destination rather than thrown there.
        GameObject skill = Instantiate(skillPrefab, newDestination, Quaternion.identity);
        CinnamonAttack skillScript = skill.GetComponent<CinnamonAttack>();

        Chef chef = StageManager.instance.player.GetComponent<Chef>();
        bool shouldCauseSlow = false;

        if (chef != null)
            if (chef.IsStickySugarLearned())
            {
                shouldCauseSlow = true;

                switch (chef.GetStickySugarLevel())
                {
                    case 1:
                        slowStrength = 0.15f;
                        break;

                    case 2:
                        slowStrength = 0.25f;
                        break;

                    case 3:
                        slowStrength = 0.35f;
                        break;
                }

            }

        skillScript.DefineParameters(skillDamage, skillKnockback, _critChance, skillDuration, skillRadius, delayBetweenSpikes, shouldSpawnSpikes, shouldCauseSlow,
            shouldSpawnBigSpikes, slowStrength);

        currentNumberOfUses--;
        UpdateNumberOfUses(false);

        // For example, numberOfUses 3 allows three casts. The third cast reaches 0, which refills
        // the uses to 3 and starts the cooldown.
        if (currentNumberOfUses <= 0)
        {
            currentNumberOfUses = numberOfUses;
            isInCooldown = true;
        }
    }
}
