// Stand-in for the ClockStone audio toolkit: AudioObject, one playing sound (bookkeeping only, no audio output).
public delegate void AudioEventDelegate(AudioObject audioObject);

public class AudioObject
{
    // Length given to every clip: the stand-in has no audio data to measure.
    public const float DefaultClipLength = 1f;

    public AudioEventDelegate completelyPlayedDelegate;

    internal float remaining;
    internal bool loop;

    internal AudioObject(string audioID, bool loop)
    {
        this.audioID = audioID;
        this.loop = loop;
        remaining = DefaultClipLength;
    }

    public string audioID { get; private set; }

    public string SoundName
    {
        get { return audioID; }
    }
}
