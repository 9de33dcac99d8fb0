using UnityEngine;

/// <summary>
/// Forge mold placed by Mythical Forge. It deals damage through three colliders and vanishes after
/// its duration if no weapon is given. StartCreatingLegendaryWeapon takes a weapon from the
/// blacksmith, refills it and starts the forging animation. SpawnWeapon then boosts it, drops it as
/// a collectable and marks it legendary. isCreating is read by weapon colliders so that only one
/// weapon is forged per mold.
/// </summary>
public class MythicalForgeMold : MonoBehaviour
{
    public SkillDamageCollider initialDamageCollider;
    public SkillDamageCollider heatDamageCollider;
    public SkillDamageCollider pressDamageCollider;
    public GameObject weaponCollectablePrefab;
    public Animator animator;

    private ForgeableWeapon weapon;
    public bool isCreating;
    private float durabilitySpendInterval;
    private int legendaryWeaponLevel;
    private float skillDuration;
    private float elapsedTime;
    private float damageBonus;

    public void DefineParameters(float _skillDuration, int skillDamage, float critChance, float _durabilitySpendInterval, int _legendaryWeaponLevel, float _damageBonus)
    {
        skillDuration = _skillDuration;
        damageBonus = _damageBonus;
        // The three colliders share one base: skill damage 30 gives 30 initial, 15 heat (integer
        // division) and 90 press.
        initialDamageCollider.SetAttributes(skillDamage, 0, critChance, true);
        heatDamageCollider.SetAttributes(skillDamage/2, 0, critChance, true);
        pressDamageCollider.SetAttributes(skillDamage * 3, 0, critChance, true);

        durabilitySpendInterval = _durabilitySpendInterval;
        legendaryWeaponLevel = _legendaryWeaponLevel;
    }
    private void Update()
    {
        // The lifetime timer runs only while idle, so a mold that has started forging never
        // vanishes on timeout.
        if(!isCreating)
        {
            elapsedTime += Time.deltaTime;
            if(elapsedTime > skillDuration)
            {
                animator.Play("Vanish");
            }
        }
    }

    public void StartCreatingLegendaryWeapon(ForgeableWeapon _weapon)
    {
        // The guard makes repeated hits during forging ignored, keeping the first weapon.
        if(!isCreating)
        {
            weapon = _weapon;
            //refills weapon durability
            weapon.IncreaseWeaponDurability(999);

            isCreating = true;

            animator.Play("Start");

            (StageManager.instance.player as Blacksmith).RemoveWeapon(false);
        }
    }

    public void SpawnWeapon()
    {
        (StageStatsManager.instance as BlacksmithStageStatsManager).IncreaseAmountOfLegendaryWeapons(1);
        // Damage is raised before the weapon is placed in the collectable and marked legendary.
        weapon.IncreaseWeaponDamage(damageBonus, false);
        Instantiate(weaponCollectablePrefab, transform.position, Quaternion.identity).GetComponent<WeaponCollectable>().DefineWeapon(weapon);
        weapon.SetWeaponAsLegendary(durabilitySpendInterval, legendaryWeaponLevel);
    }
}
