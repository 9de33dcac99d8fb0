/*
 * An arcing projectile that can show a stretched path strip from its launch point to its landing
 * spot. It can also spawn a weighted-random number of bees. HideIndicator hides both the landing
 * marker and the strip.
 */
using FMODUnity;
using System.Collections.Generic;
using UnityEngine;

public class BeehiveArchProjectile : EnemyArchProjectile
{
    public GameObject beePrefab;
    public List<Transform> beeSpawnPoins = new List<Transform>();
    public List<float> beeChances = new List<float>();
    public SoundEffectsManager soundEffectsManager;
    public bool hasPathIndicator;
    public GameObject variablePathIndicator;
    public SpriteRenderer variablePathDamageAreaRenderer;
    public SpriteRenderer variablePathBorderRenderer;
    public override void DefineProjectileDestination(Vector3 position)
    {
        base.DefineProjectileDestination(position);

        startPosition = transform.position;

        float distanceX = destination.x - startPosition.x;
        float distanceY = destination.y - startPosition.y;

        flyingSpeed = new Vector2(distanceX / thrownDuration, distanceY / thrownDuration);

        destinationIndicator.transform.parent = null;
        destinationIndicator.transform.position = destination;

        finalIndicatorScale = circleArea.localScale;

        // The strip is detached so it stays put while the projectile flies, and it is placed at
        // the destination. Its width is set to the flight distance, and it is rotated to point
        // from the destination back to the start. For example, a start at (0,0) and a destination
        // at (3,4) give a width of 5 and a direction of (-0.6,-0.8), which is about -126.9
        // degrees.
        if(hasPathIndicator)
        {
            variablePathIndicator.transform.parent = null;

            variablePathIndicator.transform.position = destinationIndicator.transform.position;

            variablePathDamageAreaRenderer.size = new Vector2(Vector3.Distance(startPosition, destination), variablePathDamageAreaRenderer.size.y);
            variablePathBorderRenderer.size = new Vector2(Vector3.Distance(startPosition, destination), variablePathBorderRenderer.size.y);

            Vector3 dir = (new Vector3(startPosition.x, startPosition.y, 0) - destination).normalized;
            variablePathIndicator.transform.eulerAngles = new Vector3(0, 0, Mathf.Atan2(dir.y, dir.x) * 180 / Mathf.PI);

            variablePathIndicator.SetActive(true);
        }

        elapsedThrownTime = 0f;

        isGoingToDestination = true;

        destinationIndicator.gameObject.SetActive(true);
    }

    public override void HideIndicator()
    {
        destinationIndicator.gameObject.SetActive(false);

        if (hasPathIndicator)
        {
            variablePathIndicator.SetActive(false);
        }
    }

    /// <summary>
    /// Weighted pick in which the chosen index is itself the number of bees. For example,
    /// beeChances [2,1,1] total 4; a roll of 2.7 passes at the running sum 3, so index 1 gives one
    /// bee at beeSpawnPoins[0]. Index 0 spawns nothing and plays no sound, and beeSpawnPoins needs
    /// at least as many entries as the highest index.
    /// </summary>
    void SpawnBees()
    {
        float totalWeight = 0;
        int randomItemID = 0;

        //Generating the total weight

        for (int i = 0; i < beeChances.Count; i++)
        {
            totalWeight += beeChances[i];
        }

        //Picking the random item

        float randomWeight = Random.Range(0, totalWeight);
        float combinedWeight = 0;

        for (int i = 0; i < beeChances.Count; i++)
        {
            combinedWeight += beeChances[i];

            if (randomWeight < combinedWeight)

            {
                randomItemID = i;
                break;
            }
        }

        if(randomItemID > 0)
        {
            soundEffectsManager.PlaySound("event:/SFX/Enemies/Bees");
        }

        for(int i = 0; i < randomItemID; i++)
        {
            Instantiate(beePrefab, beeSpawnPoins[i].position, Quaternion.identity);
        }
    }
}
