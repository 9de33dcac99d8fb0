/*
 * Turns collectables that touch the circle into another kind: gold into experience, experience
 * into gold and, when enabled, a material into a random stage material. Each conversion disables
 * the old item's collider, spawns a damaging burst at its position and gets the replacement from
 * CollectablesManager's pool, creating and registering one on a miss. It then gives the
 * replacement the converted value, launches it from the burst position and deactivates the old
 * item. DefineParameters must run first, otherwise damage, crit and bonus stay at zero.
 */
using System.Collections.Generic;
using UnityEngine;

public class TransmutationCircle : MonoBehaviour
{
    public GameObject conversionDamageEffect;
    public List<GameObject> goldCollectablePrefabs = new List<GameObject>();
    public List<GameObject> expCollectablePrefabs = new List<GameObject>();
    private float conversionBonus;
    private bool affectsMaterials;

    private int damage;
    private float critChance;

    public void DefineParameters(int skillDamage ,float _critChance,  float _conversionBonus, bool _affectsMaterials)
    {
        conversionBonus = _conversionBonus;
        affectsMaterials = _affectsMaterials;
        damage = skillDamage;
        critChance = _critChance;
    }

    public void ConvertGoldToExp(GoldCollectable goldCollectable)
    {
        // Turning the collider off first stops the item from raising further trigger contacts
        // while it is being replaced.
        goldCollectable.GetComponent<Collider2D>().enabled = false;
        GameObject burstEffect = Instantiate(conversionDamageEffect, goldCollectable.transform.position, Quaternion.identity);
        BurstAttack burstAttack = burstEffect.GetComponent<BurstAttack>();
        burstAttack.DefineParameters(damage, 0, critChance);

        // For example, 7 gold with a 0.5 bonus gives 700 + ceil(350) = 1050 experience.
        int convertedValue = goldCollectable.goldAmount * 100;

        if (!goldCollectable.IsValueAlreadyIncreasedByTransmutation())
        {
            convertedValue += Mathf.CeilToInt(convertedValue * conversionBonus);
        }
        int prefabIndex = 0;
        // The tier comes from the original gold amount, not the converted value: under 5, under
        // 10, under 100, then everything else. This means expCollectablePrefabs needs four
        // entries, and 7 gold uses index 1.
        if (goldCollectable.goldAmount < 5)
        {
            prefabIndex = 0;
        }
        else if (goldCollectable.goldAmount < 10)
        {
            prefabIndex = 1;
        }
        else if (goldCollectable.goldAmount < 100)
        {
            prefabIndex = 2;
        }
        else
        {
            prefabIndex = 3;
        }

        // Pooled objects are looked up by prefab name. A miss creates a new instance and adds it
        // to the pool for later reuse.
        GameObject expCollectablePrefab = CollectablesManager.instance.GetCollectableFromPool(expCollectablePrefabs[prefabIndex].name);
        if (expCollectablePrefab == null)
        {
            expCollectablePrefab = Instantiate(expCollectablePrefabs[prefabIndex], burstAttack.transform.position, Quaternion.identity);
            CollectablesManager.instance.AddCollectableToPool(expCollectablePrefab);
        }
        else
        {
            // A reused object is moved before it is activated, so it does not appear at its old
            // position.
            expCollectablePrefab.transform.position = burstAttack.transform.position;
            expCollectablePrefab.SetActive(true);
        }

        Vector3 targetPosition = burstAttack.transform.position;
        ExperienceCollectable expCollectableComponent = expCollectablePrefab.GetComponent<ExperienceCollectable>();
        expCollectableComponent.ApplyTransmutation(convertedValue);
        // The launch target is the same point the replacement was placed at.
        expCollectableComponent.LaunchProjectile(targetPosition);

        goldCollectable.DeactivateCollectable();
    }

    public void ConvertExpToGold(ExperienceCollectable expCollectable)
    {
        expCollectable.GetComponent<Collider2D>().enabled = false;
        GameObject burstEffect = Instantiate(conversionDamageEffect, expCollectable.transform.position, Quaternion.identity);
        BurstAttack burstAttack = burstEffect.GetComponent<BurstAttack>();
        burstAttack.DefineParameters(damage, 0, critChance);

        // Integer division truncates: 250 experience gives 2 gold, and a 0.5 bonus adds ceil(1) =
        // 1 for a total of 3. Anything under 100 experience converts to 0 before the bonus.
        int convertedValue = expCollectable.expAmount / 100;

        if (!expCollectable.IsValueAlreadyIncreasedByTransmutation())
        {
            convertedValue += Mathf.CeilToInt(convertedValue * conversionBonus);
        }

        int prefabIndex = 0;
        // Uses the same four tiers as gold scaled by 100, chosen from the original experience
        // amount.
        if (expCollectable.expAmount < 500)
        {
            prefabIndex = 0;
        }
        else if (expCollectable.expAmount < 1000)
        {
            prefabIndex = 1;
        }
        else if (expCollectable.expAmount < 10000)
        {
            prefabIndex = 2;
        }
        else
        {
            prefabIndex = 3;
        }

        GameObject goldCollectablePrefab = CollectablesManager.instance.GetCollectableFromPool(goldCollectablePrefabs[prefabIndex].name);
        if(goldCollectablePrefab == null)
        {
            goldCollectablePrefab = Instantiate(goldCollectablePrefabs[prefabIndex], burstAttack.transform.position, Quaternion.identity);
            CollectablesManager.instance.AddCollectableToPool(goldCollectablePrefab);
        }
        else
        {
            goldCollectablePrefab.transform.position = burstAttack.transform.position;
            goldCollectablePrefab.SetActive(true);
        }

        Vector3 targetPosition = burstAttack.transform.position;
        GoldCollectable goldCollectableComponent = goldCollectablePrefab.GetComponent<GoldCollectable>();
        goldCollectableComponent.ApplyTransmutation(convertedValue);
        goldCollectableComponent.LaunchProjectile(targetPosition);

        expCollectable.DeactivateCollectable();
    }

    public void ConvertMaterial(MaterialCollectable materialCollectable)
    {
        // With material conversion off, the item is left untouched and no burst is spawned.
        if (!affectsMaterials)
        {
            return;
        }

        materialCollectable.GetComponent<Collider2D>().enabled = false;
        GameObject burstEffect = Instantiate(conversionDamageEffect, materialCollectable.transform.position, Quaternion.identity);
        BurstAttack burstAttack = burstEffect.GetComponent<BurstAttack>();
        burstAttack.DefineParameters(damage, 0, critChance);
        
        List<MaterialDropInfo> materials = StageManager.instance.stageMaterials;
        // The draw does not exclude the item's own kind, and whichever material is drawn is given
        // a value of 1.
        int materialIndex = Random.Range(0, materials.Count);
        GameObject materialCollectablePrefab = CollectablesManager.instance.GetCollectableFromPool(materials[materialIndex].materialPrefab.name);
        if (materialCollectablePrefab == null)
        {
            materialCollectablePrefab = Instantiate(materials[materialIndex].materialPrefab, burstAttack.transform.position, Quaternion.identity);
            CollectablesManager.instance.AddCollectableToPool(materialCollectablePrefab);
        }
        else
        {
            materialCollectablePrefab.transform.position = burstAttack.transform.position;
            materialCollectablePrefab.SetActive(true);
        }

        Vector3 targetPosition = burstAttack.transform.position;
        MaterialCollectable materialCollectableComponent = materialCollectablePrefab.GetComponent<MaterialCollectable>();
        materialCollectableComponent.ApplyTransmutation(1);
        materialCollectableComponent.LaunchProjectile(targetPosition);
        materialCollectable.DeactivateCollectable();
    }
}
