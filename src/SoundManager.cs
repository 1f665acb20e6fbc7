/*
 * Wraps FMOD Studio playback behind a lazily created singleton. It keeps two long-lived event
 * instances, one for music and one for the danger sound. Each is stopped and released when a
 * replacement starts, and its Progress or EndLoop parameter is exposed for other code to drive.
 * Other sounds fire as untracked one-shots. The musicPlayed flag records whether music has ever
 * started and gates the parameter setters and the stopping of music.
 */
using System;
using UnityEngine;



public class SoundManager 
{
    /// <summary>
    /// Set true only by PlayFightMusic and never cleared, so once music has started the setters
    /// stay active even after StopAllSound.
    /// </summary>
    private bool musicPlayed = false;
   
    public enum SoundType
    {
        AddBullet,
        Attack,
        Death,
        Hit,
        Hit_ability_health,
        Idle_1,
        Sacrifice,
        Select,
        Start,
        Sawp,
        Defence,
        Endturn,
        Turnsup,
        PrefightSelect,
        ButtonSelect,
        PopUpSelect,
        DeactiveSelect,
        FightJingle,
        NeutralClick,
        LoserScreen,
        WinnerScreen,
        MainMus,
        MainMneuMus,
    }
    private string SFXEvent = "event:/SFX/";
    private string musicEvent = "event:/Music/";

    /// <summary>
    /// Fetched again from each new music instance by PlayFightMusic; SetMusicProgress writes
    /// through it.
    /// </summary>
    public FMOD.Studio.ParameterInstance progressParameter;
    public FMOD.Studio.ParameterInstance dangerParameter;

    /// <summary>
    /// Replaced by each PlayFightMusic call; StopAllSound stops it but only the next PlayFightMusic
    /// releases it.
    /// </summary>
    private FMOD.Studio.EventInstance fightSoundEventInstance;
    private FMOD.Studio.EventInstance dangerEventInstance;

    public float soundVolume = 1f;
    public float sfxVolume = 1f;

    private static SoundManager instance = null;
    public static SoundManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new SoundManager();
                return instance;
            }
            return instance;
        }
    }

    public SoundManager()
    {

    }
    
    public void PlayOneShot(string eventSound)
    { 
        FMODUnity.RuntimeManager.PlayOneShot(eventSound);
    }

    public void PlayDangerOneShot(string eventSound)
    {
        // The danger sound before this one is stopped and released, so no handle is lost.
        dangerEventInstance.stop(FMOD.Studio.STOP_MODE.ALLOWFADEOUT);
        dangerEventInstance.release();
        dangerEventInstance = FMODUnity.RuntimeManager.CreateInstance(eventSound);
        // The danger event must define an EndLoop parameter; it starts at 0 and later changes come
        // from SetDangerParam or ForceSetDangerParam.
        dangerEventInstance.getParameter("EndLoop", out dangerParameter);
        dangerParameter.setValue(0);
        dangerEventInstance.start();
       
    }

    public void SetDangerParam(float val)
    {
        // Checks musicPlayed rather than whether a danger sound exists, so before any music starts
        // the call does nothing; ForceSetDangerParam skips this check.
        if(musicPlayed)
        {
            dangerParameter.setValue(val);
        }
    }

    public void ForceSetDangerParam(float val)
    {
        dangerParameter.setValue(val);
    }


    public void PlayFightMusic(string eventPath)
    {
        // The music started before is stopped and released, so one music instance plays at a time.
        fightSoundEventInstance.stop(FMOD.Studio.STOP_MODE.ALLOWFADEOUT);
        fightSoundEventInstance.release();
        fightSoundEventInstance = FMODUnity.RuntimeManager.CreateInstance(eventPath);
        musicPlayed = true;
        fightSoundEventInstance.getParameter("Progress", out progressParameter);
        progressParameter.setValue(0);
        fightSoundEventInstance.start();
           
    }    

    /// <summary>
    /// The handle is released right after start, so FMOD frees the instance when it finishes; the
    /// sound plays out but cannot be stopped or adjusted afterwards.
    /// </summary>
    public void CreateInstance(string eventSound)
    {
        FMOD.Studio.EventInstance eventInstance = FMODUnity.RuntimeManager.CreateInstance(eventSound);
        eventInstance.start();
        eventInstance.release();
    }

    public void MainSoundChangeValue(float volume)
    {
    }

    public void SetMusicProgress(float value)
    {
        // For example, SetMusicProgress(0.5f) after PlayFightMusic sets Progress on the latest
        // music instance to 0.5; before any music has started the value is dropped.
        if(musicPlayed)
        {
            progressParameter.setValue(value); 
        }       
    }

    public void StopAllSound()
    {
        try
        {
            // Music is stopped only if it was ever started, while the danger instance is stopped
            // unconditionally; neither is released here.
            if(musicPlayed)
                fightSoundEventInstance.stop(FMOD.Studio.STOP_MODE.ALLOWFADEOUT);
            dangerEventInstance.stop(FMOD.Studio.STOP_MODE.ALLOWFADEOUT);
        }
        catch (Exception)
        {

        }
    }
}
