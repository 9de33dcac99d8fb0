/*
 * Weapon-type picker for the Blacksmith player. InitializeForging pauses the game by setting
 * timeScale to 0, pauses the SFX bus, starts a music snapshot, places the panel above the player
 * on screen and plays Show. DefineWeaponType accepts only the first choice, passes it to the
 * blacksmith and undoes each of those pauses before playing Hide. HideFinished deactivates the
 * panel.
 */
using FMOD.Studio;
using FMODUnity;
using UnityEngine;

public class ForgingSpecialUI : MonoBehaviour
{
    public Animator animator;
    private Blacksmith blacksmith;
    private bool alreadySelected = false;
    private Camera mainCamera;
    private bool isInitialized;
    private EventInstance pauseSnapshot;
    private Bus sfxBus;
    /// <summary>
    /// Setup runs once, on the first InitializeForging; the player is cast with "as", so blacksmith
    /// is null for any other player type.
    /// </summary>
    void Initialize()
    {
        blacksmith = StageManager.instance.player as Blacksmith;
        mainCamera = Camera.main;
        pauseSnapshot = RuntimeManager.CreateInstance("snapshot:/Music_Sidechain");
        sfxBus = RuntimeManager.GetBus("bus:/SFX");
        isInitialized = true;
    }

    public void InitializeForging()
    {
        if (!isInitialized)
        {
            Initialize();
        }
        pauseSnapshot.start();
        sfxBus.setPaused(true);
        // Converts a point 0.16 world units above the blacksmith into screen space, and keeps the
        // panel's own z value.
        transform.position = mainCamera.WorldToScreenPoint(new Vector3(blacksmith.transform.position.x, blacksmith.transform.position.y + 0.16f, transform.position.z));
        alreadySelected = false;
        Time.timeScale = 0.0f;
        animator.Play("Show", 0, 0.0f);
    }

    public void DefineWeaponType(int type)
    {
        // Further picks are ignored until the next InitializeForging resets this flag.
        if (alreadySelected)
            return;

        alreadySelected = true;
        blacksmith.DefineWeaponToForge((ForgeableWeaponType)type);
        pauseSnapshot.stop(STOP_MODE.ALLOWFADEOUT);
        sfxBus.setPaused(false);
        Time.timeScale = 1.0f;
        animator.Play("Hide", 0, 0.0f);
    }

    public void HideFinished()
    {
        gameObject.SetActive(false);
    }
}
