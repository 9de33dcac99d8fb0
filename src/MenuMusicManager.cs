using UnityEngine;
using FMODUnity;
using FMOD.Studio;

/// <summary>
/// This class manages the music played in menus, under the singleton approach.
/// </summary>
public class MenuMusicManager : MonoBehaviour
{
    /// <summary>
    /// Defines a singleton for the Menu Music Manager.
    /// </summary>
    public static MenuMusicManager instance;

    /// <summary>
    /// Defines a reference path for menu music.
    /// </summary>
    [EventRef]
    public string menuMusicRef;

    /// <summary>
    /// Defines a currently played sound event that will be stopable without disturbt any other sounds.
    /// </summary>
    private EventInstance menuMusic;

    private EventInstance mimicEvent;

    public bool isMenuMusicPlaying;

    public bool isMimicEventPlaying;

    /// <summary>
    /// The first instance persists across scene loads. Any later copy destroys its own GameObject,
    /// so only one menu music source exists.
    /// </summary>
    void Awake()
    {
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
    }
    /// <summary>
    /// Plays the music of the current level the player is in.
    /// </summary>
    public void StartMenuMusic()
    {
        // This guard stops repeated calls from starting a second overlapping music instance.
        if (isMenuMusicPlaying)
            return;

        menuMusic = RuntimeManager.CreateInstance(menuMusicRef);
        menuMusic.start();
        isMenuMusicPlaying = true;
    }

    void Start()
    {
        
    }
    /// <summary>
    /// Stops the music of the current level the player is in.
    /// </summary>
    public void StopMenuMusic()
    {
        // Stops and releases the instance, then clears the flag so StartMenuMusic can create a
        // fresh one.
        menuMusic.stop(FMOD.Studio.STOP_MODE.IMMEDIATE);
        menuMusic.release();
        isMenuMusicPlaying = false;
    }

    public void StartMimicEvent()
    {
        mimicEvent = RuntimeManager.CreateInstance("event:/SFX/UI/Fake_Chest");
        mimicEvent.start();
        isMimicEventPlaying = true;
    }

    public void StopMimicEvent()
    {
        // The flag makes stop and release happen once per started mimic instance.
        if (isMimicEventPlaying)
        {
            isMimicEventPlaying = false;
            mimicEvent.stop(FMOD.Studio.STOP_MODE.IMMEDIATE);
            mimicEvent.release();
        }
    }
}
