/*
 * Toggles a sprite mask on the main renderer based on overlapping Environment sprites. Triggers
 * add and remove those renderers, and while any are tracked, Update checks them. If the main
 * renderer shares a sorting layer with one of them and sits higher on y, the mask turns on and the
 * main sprite draws only outside it; otherwise masking turns off.
 */
using System.Collections.Generic;
using UnityEngine;

public class MaskChecker : MonoBehaviour
{
    List<SpriteRenderer> otherRenderers = new List<SpriteRenderer>();
    private bool isChecking = false;

    // Components
    public SpriteRenderer mainRenderer;
    public SpriteRenderer mask;

    private int frameCount;

    private void Start()
    {

    }

    private void Update()
    {
        if (isChecking)
        {
            frameCount++;

            // frameCount has to exceed 6, so the check runs on every seventh frame.
            if (frameCount > 6)
            {
                frameCount = 0;

                for (int i = 0; i < otherRenderers.Count; i++)
                {
                    if (otherRenderers[i] != null)
                    {
                        if (mainRenderer.sortingLayerName == otherRenderers[i].sortingLayerName && mainRenderer.transform.position.y > otherRenderers[i].transform.position.y)
                        {
                            mask.enabled = true;
                            mainRenderer.maskInteraction = SpriteMaskInteraction.VisibleOutsideMask;
                            // Returning on the first match keeps the mask on but skips null
                            // cleanup for that pass.
                            return;
                        }
                        else
                        {
                            mask.enabled = false;
                            mainRenderer.maskInteraction = SpriteMaskInteraction.None;
                        }
                    }
                }

                if (otherRenderers.Count > 0)
                {
                    for (int i = otherRenderers.Count - 1; i >= 0; i--)
                    {
                        // Null entries come from colliders with no SpriteRenderer or from
                        // destroyed objects. They are removed from the end backward so the
                        // remaining indices stay valid.
                        if (otherRenderers[i] == null)
                        {
                            otherRenderers.RemoveAt(i);
                        }
                    }
                }
            }
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Environment"))
        {
            otherRenderers.Add(collision.GetComponent<SpriteRenderer>());
            isChecking = true;
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.CompareTag("Environment"))
        {
            SpriteRenderer renderer = collision.GetComponent<SpriteRenderer>();
            otherRenderers.Remove(renderer);

            if (otherRenderers.Count <= 0)
            {
                isChecking = false;
                mask.enabled = false;
                mainRenderer.maskInteraction = SpriteMaskInteraction.None;
            }
        }
    }
}
