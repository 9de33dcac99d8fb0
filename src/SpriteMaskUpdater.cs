/*
 * Copies the renderer's sprite into the sprite mask every frame, so the mask follows animated
 * frames. Both components must sit on this object.
 */
using UnityEngine;

public class SpriteMaskUpdater : MonoBehaviour
{
    SpriteRenderer spriteRenderer;
    SpriteMask mask;

    private void Awake()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();
        mask = GetComponent<SpriteMask>();
    }

    // Update is called once per frame
    public void Update()
    {
        mask.sprite = spriteRenderer.sprite;
    }


}
