/*
 * A material pickup that adds materialAmount of its MaterialInfo to the character on contact with
 * the player or a collector. When healsWhenCollected is set, it also heals by healingAmount.
 * ResetCollectable puts both counts back to one, whatever materialAmount the prefab started with.
 */
using UnityEngine;

public class MaterialCollectable : Collectable
{
    public MaterialInfo materialInfo;

    /// <summary>
    /// Combining adds to this value, and a transmutation raises it by one.
    /// </summary>
    public int materialAmount = 1;
    int healingAmount = 1;

    public bool healsWhenCollected;

    private void Update()
    {
        ProcessMotions();
    }

    private void FixedUpdate()
    {
        ProcessLaunch();
        ProcessMagnetize();
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Player"))
        {
            soundEffectsManager.PlaySound("event:/SFX/UI/Material_Pickup");
            collision.GetComponent<Character>().IncreaseMaterialAmount(materialInfo, materialAmount);
            if (healsWhenCollected)
                collision.GetComponent<Character>().HealCharacter(healingAmount);
            ResetCollectable();
            gameObject.SetActive(false);
        }
        else if (collision.CompareTag("Collector"))
        {
            soundEffectsManager.PlaySound("event:/SFX/UI/Material_Pickup");
            StageManager.instance.player.IncreaseMaterialAmount(materialInfo, materialAmount);
            if (healsWhenCollected)
                StageManager.instance.player.HealCharacter(healingAmount);
            ResetCollectable();
            gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// The set amount lasts only until the next reset, which puts it back to 1.
    /// </summary>
    public void SetHealingAmount(int amount)
    {
        healingAmount = amount;
    }

    public override void ResetCollectable()
    {
        base.ResetCollectable();
        materialAmount = 1;
        healingAmount = 1;
    }

    /// <summary>
    /// Ignores newAmount and adds one, so a pickup holding 3 becomes 4; only the first call counts
    /// until a reset.
    /// </summary>
    public override void ApplyTransmutation(int newAmount)
    {
        if (valueAlreadyIncreasedByTransmutation)
            return;

        materialAmount++;
        valueAlreadyIncreasedByTransmutation = true;
    }
}
