/// <summary>
/// Allows music and sounds only on the game's main thread, as reported by the Game object; before
/// the GameManager or its Game exists, both checks return true, so early startup audio is not
/// blocked.
/// </summary>
public class CarcSoundManager : SoundManager
{
    protected override bool CanPlayMusic()
    {
        return IsMainThread();
    }

    protected override bool CanPlaySound()
    {
        return IsMainThread();
    }

    private bool IsMainThread()
    {
        // This is called very early when game is not initialized yet. Just return true.
        if (!MonoSingleton<GameManager>.IsInstantiated)
        {
            return true;
        }

        // If there is a MonoSingleton<GameManager>.Instance.Game, asks if we are the main thread.
        if (MonoSingleton<GameManager>.Instance.Game == null)
        {
            return true;
        }

        return MonoSingleton<GameManager>.Instance.Game.IsMainThread;

    }
}
