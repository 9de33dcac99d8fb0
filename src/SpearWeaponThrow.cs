/*
 * Moves a thrown spear forward along its local right axis at a fixed speed. Once timeToDisappear
 * passes, it either breaks the weapon or drops it as a collectable. It then spawns the follow-up
 * attack for the spear's augment where it stopped, and destroys itself. Breaking counts toward the
 * stage stats and spawns a break effect whose settings depend on the blacksmith's weapon soul
 * level.
 */
using UnityEngine;

public class SpearWeaponThrow : MonoBehaviour
{
    public GameObject weaponBreakEffect;
    public Transform weaponBreakSpawnPosition;
    public SpriteRenderer spearRenderer;
    public Sprite legendarySprite;

    public GameObject fireAugmentThrowEffect;
    public GameObject waterAugmentThrowEffect;
    public GameObject windAugmentThrowEffect;

    public float movingSpeed;
    public float timeToDisappear;
    public GameObject weaponCollectablePrefab;

    private float critChance;
    public ForgedWeaponDamageCollider skillDamageCollider;
    private bool shouldBreak;
    public SoundEffectsManager soundEffectsManager;

    private float elapsedTime;
    private int skillDamage;
    private Spear spear;

    public void DefineParameters(int damage, Spear _spear, float _critChance, bool _shouldBreak)
    {
        critChance = _critChance;
        shouldBreak = _shouldBreak;
        spear = _spear;
        skillDamage = damage;
        // Only the flying spear's own collider gets the spear's crit bonus. The break effect and
        // augment effects use the plain critChance.
        skillDamageCollider.SetAttributes(damage, 0, critChance + spear.GetCritChanceBonus());

        if (spear.IsLegendaryWeapon())
        {
            spearRenderer.sprite = legendarySprite;
        }
        soundEffectsManager.PlaySound("event:/SFX/Player/Hanvilton/Spear_Throw");
    }

    void Update()
    {
        elapsedTime = elapsedTime + Time.deltaTime;

        // All results happen once, on the first frame past timeToDisappear, because the object is
        // destroyed at the end of that frame.
        if (elapsedTime > timeToDisappear)
        {
            if (shouldBreak)
            {
                (StageStatsManager.instance as BlacksmithStageStatsManager).IncreaseAmountOfWeaponsBroken();
                WeaponBreakEffect weaponBreak = Instantiate(weaponBreakEffect, weaponBreakSpawnPosition.transform.position, Quaternion.identity).GetComponent<WeaponBreakEffect>();

                int weaponSoulLevel = (StageManager.instance.player as Blacksmith).GetWeaponSoulLevel();
                // Soul level 1 and 2 both pass 0.025 and differ only in the final flag; level 3
                // passes 0.05. At any other soul level the break effect still spawns, but
                // DefineParameters is never called on it.
                if (weaponSoulLevel == 1)
                {
                    weaponBreak.DefineParameters(spear.weaponDamage, 0, critChance, 0.025f, false);
                }
                else if (weaponSoulLevel == 2)
                {
                    weaponBreak.DefineParameters(spear.weaponDamage, 0, critChance, 0.025f, true);
                }
                else if (weaponSoulLevel == 3)
                {
                    weaponBreak.DefineParameters(spear.weaponDamage, 0, critChance, 0.05f, true);
                }
            }
            else
            {
                //Spawn pickable weapon
                WeaponCollectable droppedWeapon = Instantiate(weaponCollectablePrefab, transform.position, Quaternion.identity).GetComponent<WeaponCollectable>();
                // The thrown Spear itself is handed to the collectable, so it can be picked up
                // again.
                droppedWeapon.DefineWeapon(spear);
            }

            switch (spear.GetCurrentElementalAugment())
            {
                case ElementalAugmentType.Fire:
                    SkillDamageCollider newAttack = Instantiate(fireAugmentThrowEffect, transform.position, Quaternion.identity).GetComponent<SkillDamageCollider>();
                    newAttack.SetAttributes(skillDamage, 0f, critChance, true);
                    // Every augment follow-up gets skill ID 115, the same for fire, wind and
                    // water.
                    newAttack.skillID = 115;
                    break;
                case ElementalAugmentType.Wind:
                    SkillDamageCollider newWindAttack = Instantiate(windAugmentThrowEffect, transform.position, Quaternion.identity).GetComponent<SkillDamageCollider>();
                    newWindAttack.SetAttributes(skillDamage, 0f, critChance, true);
                    newWindAttack.skillID = 115;
                    break;
                case ElementalAugmentType.Water:
                    DamageOverTimeAttack waterAttack = Instantiate(waterAugmentThrowEffect, transform.position, Quaternion.identity).GetComponent<DamageOverTimeAttack>();
                    // The water follow-up deals half damage with integer division, so 25 gives 12.
                    waterAttack.DefineParameters(skillDamage / 2, 0, critChance, 4, 1, 0.5f);
                    waterAttack.skillDamageCollider.skillID = 115;
                    break;
            }

            Destroy(gameObject);
        }
    }

    private void FixedUpdate()
    {
        // Moves in FixedUpdate by speed × fixedDeltaTime, so the distance depends on physics steps
        // and not on frame rate.
        transform.position = transform.position + movingSpeed * Time.fixedDeltaTime * transform.right;
    }

    public ForgeableWeapon GetWeapon() { return spear; }
}
