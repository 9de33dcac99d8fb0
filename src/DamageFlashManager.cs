/*
 * Drives the hurt feedback for a character. ProcessInvulnerability advances its timers by
 * Time.deltaTime, so it is meant to be called every frame. While CharacterStatus.isHurt is set, it
 * runs the knockback window, the sprite color flash and the invulnerability period, and it clears
 * them all when that period ends. Coroutines separately animate the post-process vignette on
 * damage or death. SetPostProcessVolume must be called before any vignette effect, since that is
 * where the Vignette override is fetched.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.Rendering.Universal;

// Handles the Flashes the Character goes Through after taking Damage
public class DamageFlashManager : MonoBehaviour
{
    protected float hurtKnockbackDuration = 0.2f;
    public float invulnerabilityDuration; // In Seconds
    protected float knockbackElapsedTime;
    protected bool alreadyKnockbacked;
    protected float elapsedInvulnerabilityTime;
    protected float flashTotalDuration = 0.15f;
    protected float elapsedFlashTime;
    protected bool flashFadingOut;
    protected Color flashColor = new Color(193f/255f, 112f/255f, 112f/255f);
    protected Color blockColor = new Color(91f/255f, 110f/255f, 225f/255f);
    public AnimationCurve vignetteEffectCurve;
    public AnimationCurve vignetteDeathCurve;
    public AnimationCurve malignousVignetteEffectCurve;
    public Volume postProcessVolume;
    private Vignette vignette;
    protected float vignetteTotalDuration = 0.5f;
    protected float vignetteDeathDuration = 0.8f;
    protected float vignetteElapsedTime;
    public Color malignousVignetteColor;
    public Color damageVignetteColor;

    protected CharacterStatus characterStatus;
    protected SpriteRenderer spriteRenderer;

    private void Awake() 
    {
        characterStatus = GetComponent<CharacterStatus>();
        spriteRenderer = GetComponentInChildren<SpriteRenderer>();
    }
    public void SetPostProcessVolume(Volume _postProcessVolume)
    {
        postProcessVolume = _postProcessVolume;
        // If the profile has no Vignette override, vignette stays null.
        postProcessVolume.profile.TryGet(out vignette);
    }
    public void ApplyVignetteEffect()
    {
        // The three vignette coroutines share this timer, so a new hit restarts the timeline of
        // any coroutine still running.
        vignetteElapsedTime = 0;

        if (GameplayManager.instance.GetCurrentDifficultySetting() == DifficultySetting.Malignous) {
            StartCoroutine(ProcessMalignousVignette());
        } else {
            StartCoroutine(ProcessVignette());
        }
    }
    public void ApplyDeathEffect()
    {
        vignetteElapsedTime = 0;
        StartCoroutine(ProcessDeathVignette());
    }

    // Function that Processes the Damage Flash and Invlunerability Period
    public void ProcessInvulnerability()
    {
        if (characterStatus.isHurt) {
            elapsedInvulnerabilityTime += Time.deltaTime;
            elapsedFlashTime += Time.deltaTime;

            // The 0.2 second knockback window runs only once per hurt period, because
            // alreadyKnockbacked is cleared only when invulnerability ends.
            if (!alreadyKnockbacked) {
                knockbackElapsedTime += Time.deltaTime;

                // Player Hurt Knockback
                if (knockbackElapsedTime > hurtKnockbackDuration) {
                    knockbackElapsedTime = 0;
                    characterStatus.isInHurtKnockback = false;
                    alreadyKnockbacked = true;
                }
            }
            
            // The flash alternates 0.15 second fades, white to tint and then tint to white, so one
            // full pulse takes 0.3 seconds and a 1 second invulnerability shows about three. The
            // tint is blockColor after a blocked attack and flashColor otherwise.
            if (flashFadingOut) {
                // Color Flash Fading Out
                if (characterStatus.justBlockedAttack) {
                    // The ratio can pass 1 in the frame that ends a fade; Color.Lerp clamps it.
                    spriteRenderer.color = Color.Lerp(blockColor, Color.white, elapsedFlashTime / flashTotalDuration);
                } else {
                    spriteRenderer.color = Color.Lerp(flashColor, Color.white, elapsedFlashTime / flashTotalDuration);
                }

                if (elapsedFlashTime > flashTotalDuration) {
                    elapsedFlashTime = 0;
                    spriteRenderer.color = Color.white;
                    flashFadingOut = false;
                }
            } else {
                // Color Flash Fading In
                if (characterStatus.justBlockedAttack) {
                    spriteRenderer.color = Color.Lerp(Color.white, blockColor, elapsedFlashTime / flashTotalDuration);
                } else {
                    spriteRenderer.color = Color.Lerp(Color.white, flashColor, elapsedFlashTime / flashTotalDuration);
                }

                if (elapsedFlashTime > flashTotalDuration) {
                    elapsedFlashTime = 0;
                    spriteRenderer.color = flashColor;
                    flashFadingOut = true;
                }
            }

            // Invulnerability Period Finished
            if (elapsedInvulnerabilityTime > invulnerabilityDuration) {
                elapsedInvulnerabilityTime = 0;
                alreadyKnockbacked = false;
                characterStatus.isHurt = false;
                characterStatus.justBlockedAttack = false;
                elapsedFlashTime = 0;
                spriteRenderer.color = Color.white;
                flashFadingOut = false;
            }
        }
    }

    private IEnumerator ProcessVignette()
    {
        while (vignetteElapsedTime < vignetteTotalDuration) {
            vignetteElapsedTime += Time.deltaTime;

            // The curve is sampled in seconds, not as a 0 to 1 fraction, so only its part from 0
            // to 0.5 seconds is used.
            vignette.intensity.value = vignetteEffectCurve.Evaluate(vignetteElapsedTime);

            yield return null;
        }
    }
    private IEnumerator ProcessMalignousVignette()
    {
        // On Malignous difficulty only the vignette color changes, blending from the damage color
        // to the malignous color over 0.5 seconds; intensity is left as it is.
        vignette.color.value = damageVignetteColor;
        while (vignetteElapsedTime < vignetteTotalDuration) {
            vignetteElapsedTime += Time.deltaTime;
            vignette.color.value = Color.Lerp(damageVignetteColor, malignousVignetteColor, vignetteElapsedTime/vignetteTotalDuration);
            yield return null;
        }
    }
    private IEnumerator ProcessDeathVignette()
    {
        // Uses the same vignetteEffectCurve, sampled over 0.8 seconds instead of 0.5.
        while (vignetteElapsedTime < vignetteDeathDuration) {
            vignetteElapsedTime += Time.deltaTime;

            vignette.intensity.value = vignetteEffectCurve.Evaluate(vignetteElapsedTime);

            yield return null;
        }
    }
}
