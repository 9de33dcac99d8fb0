/*
 * Throws the Blacksmith's equipped weapon. Damage and crit chance are worked out from the level
 * flags and the weapon's lost durability, a throw object for dual axes, spear or claymore is
 * spawned, and then the weapon is removed and the cooldown starts. From level 5 a weapon's first
 * throw passes false as the final flag, and any later throw of it passes true. InitializeSkill
 * must run first to cache the Blacksmith.
 */
using UnityEngine;

public class WeaponThrow : CharacterSkill
{
    public GameObject dualAxesThrowSpawnerPrefab;
    public GameObject spearThrowPrefab;
    public GameObject claymoreThrowPrefab;
    public float claymoreThrowRange;
    public float claymoreThrownDuration;
    public float dualAxesRotationDuration;


    private Blacksmith blacksmith;

    /// <summary>
    /// Each flag is switched by one level: double damage at 2, durability-scaled damage at 3,
    /// durability-scaled crit at 4.
    /// </summary>
    private bool durabilityAffectsDamage = false;
    private bool durabilityAffectsCrit = false;
    private bool dealDoubleDamage = false;
    private bool shouldWeaponBreak = true;

    public override void InitializeSkill(CharacterStatusEffectManager statusEffectManager)
    {
        base.InitializeSkill(statusEffectManager);

        // Null if the player is not a Blacksmith; ApplySkillEffect dereferences it.
        blacksmith = StageManager.instance.player as Blacksmith;
    }

    public override void LevelUpSkill()
    {
        base.LevelUpSkill();

        if (currentLevel == 2)
        {
            dealDoubleDamage = true;
        }
        else if (currentLevel == 3)
        {
            durabilityAffectsDamage = true;
        }
        else if (currentLevel == 4)
        {
            durabilityAffectsCrit = true;
        }
        else if (currentLevel >= 5)
        {
            // Unlike the other branches, this one matches every level from 5 up.
            shouldWeaponBreak = false;
        }
    }

    public override void ApplySkillEffect(Vector3 position, Vector3 direction, Transform characterTransform, float _critChance)
    {
        if (blacksmith.HasWeaponEquipped())
        {
            ForgeableWeapon weapon = blacksmith.GetCurrentWeapon();
            int weaponDamage = weapon.weaponDamage;
            if (dealDoubleDamage)
            {
                // Doubling comes before the durability bonus, so that bonus scales the doubled
                // value.
                weaponDamage *= 2;
            }
            if (durabilityAffectsDamage)
            {
                int durabilityLost = weapon.GetMaxWeaponDurability() - weapon.GetWeaponDurability();
                // Adds 1% of damage per point of durability lost, rounded up: damage 20 with 50
                // lost gives 20 + 10 = 30, and damage 7 with 10 lost gives 7 + 1 = 8.
                weaponDamage = weaponDamage + Mathf.CeilToInt(weaponDamage * (durabilityLost * 0.01f));
            }
            if (durabilityAffectsCrit)
            {
                int durabilityLost = weapon.GetMaxWeaponDurability() - weapon.GetWeaponDurability();
                // Integer division counts only whole tens of lost durability, each adding 0.05: 27
                // lost adds 0.1, and 9 lost adds nothing.
                _critChance = _critChance + (0.05f * (durabilityLost / 10));
            }

            // A type outside the three cases spawns nothing, yet the weapon is still removed and
            // the cooldown still starts.
            switch (weapon.weaponType)
            {
                case ForgeableWeaponType.DualAxes:
                    // The dual-axe spawner appears 0.16 above the character at z 0, whatever the
                    // aim direction.
                    DualAxesWeaponThrowSpawner dualAxeThrowSpawner = Instantiate(dualAxesThrowSpawnerPrefab, new Vector3(characterTransform.position.x, characterTransform.position.y + 0.16f, 0f), Quaternion.identity).GetComponent<DualAxesWeaponThrowSpawner>();
                    if (shouldWeaponBreak)
                    {
                        dualAxeThrowSpawner.DefineParameters(weapon as DualAxe, weaponDamage, _critChance, dualAxesRotationDuration, true);
                    }
                    else
                    {
                        // With breaking off, only a weapon not yet marked alreadyThrown gets
                        // false; marking it means its next throw passes true.
                        if (weapon.alreadyThrown)
                        {
                            dualAxeThrowSpawner.DefineParameters(weapon as DualAxe, weaponDamage, _critChance, dualAxesRotationDuration, true);
                        }
                        else
                        {
                            dualAxeThrowSpawner.DefineParameters(weapon as DualAxe, weaponDamage, _critChance, dualAxesRotationDuration, false);
                            weapon.alreadyThrown = true;
                        }
                    }
                    break;
                case ForgeableWeaponType.Spear:
                    // The spear spawns at the passed position rather than at the character.
                    SpearWeaponThrow spearWeaponThrow = Instantiate(spearThrowPrefab, position, Quaternion.identity).GetComponent<SpearWeaponThrow>();
                    // Turns the Atan2 result from radians into degrees so the spear faces the aim,
                    // e.g. direction (0, 1) gives 90.
                    spearWeaponThrow.transform.eulerAngles = new Vector3(0, 0, Mathf.Atan2(direction.y, direction.x) * (180f / Mathf.PI));
                    if (shouldWeaponBreak)
                    {
                        spearWeaponThrow.DefineParameters(weaponDamage, weapon as Spear, _critChance, true);
                    }
                    else
                    {
                        if (weapon.alreadyThrown)
                        {
                            spearWeaponThrow.DefineParameters(weaponDamage, weapon as Spear, _critChance, true);
                        }
                        else
                        {
                            spearWeaponThrow.DefineParameters(weaponDamage, weapon as Spear, _critChance, false);
                            weapon.alreadyThrown = true;
                        }
                    }
                    break;
                case ForgeableWeaponType.Claymore:
                    float angle = Mathf.Atan2(direction.y, direction.x) * (180f / Mathf.PI);
                    ClaymoreWeaponThrow claymoreWeaponThrow = Instantiate(claymoreThrowPrefab, characterTransform.position, Quaternion.identity).GetComponent<ClaymoreWeaponThrow>();
                    // The angle goes to degrees and back, so the target is the character plus the
                    // aim's unit direction times claymoreThrowRange: aiming (1, 1) with range 4
                    // lands about 2.83 along each axis.
                    Vector3 throwTargetPosition = new Vector3(characterTransform.position.x + Mathf.Cos(angle * (Mathf.PI / 180f)) * claymoreThrowRange, characterTransform.position.y + Mathf.Sin(angle * (Mathf.PI / 180f)) * claymoreThrowRange, 0f);
                    if (shouldWeaponBreak)
                    {
                        claymoreWeaponThrow.DefineParameters(weapon as Claymore, throwTargetPosition, claymoreThrownDuration, weaponDamage, 3f, _critChance, true);
                    }
                    else
                    {
                        if (weapon.alreadyThrown)
                        {
                            claymoreWeaponThrow.DefineParameters(weapon as Claymore, throwTargetPosition, claymoreThrownDuration, weaponDamage, 3f, _critChance, true);
                        }
                        else
                        {
                            claymoreWeaponThrow.DefineParameters(weapon as Claymore, throwTargetPosition, claymoreThrownDuration, weaponDamage, 3f, _critChance, false);
                            weapon.alreadyThrown = true;
                        }
                    }
                    break;
            }
            // Runs after the throw object has been given its reference to the weapon.
            blacksmith.RemoveWeapon(false);
            isInCooldown = true;
        }
    }
}
