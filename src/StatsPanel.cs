/*
 * Writes player stat values into TextMeshPro fields, choosing a format by StatName. Weapon damage
 * and revive count show the raw value. Critical chance, block chance and debuff resistance show
 * the given value as a percentage. The other nine stats are treated as increments: each is added
 * to a private running total, and the total is shown with a leading plus. Those totals last for
 * the component's lifetime, and nothing here resets them.
 */
using UnityEngine;
using TMPro;

public class StatsPanel : MonoBehaviour
{
    public TextMeshProUGUI weaponDamageValue;
    public TextMeshProUGUI criticalChanceValue;
    public TextMeshProUGUI attackSpeedValue;
    public TextMeshProUGUI skillDamageValue;
    public TextMeshProUGUI cooldownReductionValue;
    public TextMeshProUGUI movementSpeedValue;
    public TextMeshProUGUI dashCooldownValue;
    public TextMeshProUGUI magnetRadiusValue;
    public TextMeshProUGUI experienceBonusValue;
    public TextMeshProUGUI goldBonusValue;
    public TextMeshProUGUI materialDropRateValue;
    public TextMeshProUGUI blockChanceValue;
    public TextMeshProUGUI reviveCountValue;
    public TextMeshProUGUI debuffResistanceValue;

    /// <summary>
    /// Running sums of every increment passed in for each stat, as fractions where 0.1 means ten
    /// percent.
    /// </summary>
    private float attackSpeedIncrease;
    private float skillDamageIncrease;
    private float cooldownReductionIncrease;
    private float movementSpeedIncrease;
    private float dashCooldownIncrease;
    private float magnetRadiusIncrease;
    private float experienceBonusIncrease;
    private float goldBonusIncrease;
    private float materialDropRateIncrease;

    /// <summary>
    /// StatName values without a case leave every field unchanged.
    /// </summary>
    public void UpdateStatValue(StatName statName, float value)
    {
        switch (statName)
        {
            case StatName.WeaponDamage:
                weaponDamageValue.text = value.ToString();
                break;

            case StatName.CriticalChance:
                // Clamped to 1 before formatting: 0.153 shows as 15.3%, and 1.25 shows as 100.0%.
                if (value > 1.0f)
                {
                    value = 1.0f;
                }
                // F1 keeps one decimal and uses the current culture's decimal separator.
                string criticalInString = (value * 100).ToString("F1");
                criticalChanceValue.text = criticalInString + "%";
                break;

            case StatName.AttackSpeed:
                // Example: calls with 0.05 then 0.1 leave the total at 0.15, shown as +15.0%;
                // passing a full stat value each call instead of the change would count it again.
                attackSpeedIncrease += value;
                string attackSpeedInString = (attackSpeedIncrease * 100).ToString("F1");
                attackSpeedValue.text = "+" + attackSpeedInString + "%";
                break;

            case StatName.SkillDamage:
                skillDamageIncrease += value;
                string skillDamageInString = (skillDamageIncrease * 100).ToString("F1");
                skillDamageValue.text = "+" + skillDamageInString + "%";
                break;

            case StatName.SkillCooldown:
                cooldownReductionIncrease += value;
                string cooldownReductionInString = (cooldownReductionIncrease * 100).ToString("F1");
                cooldownReductionValue.text = "+" + cooldownReductionInString + "%";
                break;

            case StatName.MovementSpeed:
                movementSpeedIncrease += value;
                string movementInString = (movementSpeedIncrease * 100).ToString("F1");
                movementSpeedValue.text = "+" + movementInString + "%";
                break;

            case StatName.DashCooldown:
                dashCooldownIncrease += value;
                string dashCooldownInString = (dashCooldownIncrease * 100).ToString("F1");
                dashCooldownValue.text = "+" + dashCooldownInString + "%";
                break;

            case StatName.MagnetRadius:
                magnetRadiusIncrease += value;
                string magnetRadiusInString = (magnetRadiusIncrease * 100).ToString("F1");
                magnetRadiusValue.text = "+" + magnetRadiusInString + "%";
                break;

            case StatName.ExperienceGain:
                experienceBonusIncrease += value;
                string experienceBonusInString = (experienceBonusIncrease * 100).ToString("F1");
                experienceBonusValue.text = "+" + experienceBonusInString + "%";
                break;

            case StatName.GoldGain:
                goldBonusIncrease += value;
                string goldBonusInString = (goldBonusIncrease * 100).ToString("F1");
                goldBonusValue.text = "+" + goldBonusInString + "%";
                break;

            case StatName.MaterialDropChance:
                materialDropRateIncrease += value;
                string materialDropInString = (materialDropRateIncrease * 100).ToString("F1");
                materialDropRateValue.text = "+" + materialDropInString + "%";
                break;

            case StatName.BlockChance:
                // Unlike critical chance there is no clamp, so 1.2 shows as 120.0%.
                string blockInString = (value * 100).ToString("F1");
                blockChanceValue.text = blockInString + "%";
                break;

            case StatName.ReviveCount:
                // Float ToString without a format: 2 shows as 2, and 2.5 as 2.5.
                reviveCountValue.text = value.ToString();
                break;

            case StatName.DebuffResistance:
                // Same format as block chance: the value as given, times 100, with one decimal.
                string debuffInPercent = (value * 100).ToString("F1");
                debuffResistanceValue.text = debuffInPercent + "%";
                break;
        }
    }
}
