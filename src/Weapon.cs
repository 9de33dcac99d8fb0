using System.Collections.Generic;
using UnityEngine;

/*
    This is a class used to define how all weapons should behave. All weapons inherit from this class and implement this class functions
    depending of the weapon behaviour.
*/

[CreateAssetMenu(fileName = "Weapon", menuName = "Player/CharacterWeapon", order = 2)]
public class Weapon : ScriptableObject
{

    public string weaponName;
    public UnityEngine.Localization.LocalizedString weaponLocalizedName;
    [TextArea(1,8)] public List<string> weaponDescriptions = new List<string>();
    public List<UnityEngine.Localization.LocalizedString> tooltipLocalizedDescriptions = new List<UnityEngine.Localization.LocalizedString>();
    [TextArea(1,8)] public List<string> levelDescriptions = new List<string>();
    public List<UnityEngine.Localization.LocalizedString> levelLocalizedDescriptions = new List<UnityEngine.Localization.LocalizedString>();
    public int weaponLevel = 1;
    public GameObject weaponEffect;
    public GameObject weaponHitEffect;
    public bool shouldHitEffectRotate;
    public int maxLevel;
    public int weaponDamage;
    public float weaponAttackSpeed;
    public float weaponKnockback;
    public float weaponSwipeSizeMultiplier = 1f;
    public bool isChargingWeapon;
    public int maxAmountOfCharges;
    public float chargingDelay;
    public CharacterClass weaponOwner; //to define which character this weapon belongs
    public bool isRangedWeapon;
    public bool isContinuousAttackWeapon;
    public WeaponSkillList weaponSkillList;
    public List<WeaponSkill> currentWeaponSkills = new List<WeaponSkill>();
    public List<StatusEffect> statusEffects = new List<StatusEffect>();
    public List<float> chancesToApplyStatus = new List<float>();
    public List<StatusEffect> afterDamageStatusEffects = new List<StatusEffect>();
    public List<float> chancesToApplyStatusAfterDamage = new List<float>();
    protected int weaponID; //used to assign SFX
    public float critChance = 0f;
    protected float baseWeaponAttackSpeed;
    protected float baseWeaponKnockback;
    protected int baseWeaponDamage;
    //obtained from CharacterScript
    protected CharacterStats characterStats;
    protected float elapsedWeaponCooldownTimer = 0;
    protected bool isInCooldown;
    protected Transform characterTransform;
    protected int weaponDamageWithoutTempBuffs;
    protected float weaponAttackSpeedWithoutTempBuffs;
    protected CharacterStatusEffectManager statusEffectManager;

//-----------------------------//

    //these are temporary buffs/ throw away buffs, buffs that does not accumulate in every level, instead they are replaced
    //by stronger versions EX: in level 2 you have +10% of attack speed, in level 3 you have +15% attack speed, the +10% from level 2 is wiped out,
    //isTempBuff must be passed with "false" only when the skill is established, so increases in damage and attack speed in the same level ups will be showcased.
    //example: when player picks up axel's E, which increase his attack speed in 10 and weapon damage in 5. The skill does this thrice, so we create 30 in attack speed
    //and 15 in damage, but only the last ones will stay, giving +10 attack speed and +5 weapon damage. However, the ui must be rendered with the attack speed and weapon damage
    //being accumulated, so weapon damage and attack speed + tempbuffs are saved separatedly for each weapon (they are applied in the skills weapon, so each instance
    //of weapon attribute "weaponDamageWithoutTempBuffs" and  "weaponAttackSpeedWithoutTempBuffs").

    public virtual void SetParameters(CharacterStats stats, Transform _characterTransform, CharacterStatusEffectManager _statusEffectManager){
        // This changes the ScriptableObject's own fields. Calling it again on the same instance
        // stacks the saved buffs again.
        characterStats = stats;
        characterTransform = _characterTransform;
        statusEffectManager = _statusEffectManager;

        // weaponAttackSpeed is a cooldown in seconds, so a stored attack-speed buff shortens it.
        // Example: 1.0 with a 0.2 buff becomes 0.8. Damage is rounded up, so 10 with a 0.15 buff
        // becomes 12.
        weaponAttackSpeed -= weaponAttackSpeed * SaveStateManager.instance.LoadBuffInfo(StatName.AttackSpeed);
        weaponDamage += Mathf.CeilToInt(weaponDamage * SaveStateManager.instance.LoadBuffInfo(StatName.WeaponDamage));
        // The base values are taken after the saved buffs, so later percentage changes scale from
        // the buffed value, not from the asset's raw value.
        baseWeaponAttackSpeed = weaponAttackSpeed;
        baseWeaponKnockback = weaponKnockback;
        baseWeaponDamage = weaponDamage;
        weaponDamageWithoutTempBuffs = baseWeaponDamage;
        weaponAttackSpeedWithoutTempBuffs = weaponAttackSpeed;
    }

    //this functions creates a copy of the weapon skill to avoid changing the scritable object in the editor
    public virtual void ApplyWeaponSkills(){

        if(SaveStateManager.instance.IsSmithingSystemUnlocked()){

            SerializableDictionary<int,int> skills = SaveStateManager.instance.LoadSmithingSystemSkills(weaponOwner);
            
            for(int i = 0; i < weaponSkillList.weaponSkills.Count; i++){

                // Only skills with a key in the saved smithing data are applied, at the level
                // stored there.
                if(skills.ContainsKey(weaponSkillList.weaponSkills[i].skillID)){
                    // Each skill is instantiated so that SetSkillLevel and ApplySkillEffect change
                    // a copy and never the shared asset.
                    WeaponSkill skillCopy = GameObject.Instantiate(weaponSkillList.weaponSkills[i]);
                    skillCopy.SetSkillLevel(skills[weaponSkillList.weaponSkills[i].skillID]);
                    skillCopy.ApplySkillEffect(characterStats, this);
                    currentWeaponSkills.Add(skillCopy);
                }

            }

        }
        
    }

//------------------------//

    public void IncreaseAttackSpeed(float amount, bool isTempBuff){
        // Percentages come from the base cooldown, so buffs add up in a straight line. Example:
        // base 1.0 with two 0.1 increases gives 0.8, not 0.81.
        weaponAttackSpeed -= baseWeaponAttackSpeed * amount;
        GameplayUIManager.instance.UpdateIndicatorSkillCooldown(GameplayIndicatorType.BasicAttack, weaponAttackSpeed);
        
        //aplicou tempbuff
        if(!isTempBuff){
            weaponAttackSpeedWithoutTempBuffs = weaponAttackSpeed;
        }
    }

    /// <summary>
    /// Undoes IncreaseAttackSpeed by the same base-relative amount. It does not touch
    /// weaponAttackSpeedWithoutTempBuffs.
    /// </summary>
    public void DecreaseAttackSpeed(float amount){
        weaponAttackSpeed += baseWeaponAttackSpeed * amount;
        GameplayUIManager.instance.UpdateIndicatorSkillCooldown(GameplayIndicatorType.BasicAttack, weaponAttackSpeed);
    }

    public void IncreaseWeaponDamage(float amount, bool isTempBuff){
        // Floor rounding from the base damage. Example: base 12 with 0.1 adds 1. The matching
        // decrease also floors, so a pair of calls cancels out exactly.
        weaponDamage += Mathf.FloorToInt(baseWeaponDamage * amount);
        GameplayUIManager.instance.UpdateIndicatorSkillDamage(GameplayIndicatorType.BasicAttack, weaponDamage);

        //aplicou tempbuff
        if(!isTempBuff){
            weaponDamageWithoutTempBuffs = weaponDamage;
        }
    }

    public void DecreaseWeaponDamage(float amount){
        weaponDamage -= Mathf.FloorToInt(baseWeaponDamage * amount);
        // Damage is clamped at zero, so extra decreases cannot make it negative.
        if(weaponDamage < 0){
            weaponDamage = 0;
        }
        GameplayUIManager.instance.UpdateIndicatorSkillDamage(GameplayIndicatorType.BasicAttack, weaponDamage);
    }

    public virtual void PerformWeaponAttack(Vector3 position, Vector3 direction, Transform characterTransform){
        
    }

    public virtual void PerformChargedWeaponAttack(Vector3 position, Vector3 direction, Transform characterTransform, int chargeLevel){
        if(isChargingWeapon){
        }
    }

    public virtual void StartContinuousAttack(){

    }

    public virtual void ProcessContinuousAttack(Vector3 position, Vector3 direction, Transform characterTransform){

    }

    public virtual void FinishContinuousAttack(){

    }

    public virtual void IncreaseWeaponLevel(){

    }

    public virtual void DecreaseWeaponLevel(){
        weaponLevel -= 1;
        // The level never drops below 1, which keeps the description index valid.
        if(weaponLevel < 1){
            weaponLevel = 1;
        }
    }

    public virtual string GetWeaponDescription(){
        // weaponLevel starts at 1, so it indexes from zero. The list needs one entry per level up
        // to maxLevel.
        return tooltipLocalizedDescriptions[weaponLevel - 1].GetLocalizedString();
    }

    public virtual UnityEngine.Localization.LocalizedString GetWeaponDescriptionLocalizedString(){
        return tooltipLocalizedDescriptions[weaponLevel - 1];
    }

    public virtual string GetWeaponName(){

        return weaponLocalizedName.GetLocalizedString();

    }

    public virtual UnityEngine.Localization.LocalizedString GetWeaponNameLocalizedString(){
        return weaponLocalizedName;
    }

    public virtual int GetWeaponID(){
        return weaponID;
    }

    public virtual void ProcessWeaponCooldown(){
        if(isInCooldown){
            elapsedWeaponCooldownTimer += Time.deltaTime;
            // The fill ratio runs from 0 to 1 over the cooldown. It is set to exactly 1 at the
            // end, because the last frame may pass 1.
            float amount = elapsedWeaponCooldownTimer / weaponAttackSpeed;
            GameplayUIManager.instance.UpdateIndicatorFillAmount(GameplayIndicatorType.BasicAttack, amount);
            if(elapsedWeaponCooldownTimer > weaponAttackSpeed){
                elapsedWeaponCooldownTimer = 0;
                GameplayUIManager.instance.UpdateIndicatorFillAmount(GameplayIndicatorType.BasicAttack, 1);
                isInCooldown = false;
            }
        }
    }

    public virtual int GetWeaponDamageWithoutBuffs(){
        return weaponDamageWithoutTempBuffs;
    }

    public virtual int GetWeaponDamageForNextLevel(){
        return weaponDamageWithoutTempBuffs; //o mesmo para todas arma atualemente
    }

    public virtual float GetWeaponAttackSpeedForNextLevel(){
        return weaponAttackSpeedWithoutTempBuffs; //o mesmo para todas armas atualemente
    }

    public bool IsWeaponOnCooldown(){
        return isInCooldown;
    }

    //It might happen when player changes a weapon which has a buff applied (requested by QA). WeaponSkills are setted again when the weapon
    //changes, so attackspeed and weapondamage must be updated with the other buffs accordingly.
    private void ApplyPreviouslyObtainedBuffs(){
        // Buffs already active on the character are applied again as temporary buffs, so the
        // "without temp buffs" values stay as they were.
        StatBuff attackSpeedBuff = statusEffectManager.GetApplyedStatusEffect("AttackSpeed") as StatBuff;
        if(attackSpeedBuff != null){
            IncreaseAttackSpeed(attackSpeedBuff.effectStrength, true);
        }

        StatBuff weaponDamageBuff = statusEffectManager.GetApplyedStatusEffect("WeaponDamage") as StatBuff;
        if(weaponDamageBuff != null){
            IncreaseWeaponDamage(weaponDamageBuff.effectStrength, true);
        }
    }

    public void AddStatusEffect(StatusEffect effect, float chanceToApply = 1f, bool isStatusAppliedAfterDamage = false){

        bool containsEffect = false;

        // An effect name already in either list is skipped, so the first chance added for an
        // effect is the one kept.
        foreach(StatusEffect element in statusEffects){
            if(element.effectName == effect.effectName){
                containsEffect = true;
                break;
            }
        }   
        foreach(StatusEffect element in afterDamageStatusEffects){
            if(element.effectName == effect.effectName){
                containsEffect = true;
                break;
            }
        }


        // Ranged weapons get half the chance. Example: 0.6 becomes 0.3. Because of this, a 1.0
        // chance no longer takes the always-apply path.
        if(isRangedWeapon){
            chanceToApply = chanceToApply / 2;
        }

        if(!containsEffect){

            if(isStatusAppliedAfterDamage){
                afterDamageStatusEffects.Add(effect);
                chancesToApplyStatusAfterDamage.Add(chanceToApply);
                return;
            }

            statusEffects.Add(effect);
            chancesToApplyStatus.Add(chanceToApply);
        }

    }

}
