/*
 * Switches the assigned sprite renderer to a named sorting layer, doing nothing when no renderer
 * is assigned.
 */
using UnityEngine;

public class SpriteSortingLayerChanger : MonoBehaviour
{
    //script for changing an sprite layer
    public SpriteRenderer spriteRenderer;

    public void ChangeSortingLayer(string layerName)
    {
        if (spriteRenderer != null)
        {
            spriteRenderer.sortingLayerName = layerName;
        }
    }
}
