/*
 * Switches the projectile sprite between the "Foreground" layer at order 3 and the "Background"
 * layer at order -5.
 */
using FMODUnity;
using UnityEngine;

public class BlobArchProjectile : EnemyArchProjectile
{
    public SpriteRenderer spriteRenderer;

    void RestoreSortingLayer()
    {
        spriteRenderer.sortingLayerName = "Foreground";
        spriteRenderer.sortingOrder = 3;
    }

    void ChangeSortingLayer()
    {
        spriteRenderer.sortingLayerName = "Background";
        spriteRenderer.sortingOrder = -5;
    }
}
