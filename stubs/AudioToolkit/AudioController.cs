// Stand-in for the ClockStone audio toolkit: AudioController, its static play/stop API as bookkeeping on the engine's clock.
using System.Collections.Generic;
using UnityEngine;

public class AudioController : MonoBehaviour
{
    private static readonly List<AudioController> s_instances = new List<AudioController>();
    private static readonly List<AudioObject> s_playing = new List<AudioObject>();
    private static AudioObject s_music;
    private static AudioObject s_ambience;
    private static bool s_musicEnabled = true;
    private static bool s_soundMuted;

    private void Awake()
    {
        s_instances.Add(this);
    }

    private void OnDestroy()
    {
        s_instances.Remove(this);
    }

    // The first registered controller ticks the clips so that they are counted once a frame.
    private void Update()
    {
        if (s_instances.Count == 0 || s_instances[0] != this)
        {
            return;
        }
        float dt = Time.unscaledDeltaTime;
        foreach (AudioObject audio in s_playing.ToArray())
        {
            audio.remaining -= dt;
            if (audio.remaining > 0f)
            {
                continue;
            }
            if (audio.loop)
            {
                audio.remaining += AudioObject.DefaultClipLength;
                continue;
            }
            s_playing.Remove(audio);
            if (audio.completelyPlayedDelegate != null)
            {
                audio.completelyPlayedDelegate(audio);
            }
        }
    }

    public static AudioObject Play(string audioID)
    {
        return Begin(audioID, false);
    }

    /// <summary>
    /// This stub ignores worldPosition and parentObj, so nothing is placed in the scene, unlike the
    /// toolkit, which plays the clip at that position.
    /// </summary>
    public static AudioObject Play(string audioID, Vector3 worldPosition, Transform parentObj = null)
    {
        return Begin(audioID, false);
    }

    /// <summary>
    /// This stub ignores volume, delay and startTime, unlike the toolkit, which applies them to the
    /// music it starts.
    /// </summary>
    public static AudioObject PlayMusic(string audioID, float volume = 1f, float delay = 0f, float startTime = 0f)
    {
        StopMusic();
        s_music = Begin(audioID, true);
        return s_music;
    }

    public static AudioObject PlayMusicPlaylist(string playlistName)
    {
        return PlayMusic(playlistName);
    }

    public static bool StopMusic()
    {
        bool wasPlaying = s_music != null && Stop(s_music);
        s_music = null;
        return wasPlaying;
    }

    // Nothing is heard here, so the fade-out has no volume to lower: the music stops at once.
    public static bool StopMusic(float fadeOut)
    {
        return StopMusic();
    }

    public static AudioObject GetCurrentMusic()
    {
        return s_music;
    }

    public static AudioObject PlayAmbienceSound(string audioID, float volume = 1f, float delay = 0f, float startTime = 0f)
    {
        StopAmbienceSound();
        s_ambience = Begin(audioID, true);
        return s_ambience;
    }

    public static bool StopAmbienceSound()
    {
        bool wasPlaying = s_ambience != null && Stop(s_ambience);
        s_ambience = null;
        return wasPlaying;
    }

    public static bool Stop(string audioID)
    {
        return s_playing.RemoveAll(a => a.audioID == audioID) > 0;
    }

    private static bool Stop(AudioObject audio)
    {
        return s_playing.Remove(audio);
    }

    public static bool IsPlaying(string audioID)
    {
        return s_playing.Exists(a => a.audioID == audioID);
    }

    public static bool IsMusicEnabled()
    {
        return s_musicEnabled;
    }

    public static void EnableMusic(bool b)
    {
        s_musicEnabled = b;
    }

    public static bool IsSoundMuted()
    {
        return s_soundMuted;
    }

    public static void MuteSound(bool b)
    {
        s_soundMuted = b;
    }

    private static AudioObject Begin(string audioID, bool loop)
    {
        if (s_instances.Count == 0)
        {
            Debug.LogWarning("No AudioController instance found");
            return null;
        }
        AudioObject audio = new AudioObject(audioID, loop);
        s_playing.Add(audio);
        return audio;
    }
}
