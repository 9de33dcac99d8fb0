/*
 * When the food is applied, spawns one experience orb within two units of the player and parents
 * it under the collectibles holder. It then sets the orb's amount and launches it toward a point
 * up to 0.4 units off its spawn point on each axis.
 */
using UnityEngine;

public class FishSkewer : FoodRecipe
{
    /* 
    * Create experience orbs that adds to the total of the character
    */

    public GameObject expCollectable;
    public int expAmount;

    public override void ApplyFoodEffectToCharacter()
    {
        // insideUnitCircle scaled by 2 can land anywhere in a disc of radius 2 around the player,
        // including its centre.
        Vector2 pos = new Vector2(StageManager.instance.player.transform.position.x, StageManager.instance.player.transform.position.y) + Random.insideUnitCircle * 2;

        // The implicit Vector2 to Vector3 conversion sets z to 0.
        Vector3 spawnPosition = pos;

        GameObject expCollectableObject = Instantiate(expCollectable, spawnPosition, Quaternion.identity);

        expCollectableObject.transform.parent = StageManager.instance.collectiblesHolder.transform;

        float yPos = Random.Range(-0.4f, 0.4f);
        float xPos = Random.Range(-0.4f, 0.4f);

        Vector3 offset = new Vector3(xPos, yPos, 0);

        Vector3 posWithOffset = spawnPosition + offset;

        //Launches projectile
        ExperienceCollectable expScript = expCollectableObject.GetComponent<ExperienceCollectable>();

        expScript.expAmount = expAmount;
        expScript.LaunchProjectile(posWithOffset);
    }
}
