/*
 * A skill asset whose DefineRandomMaterial picks one of the stage's extra-level materials at
 * random and sets its amount to between 50% and 100% of the listed amount, rounded up.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "GetMaterialSkill", menuName = "Player/Skill/GetMaterialSkill")]
public class StageMaterialSkill : CharacterSkill
{
    public CollectedMaterialInfo materialInfo;

    public void DefineRandomMaterial()
    {
        List<CollectedMaterialInfo> stageMaterials = StageManager.instance.GetStageMaterialsForExtraLevel();

        // With an empty list, nothing is assigned and materialInfo keeps its previous value.
        if(stageMaterials.Count > 0)
        {
            int rng = Random.Range(0, stageMaterials.Count);
            float amountRNG = Random.Range(0.5f, 1f);

            materialInfo = stageMaterials[rng];
            // Rounding up keeps the result at least 1 when the listed amount is positive, e.g. 5 ×
            // 0.5 = 2.5 becomes 3.
            materialInfo.amount = Mathf.CeilToInt(stageMaterials[rng].amount * amountRNG);
        }
    }
}
