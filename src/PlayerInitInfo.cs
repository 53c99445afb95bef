/// <summary>
/// Used to stock basic info about the names of the players and their id for the game.
/// Used in submenu for the options of the games.
/// </summary>
public class PlayerInitInfo
{
    public int LocalPlayerID { get; set; }

    public string Name { get; set; }

    public int WWWPlayerID { get; set; }
}
