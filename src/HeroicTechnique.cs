using UnityEngine;

/// <summary>
/// Heroic skill whose effect depends on the equipped weapon type. Dual axes spawn an axe spawner
/// registered with the blacksmith. The spear drops a damaging rain at the aim point. The claymore
/// hands its attack to the blacksmith. Dual axes and spear each cost 50 durability followed by a
/// break check. LevelUpSkill flips the flags and values that ApplySkillEffect passes to each
/// branch. With no weapon equipped, nothing happens and no cooldown starts.
/// </summary>
public class HeroicTechnique : CharacterSkill
{
    public GameObject dualAxesHeroicSpawnerPrefab;
    public GameObject spearRainPrefab;

    public int dualAxesAmount = 5;
    public float claymoreInvulnerabilityDuration;

    private float spearRainSizeMultiplier = 1;
    private bool claymoreInvulnerabilityActive;
    private bool claymoreThirdWaveActive;
    private bool shouldCauseStun;
    private bool shouldSpawnRotatingAxes;

    //spear arguments
    public float spearRainDuration;
    public float spearRainDamageIntervals;
    private bool shouldSpearHeal;
    private bool shouldSpearStay;
    public float spearStayDuration;
    public float spearRainRange;


    private Blacksmith blacksmith;  
    private float healChance;


    public override void InitializeSkill(CharacterStatusEffectManager statusEffectManager)
    {
        base.InitializeSkill(statusEffectManager);
        blacksmith = StageManager.instance.player as Blacksmith;
    }

    /// <summary>
    /// Level 2 enables spear healing at 2.5%, level 3 enables rotating axes, lingering spears and
    /// claymore invulnerability, and level 4 raises heal chance to 5%. Any other level doubles the
    /// axes to 10, scales spear rain by 1.5 and enables the claymore third wave.
    /// </summary>
    public override void LevelUpSkill()
    {
        base.LevelUpSkill();

        if (currentLevel == 2)
        {
            shouldSpearHeal = true;
            healChance = 0.025f;
        }
        else if (currentLevel == 3)
        {
            shouldSpawnRotatingAxes = true;
            shouldSpearStay = true;
            claymoreInvulnerabilityActive = true;
        }
        else if(currentLevel == 4)
        {
            healChance = 0.05f;
        }
        else
        {
            dualAxesAmount = 10;
            spearRainSizeMultiplier = 1.5f;
            claymoreThirdWaveActive = true;
        }
    }

    public override void ApplySkillEffect(Vector3 position, Vector3 direction, Transform characterTransform, float _critChance)
    {
        // Cooldown is set only inside this block, so using the skill unarmed costs nothing.
        if (blacksmith.HasWeaponEquipped())
        {
            ForgeableWeapon _currentWeapon = blacksmith.GetCurrentWeapon();

            switch (_currentWeapon.weaponType)
            {
                case ForgeableWeaponType.DualAxes:
                    GameObject spawnedObject = Instantiate(dualAxesHeroicSpawnerPrefab, characterTransform.position, Quaternion.identity);
                    DualAxesHeroicSpawner dualAxesHeroicSpawner = spawnedObject.GetComponent<DualAxesHeroicSpawner>();
                    // The axes deal triple weapon damage, so 20 becomes 60, and inherit the
                    // weapon's augment and legendary status.
                    dualAxesHeroicSpawner.DefineParameters(_currentWeapon.weaponDamage * 3, _critChance, dualAxesAmount, shouldSpawnRotatingAxes, _currentWeapon.GetCurrentElementalAugment(), healChance, _currentWeapon.IsLegendaryWeapon());
                    blacksmith.DefineDualAxeHeroicSpawner(dualAxesHeroicSpawner);

                    // Durability is spent before the break check, so a weapon at 50 or less breaks
                    // right after the technique.
                    blacksmith.DecreaseWeaponDurability(50, true);
                    blacksmith.CheckWeaponBreak();
                    break;
                case ForgeableWeaponType.Spear:
                    Spear spear = _currentWeapon as Spear;

                    // The aim direction becomes an angle and then a point spearRainRange units
                    // from the character along it. This is the gamepad placement.
                    float angle = Mathf.Atan2(direction.y, direction.x) * 180 / Mathf.PI;

                    Vector3 instantiatedPosition = new Vector3(characterTransform.position.x + Mathf.Cos(angle * Mathf.Deg2Rad) * spearRainRange, characterTransform.position.y + Mathf.Sin(angle * Mathf.Deg2Rad) * spearRainRange, 0);
                    // Without a gamepad, the crosshair position replaces the computed point.
                    if(!blacksmith.IsBeingControlledByGamepad())
                    {
                        Vector3 virtualMousePos = blacksmith.GetCrosshairPosition();
                        instantiatedPosition = new Vector3(virtualMousePos.x, virtualMousePos.y, 0);
                    }

                    GameObject spearRain = Instantiate(spearRainPrefab, instantiatedPosition, Quaternion.identity);
                    // The spear's own crit bonus is added on top of the caster's crit chance.
                    spearRain.GetComponent<SpearHeroicAttack>().DefineParameters(_currentWeapon.weaponDamage, 0.3f, _critChance + spear.GetCritChanceBonus(), spearRainDuration, spearRainSizeMultiplier, spearRainDamageIntervals, shouldSpearStay, spearStayDuration, shouldSpearHeal, _currentWeapon.GetCurrentElementalAugment(), _currentWeapon.IsLegendaryWeapon());
                    blacksmith.DecreaseWeaponDurability(50, true);
                    blacksmith.CheckWeaponBreak();
                    break;
                case ForgeableWeaponType.Claymore:
                    // The claymore gets twice the current heal chance, for example 0.05 becomes
                    // 0.1.
                    blacksmith.InitiateClaymoreHeroicTechnique(_currentWeapon.weaponDamage, 7f, claymoreThirdWaveActive, shouldCauseStun, healChance * 2, claymoreInvulnerabilityActive, claymoreInvulnerabilityDuration);
                    break;
            }

            isInCooldown = true;
        }
    }
}
