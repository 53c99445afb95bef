/*
 * Registers the AudioController on the same GameObject with the SoundManager singleton as its
 * music, SFX or ambient controller, chosen by ControllerType, and clears that slot when the object
 * is destroyed. Registration is tried in Awake. If the SoundManager did not exist yet, it is
 * retried once in Start, which runs after other objects' Awake calls.
 */
using UnityEngine;

public class AttachToSoundManager : MonoBehaviour
{
    public enum EAudioController
    {
        None = 0,
        Music,
        SFX,
        Ambient
    }

    /// <summary>
    /// Picks which SoundManager slot receives the controller; None is rejected by
    /// CreateRefInSoundManager and never registers.
    /// </summary>
    public EAudioController ControllerType;

    /// <summary>
    /// Set only on a successful registration, so Start skips the retry when Awake already
    /// succeeded.
    /// </summary>
    private bool m_isAttached = false;

    private void Awake()
    {
        if (!CreateRefInSoundManager())
        {
            Debug.LogWarning("Cannot link audio controller to sound manager. Will try again in Start");
        }
    }

    private void Start()
    {   
        if (!m_isAttached)
        {
            if (!CreateRefInSoundManager())
            {
                Debug.LogError("Cannot link audio controller of type " + ControllerType + " to sound manager.");
            }
        }
    }

    private void OnDestroy()
    {
        // Clears the slot only when the singleton exists; None falls to default and clears
        // nothing.
        if (MonoSingleton<SoundManager>.IsInstantiated)
        {
            switch (ControllerType)
            {
                case EAudioController.Music:
                    MonoSingleton<SoundManager>.Instance.MusicController = null;
                    break;
                case EAudioController.SFX:
                    MonoSingleton<SoundManager>.Instance.SFXController = null;
                    break;
                case EAudioController.Ambient:
                    MonoSingleton<SoundManager>.Instance.AmbientSoundController = null;
                    break;
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// Returns false and changes nothing when the manager is missing, the object has no
    /// AudioController, or the type is None or unknown; only the success path sets m_isAttached.
    /// </summary>
    private bool CreateRefInSoundManager()
    {
        if (!MonoSingleton<SoundManager>.IsInstantiated)
        {
            return false;
        }

        AudioController audio = GetComponent<AudioController>();
        if(audio == null)
        {
            Debug.LogError("No audio controller on object");
            return false;
        }

        switch (ControllerType)
        {
            case EAudioController.Music:
                MonoSingleton<SoundManager>.Instance.MusicController = audio;
                break;
            case EAudioController.SFX:
                MonoSingleton<SoundManager>.Instance.SFXController = audio;
                break;
            case EAudioController.Ambient:
                MonoSingleton<SoundManager>.Instance.AmbientSoundController = audio;
                break;
            case EAudioController.None:
            default:
                Debug.LogError("CreateRefInSoundManager::Unknown controller type");
                return false;
        }
        m_isAttached = true;
        return true;
    }
}
