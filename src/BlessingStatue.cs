/*
 * Defines a blessing statue as a data asset holding its names, sprite, descriptions and carving
 * materials. It also declares virtual hooks that game systems call so the statue can alter waves,
 * field events, stage-buff and merchant odds, and react to stage results. Every hook here does
 * nothing, and each chance hook returns its input unchanged, so a subclass overrides only the
 * effects it has.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Localization;

public class BlessingStatue : ScriptableObject
{
    public int blessingStatueID;
    public string statueName;

    public Sprite statueSprite;
    public LocalizedString localizedStatueName;
    public LocalizedString localizedStatueDescription;
    [TextArea(1, 8)] public string description;

    /// <summary>
    /// Materials and amounts needed to carve this statue; the list starts empty rather than null.
    /// </summary>
    public List<UpgradeMaterialInfo> materialsNeededToCarve = new List<UpgradeMaterialInfo>();
    
    
    public virtual void InitiateInsideBattleVariables() { }
    
    public virtual void ProcessBlessingStatueUpdate() { }

    //Wave Blessings
    public virtual void ApplyBlessingsToWaveManager(WaveManager waveManager) { }

    //Field Blessings
    public virtual void ApplyBlessingToFieldMaterials(FieldEventManager fieldMaterialManager) { }
    /// <summary>
    /// Returns the chance as given, so a statue that does not override this leaves the odds
    /// untouched.
    /// </summary>
    public virtual float ApplyBlessingToStageBuffChance(float chance) { return chance; }
    public virtual void ApplyBlessingToSpecificStageBuffChances(List<StageBuffInfo> stageBuffInfo) { }

    //Merchant Blessings
    public virtual float ApplyBlessingToMerchantChance(float chance) { return chance; }
    public virtual float ApplyBlessingToShipMerchantChance(float chance) { return chance; }
    public virtual void ApplyBlessingToSpecificMerchantChance(List<MerchantInfo> merchantInfo) { }
    public virtual void ApplyBlessingToSpecificShipMerchantChance(List<ShipMerchantInfo> merchantInfo) { }

    //Material Collectable Blessing
    public virtual void ApplyBlessingToFieldMaterialHeal(MaterialCollectable material) { }
    public virtual void ApplyBlessingToAgressiveFieldMaterialDrop(FieldEvent fieldEvent) { }
    public virtual void ApplyBlessingToHealingFieldMaterialDrop(FieldEvent fieldEvent) { }
    public virtual void ApplyBlessingToPassiveFieldMaterialDrop(FieldEvent fieldEvent) { }
    public virtual void ApplyBlessingToAgressiveFieldMaterialHealth(FieldEvent fieldEvent) { }

    //Stage Result
    public virtual void ReactToStageEnd(bool isVictory) { }
}
