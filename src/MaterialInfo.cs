/*
 * An asset holding a material's data: display text and sprite, shop and trade flags, price, value
 * and trade requirements. For boss materials it also stores the boss, area and stage they come
 * from.
 */
using UnityEngine;
using UnityEngine.Localization;

[CreateAssetMenu(fileName = "NewMaterial", menuName = "Materials/New Material Info", order = 1)]
public class MaterialInfo : ScriptableObject
{
    public MaterialType materialType;
    public Sprite materialUIImage;
    public string materialName;
    public string materialDescription;

    public LocalizedString localizedMaterialName;
    public LocalizedString localizedMaterialDescription;

    public int materialID;

    public bool isFieldMaterial;
    public bool isPurchaseable;
    public bool isSellable;
    public bool isBossMaterial;

    public BossNames bossName; 
    public int bossAreaIndex;
    public int bossStageIndex;

    public int sellingPrice;

    public int materialValue;
    public bool isTradeable;
    public bool isFromSecretArea;

    public System.Collections.Generic.List<CollectedMaterialInfo> materialsNeededForTrade;
    public System.Collections.Generic.List<CollectedMaterialInfo> fishNeededForTrade;

    /// <summary>
    /// Non-boss materials always report false; boss materials ask the save state about the stored
    /// boss, area and stage.
    /// </summary>
    public bool IsBossDefeated()
    {
        if (isBossMaterial)
        {
            return SaveStateManager.instance.IsBossDefeated(bossName, bossAreaIndex, bossStageIndex);
        }

        return false;
    }

    /// <summary>
    /// Reads only the localized description; the plain materialDescription string is not used here,
    /// and a null reference yields an empty string.
    /// </summary>
    public string GetMaterialDescription()
    {
        if (localizedMaterialDescription != null)
        {
            return localizedMaterialDescription.GetLocalizedString();
        }

        return "";
    }
}
