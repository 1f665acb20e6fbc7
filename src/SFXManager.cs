/*
 * Plays the game's sound effects and main music through the SoundManager singleton, checking the
 * settings in the public model field before each sound. The Instance getter creates the object on
 * first use, and model starts out null. A caller must assign model before anything can play,
 * because each method that checks model does nothing while it is null. Effects check GetSoundState
 * and go out as FMOD one-shots, except the wall-danger sound, which uses SoundManager's tracked
 * danger instance. Music checks GetMusicState instead.
 */
using UnityEngine;


public class SFXManager 
{
    /// <summary>
    /// Read fresh on every call, so switching sound or music in the model applies to the next Play
    /// call without any other notification.
    /// </summary>
    public SettingModel model;

    /// <summary>
    /// Built with the parameterless constructor on first access and returned on each later access;
    /// its model stays null until some caller sets it.
    /// </summary>
    public static SFXManager Instance {
        get {
            if (_instance == null)
            {
               _instance = new SFXManager();
                return _instance;
            }
            return _instance;
        }
    }

    private static SFXManager _instance = null;
    /// <summary>
    /// The constructor is public, so other code can create separate instances whose model is
    /// independent of the one held by Instance.
    /// </summary>
    public SFXManager()
    {
        
    }

    public void PlayAddBulletSound()
    {
        // The null check comes first, so && short-circuits and GetSoundState is never called on a
        // null model; with no model set the sound is silently skipped.
        if (model != null && model.GetSoundState())
        {
            // PlayOneShot keeps no handle, so repeated calls overlap copies of the sound instead
            // of restarting it.
            SoundManager.Instance.PlayOneShot("event:/SFX/AddBullet");
        }
    }

    public void PlayBoxOfRewardSound()
    {
        if (model != null && model.GetSoundState())
        {
            SoundManager.Instance.PlayOneShot("event:/SFX/BoxofReward");
        }
    }
      
    
    public void PlayBuildWeaponSound()
    {
        
    }

    public void PlayBuyBoostSound()
    {
        if (model != null && model.GetSoundState())
        {
            SoundManager.Instance.PlayOneShot("event:/SFX/BuyBoost");
        }
    }

    public void PlayDeleteWeaponSound()
    {
        if (model != null && model.GetSoundState())
        {
            SoundManager.Instance.PlayOneShot("event:/SFX/DeleteWeapon");
        }
    }

    public void PlayFireSound()
    {
        if (model != null && model.GetSoundState())
        {
            SoundManager.Instance.PlayOneShot("event:/SFX/Fire");
        }
    }

    public void PlayFireballExplosionSound()
    {
        if (model != null && model.GetSoundState())
        {
            SoundManager.Instance.PlayOneShot("event:/SFX/FireballExplosion");
        }
    }

    public void PlayFireballR01Sound()
    {
        if (model != null && model.GetSoundState())
        {
            // The method name differs from the event it plays; the path passed here is
            // event:/SFX/Fireball.
            SoundManager.Instance.PlayOneShot("event:/SFX/Fireball");
        }
    }

    public void PlayGetCoinGiftSound()
    {
        if (model != null && model.GetSoundState())
        {
            SoundManager.Instance.PlayOneShot("event:/SFX/GetCoin_Gift");
        }
    }

    public void PlayGetCoinSound()
    {
        if (model != null && model.GetSoundState())
        {
            SoundManager.Instance.PlayOneShot("event:/SFX/GetCoin");
        }
    }

    public void PlayHugeWaveSound()
    {
        if (model != null && model.GetSoundState())
        {
            SoundManager.Instance.PlayOneShot("event:/SFX/HugeWave");
        }
    }


    public void PlayPickWeaponSound()
    {
        if (model != null && model.GetSoundState())
        {
            SoundManager.Instance.PlayOneShot("event:/SFX/PickWeapon");
        }
    }

    public void PlayClickSound()
    {
        if (model != null && model.GetSoundState())
        {
            SoundManager.Instance.PlayOneShot("event:/SFX/GenericClick");
        }
    }

    public void PlayEnemyHitSound()
    {
        if (model != null && model.GetSoundState())
        {
            SoundManager.Instance.PlayOneShot("event:/SFX/EnemyHit");
        }
    }

    public void PlayPunch1Sound()
    {
        if (model != null && model.GetSoundState())
        {
            SoundManager.Instance.PlayOneShot("event:/SFX/Punch");
        }
    }



    public void PlayMonsterBookSound()
    {
        if(model!=null&&model.GetSoundState())
        {
            // The methods from here to PlayVictoryMarchSound use the event:/New/ folder rather
            // than event:/SFX/; each path is passed unchanged to SoundManager and must exist as an
            // FMOD Studio event.
            SoundManager.Instance.PlayOneShot("event:/New/MonsterBook");
        }
    }

    public void PlayMergeSound()
    {
        if (model != null && model.GetSoundState())
        {
            SoundManager.Instance.PlayOneShot("event:/New/Merge");
        }
    }
    public void PlayFightReportSound()
    {
        if (model != null && model.GetSoundState())
        {
            SoundManager.Instance.PlayOneShot("event:/New/FightReport");
        }
    }
    public void PlayLevelUpSound()
    {
        if (model != null && model.GetSoundState())
        {
            SoundManager.Instance.PlayOneShot("event:/New/LevelUp");
        }
    }
    public void PlayNewUnitRewardSound()
    {
        if (model != null && model.GetSoundState())
        {
            SoundManager.Instance.PlayOneShot("event:/New/NewUnitReward");
        }
    }
    public void PlayPopUpSound()
    {
        if (model != null && model.GetSoundState())
        {
            SoundManager.Instance.PlayOneShot("event:/New/PopUp");
        }
    }
    public void PlayPurchaseSound()
    {
        if (model != null && model.GetSoundState())
        {
            SoundManager.Instance.PlayOneShot("event:/New/Purchase");
        }
    }
    public void PlaySelectSound()
    {
        if (model != null && model.GetSoundState())
        {
            SoundManager.Instance.PlayOneShot("event:/New/Select");
        }
    }
    public void PlayTentOpenSound()
    {
        if (model != null && model.GetSoundState())
        {
            SoundManager.Instance.PlayOneShot("event:/New/TentOpen");
        }
    }
    public void PlayTentTapSound()
    {
        if (model != null && model.GetSoundState())
        {
            SoundManager.Instance.PlayOneShot("event:/New/TentTap");
        }
    }
    public void PlayVictorySound()
    {
        if (model != null && model.GetSoundState())
        {
            SoundManager.Instance.PlayOneShot("event:/New/Victory");
        }
    }
    public void PlayVictoryMarchSound()
    {
        if (model != null && model.GetSoundState())
        {
            SoundManager.Instance.PlayOneShot("event:/New/VictoryMarch");
        }
    }


    public void PlayPunch2Sound()
    {
        if (model != null && model.GetSoundState())
        {
            SoundManager.Instance.PlayOneShot("event:/SFX/Punch");
        }
    }


    public void PlayWallInDangerSound()
    {
        if (model != null && model.GetSoundState())
        {
            // Unlike the other effects, this keeps one tracked instance: a second call stops the
            // earlier danger sound rather than layering on it, and StopMainMusic can stop it. Its
            // EndLoop parameter is reset to 0 on each call.
            SoundManager.Instance.PlayDangerOneShot("event:/SFX/WallInDanger");
        }
    }

    public void PlayWallUpgradeSound()
    {
        if (model != null && model.GetSoundState())
        {
            SoundManager.Instance.PlayOneShot("event:/SFX/WallUpgrade");
        }
    }

    /// <summary>
    /// Gated by GetMusicState rather than GetSoundState, so music and effects are switched
    /// independently. Each call makes SoundManager stop the music playing and start a new instance.
    /// </summary>
    public void PlayMainMusic()
    {
        // Switching music off only blocks new starts; music already playing continues until
        // StopMainMusic is called.
        if (model != null && model.GetMusicState())
        {
            // Going through PlayFightMusic also resets the Progress parameter to 0 and sets the
            // flag that lets SetMusicProgress and SetDangerParam take effect.
            SoundManager.Instance.PlayFightMusic("event:/Music/MainMusic");
        }
    }

    /// <summary>
    /// Not gated by the settings, so music can still be stopped after it is switched off. The
    /// instance started by PlayFightMusic and the danger sound are stopped; one-shots keep playing.
    /// </summary>
    public void StopMainMusic()
    {
        // StopAllSound catches any exception, so nothing thrown while stopping propagates out of
        // this call.
        SoundManager.Instance.StopAllSound();
    }
}
