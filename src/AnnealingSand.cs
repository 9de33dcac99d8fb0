/*
 * Sand-throwing skill for the Blacksmith player. Each cast, if a weapon is equipped, spawns an
 * AnnealingSandAttack aimed along the direction and applies a fresh AnnealingSandBuff to the
 * player. Level-ups set the attack size, the buff bonus and whether the attack blinds.
 * InitializeSkill must run before any cast, because it caches the player that ApplySkillEffect
 * reads.
 */
using UnityEngine;

public class AnnealingSand : CharacterSkill
{
    public GameObject skillPrefab;
    public AnnealingSandBuff annealingSandBuff;
    int sizeType = 1;
    float annealingBonus = 0.1f;
    bool shouldCauseBlind = false;
    Blacksmith blacksmith;
    public override void InitializeSkill(CharacterStatusEffectManager statusEffectManager)
    {
        base.InitializeSkill(statusEffectManager);
        blacksmith = StageManager.instance.player as Blacksmith;
    }
    public override void LevelUpSkill()
    {
        base.LevelUpSkill();
        // Any level other than 2, 3 or 4 falls to the else branch, which sets bonus 0.2 and size
        // 3.
        if (currentLevel == 2)
        {
            sizeType = 2;
            annealingBonus = 0.15f;
        }
        else if (currentLevel == 3)
        {
            // Causes Blind
            shouldCauseBlind = true;
        }
        else if (currentLevel == 4)
        {
            IncreaseNumberOfUses(2);
        }
        else
        {
            annealingBonus = 0.2f;
            sizeType = 3;
        }
    }

    public override void ApplySkillEffect(Vector3 position, Vector3 direction, Transform characterTransform, float _critChance)
    {
        if(blacksmith.HasWeaponEquipped())
        {
            // The attack spawns 0.16 units above the character, not at the passed position.
            Vector3 finalPosition = new Vector3(characterTransform.position.x, characterTransform.position.y + 0.16f, characterTransform.position.z);
            AnnealingSandAttack annealingSand = Instantiate(skillPrefab, finalPosition, Quaternion.identity).GetComponent<AnnealingSandAttack>();
            annealingSand.DefineParameters(skillDamage, skillKnockback, _critChance, shouldCauseBlind, sizeType);
            // Atan2 returns radians, which are converted to degrees for the z rotation; a
            // direction of (0, 1) gives 90.
            annealingSand.transform.eulerAngles = new Vector3(0, 0, Mathf.Atan2(direction.y, direction.x) * 180 / Mathf.PI);
            currentNumberOfUses--;
            UpdateNumberOfUses(false);
            AnnealingSandBuff buff = Instantiate(annealingSandBuff);
            buff.annealingBonus = annealingBonus;
            blacksmith.ApplyStatusEffect(buff);
            // When the last use is spent, the counter refills to numberOfUses and the cooldown
            // starts.
            if(currentNumberOfUses <= 0)
            {
                currentNumberOfUses = numberOfUses;
                isInCooldown = true;
            }
        }
    }
}
