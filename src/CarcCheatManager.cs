using Allalor.Igloo.CheatManager;

/// <summary>
/// The game's cheat manager: adds the short-game setting (end the game after ShortGame tiles).
/// </summary>
public class CarcCheatManager : CheatManager
{
    public bool IsShortGame;
    public int ShortGame;
}
