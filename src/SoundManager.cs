/*
 * Wraps a static audio API and an AudioMixer behind a singleton. It plays, stops and queries sound
 * effects, music, playlists and ambience by keys taken from enum values, and sets mixer volume
 * parameters. Init loads the saved SFX and music volumes and records the mixer's starting ambiance
 * level, which later ambiance changes scale against. Most sound and music entry points first check
 * the overridable CanPlaySound or CanPlayMusic gate. Assigning any of the three controller
 * properties reapplies a stored volume.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Audio;

public class SoundManager : MonoSingleton<SoundManager>
{
    public AudioListenerController AudioListener;
    public AudioMixer m_AudioMixer;
    [Header("Ambiance")]
    public float m_MinAmbianceDB = -80f;

    private AudioController m_musicController;
    private AudioController m_SFXController;
    private AudioController m_AmbientSoundController;

    /// <summary>
    /// Ambiance level read from the mixer in LoadSoundData; it is the top of the ambiance range and
    /// stays 0 until Init runs.
    /// </summary>
    private float m_AmbianceDBStart = 0;
    /// <summary>
    /// Linear 0..1 levels kept so the getters can return them and controller assignment can reapply
    /// them.
    /// </summary>
    private float m_sfxVolume = 1.0f;
    private float m_musicVolume = 1.0f;
    public AudioController MusicController
    {
        get
        {
            return m_musicController;
        }
        set
        {
            m_musicController = value;
            SetMusicVolume(m_musicVolume);
        }
    }
    public AudioController SFXController
    {
        get
        {
            return m_SFXController;
        }
        set
        {
            m_SFXController = value;
            SetSoundVolume(m_sfxVolume);
        }
    }
    public AudioController AmbientSoundController
    {
        get
        {
            return m_AmbientSoundController;
        }
        set
        {
            m_AmbientSoundController = value;
            SetAmbianceVolume(m_sfxVolume);
        }
    }

    /// <summary>
    /// LoadSoundData needs IglooSaveGameManager.Instance and m_AudioMixer to be ready when Init
    /// runs.
    /// </summary>
    protected override void Init()
    {
        LoadSoundData();
    }

    /// <summary>
    /// Resetting local position and scale after reparenting puts the listener exactly at the new
    /// parent's origin.
    /// </summary>
    public void SetAudioListenerParent( Transform aParentTransform )
    {
        AudioListener.transform.SetParent(aParentTransform);
        AudioListener.transform.localPosition = Vector3.zero;
        AudioListener.transform.localScale = Vector3.one;
    }

    private void LoadSoundData()
    {
        float volume = IglooSaveGameManager.Instance.DataSettings.m_SFXVolume;
        SetSoundVolume( volume );
        volume = IglooSaveGameManager.Instance.DataSettings.m_MusicVolume;
        SetMusicVolume( volume );

        // Reads the exposed parameter as the mixer currently holds it, so that level becomes the
        // 1.0 end of SetAmbianceVolume.
        m_AudioMixer.GetFloat("AmbianceVolume", out m_AmbianceDBStart);
    }

    public void PlaySound(ESFXs aSound, GameObject aGameObjectToAttachSound = null)
    {
        PlaySound(aSound.GetKey(), aGameObjectToAttachSound);
    }

    /// <summary>
    /// Returns true only when the gate passes and Play returns a non-null AudioObject. With a
    /// target object, the sound starts at its position and uses its transform as parent.
    /// </summary>
    public bool PlaySound(string soundKeyToPlay, GameObject aGameObjectToAttachSound = null, System.Action<string> OnSoundCompleted = null)
    {
        if(!CanPlaySound())
        {
            return false;
        }

        AudioObject playingAudioObj;
        if(aGameObjectToAttachSound)
        {
            playingAudioObj = AudioController.Play(soundKeyToPlay, aGameObjectToAttachSound.transform.position, aGameObjectToAttachSound.transform);
        }
        else
        {
            playingAudioObj = AudioController.Play(soundKeyToPlay);
        }

        if(OnSoundCompleted != null && playingAudioObj != null)
        {
            // The callback receives the finished object's audioID and is only hooked when both the
            // callback and the object exist.
            playingAudioObj.completelyPlayedDelegate = audioObject => OnSoundCompleted(audioObject.audioID);
        }

        return playingAudioObj != null;
    }

    /// <summary>
    /// The gate is checked when the delay ends, not at call time, and the result of PlaySound is
    /// discarded.
    /// </summary>
    public void PlaySoundWithDelay(float aDelay, string soundKeyToPlay, GameObject aGameObjectToAttachSound = null)
    {
        StartCoroutine(WaitForPlaySound(aDelay, soundKeyToPlay, aGameObjectToAttachSound));
    }

    public void PlayMusic(EMusics aMusic)
    {
        if(!CanPlayMusic())
        {
            return;
        }
        AudioController.PlayMusic(aMusic.GetKey(), 1f, 0f, 0f );
    }

    public void StopMusic()
    {
        if(!CanPlayMusic())
        {
            return;
        }
        AudioController.StopMusic();
    }

    public void PlayAmbienceSound(EAmbientSounds aSound)
    {
        // Ambience uses the music gate, not the sound gate.
        if(!CanPlayMusic())
        {
            return;
        }
        AudioController.PlayAmbienceSound(aSound.GetKey(), 1f, 0f, 0f);
    }

    public void StopAmbienceSound()
    {
        if(!CanPlayMusic())
        {
            return;
        }
        AudioController.StopAmbienceSound();
    }


    public bool StopSound(ESFXs soundKeyToStopPlaying)
    {
        return StopSound(soundKeyToStopPlaying.GetKey());
    }

    public bool StopSound(string key)
    {
        if(!CanPlaySound())
        {
            return false;
        }
        
        return AudioController.Stop(key);
    }

    /// <summary>
    /// Replays Main when forced, when nothing is current, or when the current track's name differs
    /// from Main's key, so repeated calls while Main plays leave it running.
    /// </summary>
    public void PlayMenuMusic(bool aForceToRestart = false )
    {
        var currentMusic = AudioController.GetCurrentMusic();
        if ( aForceToRestart || currentMusic == null || currentMusic != null && currentMusic.SoundName != EMusics.Main.GetKey())
        {
            PlayMusic( EMusics.Main );
        }
    }

    public void SetSoundVolume(float aVolume)
    {
        if(!CanPlaySound())
        {
            return;
        }

        // The value is clamped before it is stored, so 1.5 becomes 1, which converts to 0 dB.
        m_sfxVolume = Mathf.Clamp01(aVolume);
        m_AudioMixer.SetFloat("SFXVolume", LinearToDecibel(m_sfxVolume));
    }

    public float GetSoundVolume()
    {
        return m_sfxVolume;
    }

    public void SetMusicVolume(float aVolume)
    {
        if(!CanPlayMusic())
        {
            return;
        }

        m_musicVolume = Mathf.Clamp01(aVolume);
        m_AudioMixer.SetFloat("MusicVolume", LinearToDecibel(m_musicVolume));
    }

    private float LinearToDecibel(float aLinear)
    {
        // 20·log10 gives 0 dB at 1.0 and about -6.02 dB at 0.5; 0 maps to -144 because log10(0)
        // would be negative infinity.
        return (aLinear != 0) ? 20f * Mathf.Log10(aLinear) : -144f;
    }

    public float GetMusicVolume()
    {
        return m_musicVolume;
    }

    /// <summary>
    /// Music muting is expressed through the enabled flag, so both directions invert it; with the
    /// gate closed, the getter reports not muted.
    /// </summary>
    public bool MuteMusic
    {
        get
        {
            if(!CanPlayMusic())
            {
                return false;
            }
            return !AudioController.IsMusicEnabled();
        }
        set
        {
            if(!CanPlayMusic())
            {
                return;
            }
            AudioController.EnableMusic(!value);
        }
    }

    public bool MuteSFX
    {
        get
        {
            if(!CanPlaySound())
            {
                return false;
            }
            return AudioController.IsSoundMuted();
        }
        set
        {
            if(!CanPlaySound())
            {
                return;
            }
            AudioController.MuteSound(value);
        }
    }

    /// <summary>
    /// Maps 0..1 linearly between m_MinAmbianceDB and the captured start level; with a start of 0
    /// and a minimum of -80, 0.5 gives -80 + 0.5·80 = -40 dB. This path is not gated.
    /// </summary>
    public void SetAmbianceVolume(float aVolume)
    {
        float lCurrentVolume = Mathf.Clamp01(aVolume);
        float lStepValue = m_AmbianceDBStart - m_MinAmbianceDB ;
        float lNewValue = m_MinAmbianceDB + (lCurrentVolume * lStepValue);
        m_AudioMixer.SetFloat("AmbianceVolume", lNewValue);
    }

    public bool IsPlayingMusic(EMusics aMusic)
    {
        if(!CanPlayMusic())
        {
            return false;
        }
        return AudioController.IsPlaying(aMusic.GetKey());
    }

    public bool IsPlayingSFX(ESFXs aSFX)
    {
        if(!CanPlaySound())
        {
            return false;
        }
        return AudioController.IsPlaying(aSFX.GetKey());
    }


    System.Collections.IEnumerator WaitForPlaySound(float aDelay, string soundKeyToPlay, GameObject aGameObjectToAttachSound = null)
    {
        yield return new WaitForSeconds(aDelay);
        PlaySound(soundKeyToPlay, aGameObjectToAttachSound);
    }

    public void PlayInGameMusic()
    {
        PlayMusicList(EPlaylist.InGameLoop);
    }

    public void PlayMusicList(EPlaylist aList)
    {
        if (!CanPlayMusic())
        {
            return;
        }
        AudioController.PlayMusicPlaylist(aList.GetKey());
    }

    /// <summary>
    /// Overload that passes a fade-out value through to StopMusic.
    /// </summary>
    public void StopMusic(float fadeOut)
    {
        if (!CanPlayMusic())
        {
            return;
        }
        AudioController.StopMusic(fadeOut);
    }

    /// <summary>
    /// Override points for subclasses to block playback; the base versions always allow it.
    /// </summary>
    protected virtual bool CanPlaySound()
    {
        return true;
    }

    protected virtual bool CanPlayMusic()
    {
        return true;
    }
}
