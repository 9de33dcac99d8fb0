using UnityEngine;
using FMOD.Studio;
using FMODUnity;

/// <summary>
/// This class manages the music played in the stage.
/// </summary>
public class MusicManager : MonoBehaviour
{
    /// <summary>
    /// Defines a reference path for stage music.
    /// </summary>
    [EventRef]
    public string stageMusicRef;

    /// <summary>
    /// Defines a music that plays when the last boss of the game defeats the player.
    /// </summary>
    private EventInstance lastBossDeathEffect;

    /// <summary>
    /// Defines a currently played music event that will be stopable without disturbt any other sounds.
    /// </summary>
    private EventInstance stageMusic;

    /// <summary>
    /// Informs if the stage music is currently playing or not.
    /// </summary>
    private bool isStageMusicPlaying;

    private EventInstance chime;

    private EventInstance mimicEvent;

    void Awake()
    {
    }
    /// <summary>
    /// Plays the music of the current level the player is in.
    /// </summary>
    public void StartStageMusic()
    {
        // In localization mode no stage music instance is created.
        if (StageManager.instance.isLocalizationMode)
        {
            return;
        }

        // The event path is built from the chosen area's name, so every area needs a matching
        // event under event:/Music/.
        stageMusic = RuntimeManager.CreateInstance("event:/Music/" + GameplayManager.instance.GetChosenArea());
        stageMusic.start();
        isStageMusicPlaying = true;
    }

    void Start()
    {
        
    }
    /// <summary>
    /// Stops the music of the current level the player is in.
    /// </summary>
    public void StopStageMusic()
    {
        stageMusic.stop(FMOD.Studio.STOP_MODE.IMMEDIATE);
        stageMusic.release();
        isStageMusicPlaying = false;
    }

    /// <summary>
    /// Pauses the stage music.
    /// </summary>
    public void PauseStageMusic()
    {
        // Pausing keeps the instance alive, so ResumeStageMusic continues from the same point.
        stageMusic.setPaused(true);
        isStageMusicPlaying = false;
    }

    /// <summary>
    /// Resumes playing the stage music.
    /// </summary>
    public void ResumeStageMusic()
    {
        stageMusic.setPaused(false);
        isStageMusicPlaying = true;
    }

    /// <summary>
    /// Plays the last boss death sound.
    /// </summary>
    public void PlayLastBossDeathEffect(Transform bossPrefab)
    {
        lastBossDeathEffect = RuntimeManager.CreateInstance("event:/SFX/Enemies/Level_Boss_Death");
        // The "Environment" parameter receives the area index, so one event can vary per area.
        lastBossDeathEffect.setParameterByName("Environment", GameplayManager.instance.GetChosenAreaIndex());
        // Attached to the boss transform so the sound's position follows the boss.
        RuntimeManager.AttachInstanceToGameObject(lastBossDeathEffect, bossPrefab, GetComponent<Rigidbody2D>());
        lastBossDeathEffect.start();
    }

    public void StopLastBossDeathEffect()
    {
        lastBossDeathEffect.stop(FMOD.Studio.STOP_MODE.IMMEDIATE);
        lastBossDeathEffect.release();
    }

    public void PlayVictoryChime()
    {
        // The death effect is stopped and released before the win jingle so the two never overlap.
        StopLastBossDeathEffect();
        chime = RuntimeManager.CreateInstance("event:/SFX/UI/Win_Jingle");
        chime.start();
    }

    public void StopChime()
    {
        chime.stop(FMOD.Studio.STOP_MODE.IMMEDIATE);
        chime.release();
    }

    public void PlayLoseChime()
    {
        // Win and lose jingles share the chime handle, so StopChime stops whichever was started
        // last.
        chime = RuntimeManager.CreateInstance("event:/SFX/UI/Loose_Jingle");
        chime.start();
    }
}
