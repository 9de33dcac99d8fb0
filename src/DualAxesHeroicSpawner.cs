/*
 * Summons heroic axes around the player. DefineParameters stores the damage setup, places one axe
 * effect on each spawn point and can add four orbiting axes. Each LaunchAxeProjectile call then
 * removes the last effect and fires a DualAxeHeroicProjectile at the given angle. The spawner
 * destroys itself when its axe count reaches zero, so it takes axeAmount launches to use it up.
 * Legendary mode switches the animations and sounds to the dark variant.
 */
using System.Collections.Generic;
using UnityEngine;

public class DualAxesHeroicSpawner : MonoBehaviour
{
    public GameObject rotatingAxePrefab;

    public GameObject axeEffectPrefab;
    public GameObject axeProjectilePrefab;
    public SoundEffectsManager soundEffectsManager;
    public List<Transform> effectSpawnPoints = new List<Transform>();

    private List<GameObject> axeEffects = new List<GameObject>();
    private Transform characterTransform;
    private int amountOfAxes, skillDamage;
    private float critChance, healChance;
    private ElementalAugmentType augmentType;
    private bool isLegendary;

    public void DefineParameters(int damage, float _critChance, int axeAmount, bool shouldSpawnRotatingAxes, ElementalAugmentType _augmentType, float _healChance, bool _isLegendary)
    {
        characterTransform = StageManager.instance.player.transform;
        skillDamage = damage;
        critChance = _critChance;
        augmentType = _augmentType;
        healChance = _healChance;
        isLegendary = _isLegendary;
        amountOfAxes = axeAmount;

        for (int i = 0; i < amountOfAxes; i++)
        {
            // effectSpawnPoints needs at least axeAmount entries, since axe i uses point i.
            GameObject effect = Instantiate(axeEffectPrefab, effectSpawnPoints[i]);

            if (isLegendary)
            {
                effect.GetComponent<Animator>().Play("LegendaryStart");
            }

            axeEffects.Add(effect);
        }

        if(shouldSpawnRotatingAxes)
        {
            // The four orbiting axes start 90 degrees apart, and each turns a full 360 degrees;
            // for example, the second goes from 90 to 450.
            SpawnRotatingAxe(0, 360);
            SpawnRotatingAxe(90, 90 + 360);
            SpawnRotatingAxe(180, 180 + 360);
            SpawnRotatingAxe(270, 270 + 360);
        }

        if (isLegendary)
        {
            soundEffectsManager.PlaySound("event:/SFX/Player/Hanvilton/Dark_Axe_Summon");
        }
        else
        {
            soundEffectsManager.PlaySound("event:/SFX/Player/Hanvilton/Holy_Axe_Summon");
        }
    }

    public void LaunchAxeProjectile(float angle)
    {
        // Axes are thrown from the end of the list, so effects disappear in reverse spawn order.
        // For example, with 3 axes the first launch removes index 2 and leaves a count of 2.
        Destroy(axeEffects[amountOfAxes - 1]);
        axeEffects.RemoveAt(amountOfAxes - 1);
        amountOfAxes -= 1;

        DualAxeHeroicProjectile projectile = Instantiate(axeProjectilePrefab, characterTransform.transform.position, Quaternion.identity).GetComponent<DualAxeHeroicProjectile>();
        projectile.DefineParameters(skillDamage, critChance, augmentType);
        // Heal chance is set on the collider separately because the projectile's DefineParameters
        // does not take it.
        projectile.skillDamageCollider.healChance = healChance;
        // The z angle becomes the flight heading, because the projectile moves along its local
        // right axis.
        projectile.transform.eulerAngles = new Vector3(0, 0, angle);

        if (isLegendary)
        {
            projectile.GetComponent<Animator>().Play("LegendaryStart");
            soundEffectsManager.PlaySound("event:/SFX/Player/Hanvilton/Dark_Axe_Throw");
        }
        else
        {
            soundEffectsManager.PlaySound("event:/SFX/Player/Hanvilton/Holy_Axe_Throw");
        }

        if (amountOfAxes <= 0)
        {
            Destroy(gameObject);
        }
    }

    private void SpawnRotatingAxe(float initialRotation, float finalRotation)
    {
        Transform playerTransform = StageManager.instance.player.transform;

        // Orbiting axes spawn 0.16 above the player's position.
        SwirlingKnife axe = Instantiate(rotatingAxePrefab, new Vector3(playerTransform.position.x, playerTransform.position.y + 0.16f, 0.0f), Quaternion.identity).GetComponent<SwirlingKnife>();
        // Orbiting axes deal half the skill damage with integer division, so 25 becomes 12.
        axe.SetParameters(skillDamage / 2, critChance, 1, initialRotation, finalRotation, playerTransform, 4, true);
        axe.skillDamageCollider.healChance = healChance;
        
        if (isLegendary)
        {
            axe.GetComponent<Animator>().Play("LegendaryStart");
        }
    }
}
