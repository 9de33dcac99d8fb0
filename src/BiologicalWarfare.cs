/*
 * Skill that fires a projectile carrying a jumping virus debuff; each cast also adds Cinnabar to
 * the Concoct and starts the cooldown.
 */
using UnityEngine;

public class BiologicalWarfare : CharacterSkill
{
    public GameObject skillPrefab;
    public float enemiesToJumpAmount = 2;
    public int maxVirusJumpTimes = 2;
    public int amountOfVirusHits = 3;
    public float damageInterval;
    public float timeBetweenVirusHits = 1f;
    public float virusJumpRange = 4f;
    public int jumpsToHowManyEnemies = 2;
    private float damageIncreasePerJump;
    private Alchemist alchemist;
    public override void InitializeSkill(CharacterStatusEffectManager statusEffectManager)
    {
        base.InitializeSkill(statusEffectManager);
        // Assumes the player is the Alchemist; otherwise the calls below fail.
        alchemist = StageManager.instance.player as Alchemist;
    }
    public override void LevelUpSkill()
    {
        base.LevelUpSkill();
        // Jump count goes from 2 to 5 at level 3, then is set to 10 at level 5, no matter what it
        // was before.
        switch (currentLevel)
        {
            case 2:
                amountOfVirusHits += 2;
                break;
            case 3:
                maxVirusJumpTimes += 3;
                break;
            case 4:
                jumpsToHowManyEnemies += 3;
                break;
            case 5:
                damageIncreasePerJump = 0.1f;
                maxVirusJumpTimes = 10;
                break;
        }
    }
    public override void ApplySkillEffect(Vector3 position, Vector3 direction, Transform characterTransform, float _critChance)
    {
        float bonusCrit = 0;
        // An armed Vengeful Strike adds its crit bonus to this cast and is used up.
        if (alchemist.IsVengefulStrikeActive())
        {
            bonusCrit = alchemist.GetVengefulStrikeCritBonus();
        }
        GameObject skillObject = Instantiate(skillPrefab, position, Quaternion.identity);
        BiologicalWarfareProjectile biologicalWarfareProjectile = skillObject.GetComponent<BiologicalWarfareProjectile>();
        biologicalWarfareProjectile.DefineParameters(skillDamage, _critChance + bonusCrit, maxVirusJumpTimes, amountOfVirusHits, jumpsToHowManyEnemies, damageIncreasePerJump, timeBetweenVirusHits);
        // Turns the projectile to face the direction: (0, 1) gives atan2 of 90 degrees around z.
        skillObject.transform.localEulerAngles = new Vector3(0, 0, Mathf.Atan2(direction.y, direction.x) * 180f / Mathf.PI);
        // Every cast adds a Cinnabar reagent to the Concoct.
        alchemist.AddReagentToConcoct(Reagent.Cinnabar);
        isInCooldown = true;
    }
}
