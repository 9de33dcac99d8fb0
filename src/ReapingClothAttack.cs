/*
 * Configures the cloth's damage collider once the skill is cast. For a Seamstress with Apocalyptic
 * Fashion learned, it adds a curse status whose chance and damage depend on that skill's level.
 * The damage attributes and healing settings are then set.
 */
using UnityEngine;

public class ReapingClothAttack : MonoBehaviour
{
    //Public Variables
    public ReapingClothSkillCollider skillCollider;
    public GameObject weaponHitEffect;
    public CurseDebuff curseDebuff;

    public void DefineParameters(int _skillDamage, float _skillKnockback, float _critChance, float _healingChance, bool _needsKillToHeal)
    {
        //Check if Seamstress skill
        //Get info about skill
        Seamstress seamstressPlayer = StageManager.instance.player.GetComponent<Seamstress>();

        bool hasApocalypticFashion = false;
        float curseChance = 0;
        // The default curse damage of 40 holds at level 1 and for any level outside 1 to 3, where
        // the chance also stays 0.
        int curseDamage = 40;
        if (seamstressPlayer != null)
        {
            if (seamstressPlayer.IsApocalypticFashionLearned())
            {
                hasApocalypticFashion = true;

                // Levels stack here: level 2 keeps the 0.35 chance and raises damage to 60,
                // while level 3 raises the chance to 0.5 and keeps 60 damage.
                switch (seamstressPlayer.GetApocalypticFashionLevel())
                {
                    case 1:
                        curseChance = 0.35f;
                        break;
                    case 2:
                        curseChance = 0.35f;
                        curseDamage = 60;
                        break;
                    case 3:
                        curseChance = 0.5f;
                        curseDamage = 60;
                        break;
                }
                // Instantiate clones the assigned debuff, so the damage change lands on this copy
                // rather than the shared original.
                curseDebuff = Instantiate(curseDebuff);
                curseDebuff.damage = curseDamage;
            }
        }


        if (hasApocalypticFashion)
        {
            skillCollider.SetStatusEffect(curseDebuff, curseChance, false);
        }

        skillCollider.SetAttributes(_skillDamage, _skillKnockback, _critChance, weaponHitEffect, true);
        skillCollider.DefineHealingParameters(_healingChance, _needsKillToHeal);
    }
}
