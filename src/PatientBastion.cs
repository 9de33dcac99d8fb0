/*
 * Elixir skill that rewards standing still. While the player's speed stays below 0.05, a timer
 * runs, and each time it passes timeToBuff the player gets timed weapon and skill damage buffs;
 * any movement resets the timer. InitializeSkill must run before LevelUpSkill, because it clones
 * the buff assets that LevelUpSkill writes to.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "PatientBastion", menuName = "Player/ElixirSkill/PatientBastion")]
public class PatientBastion : ElixirSkill
{
    public StatBuff weaponDamageBuff;
    public StatBuff skillDamageBuff;

    public float timeToBuff;
    public float buffDuration;
    public float damageBuffStrength;

    private float elapsedTime;

    private Rigidbody2D characterRigidBody;

    public override void InitializeSkill(CharacterStatusEffectManager statusEffectManager)
    {
        base.InitializeSkill(statusEffectManager);

        characterRigidBody = StageManager.instance.player.GetComponent<Rigidbody2D>();

        // The buffs are cloned so the duration and strength set here do not change the shared
        // assets.
        weaponDamageBuff = Instantiate(weaponDamageBuff);
        weaponDamageBuff.hasDuration = true;
        weaponDamageBuff.effectDuration = buffDuration;
        weaponDamageBuff.effectStrength = damageBuffStrength;

        skillDamageBuff = Instantiate(skillDamageBuff);
        skillDamageBuff.hasDuration = true;
        skillDamageBuff.effectDuration = buffDuration;
        skillDamageBuff.effectStrength = damageBuffStrength;
    }

    public override void LevelUpSkill()
    {
        base.LevelUpSkill();

        if (currentLevel == 2)
        {
            damageBuffStrength += .05f;
        }
        else if (currentLevel == 3)
        {
            damageBuffStrength += .05f;
        }

        // Both clones get the new strength on each level-up; for example, a base of 0.1 becomes
        // 0.2 by level 3.
        weaponDamageBuff.effectStrength = damageBuffStrength;
        skillDamageBuff.effectStrength = damageBuffStrength;
    }

    public override void ProcessSkillEffect()
    {
        if (characterRigidBody == null)
        {
            characterRigidBody = StageManager.instance.player.GetComponent<Rigidbody2D>();
        }

        // With timeToBuff 3, the buffs land after just over 3 s of standing still and again about
        // every 3 s after that.
        if (characterRigidBody.velocity.magnitude < 0.05f)
        {
            elapsedTime += Time.deltaTime;
            if (elapsedTime > timeToBuff)
            {
                elapsedTime = 0f;
                StageManager.instance.player.ApplyStatusEffect(weaponDamageBuff);
                StageManager.instance.player.ApplyStatusEffect(skillDamageBuff);
            }
        }
        else
        {
            elapsedTime = 0f;
        }
    }
}
