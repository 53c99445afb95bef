/*
 * Creates deliberately truncated replay save games for a two-player match against an easy AI.
 * GetInitialState builds the shared replay header. Each cheat appends a few commands to it,
 * creates a save slot, and writes the replay text into it. CreateSaveGame must run before
 * SaveGame, because SaveGame receives CurrentSaveGame.
 */
using Allalor.Igloo.CheatManager;
using System.Collections.Generic;

public class Cheats_SaveGame
{
    [Cheat("SaveGame", "Create SaveGame with missing data", false)]
    public static void MissingData()
    {
        // The header alone, with no move after the first NextPlayer.
        string l_Replay = GetInitialState();

        IglooSaveGameManager.Instance.CreateSaveGame(2, "Cheat Game with missing data");
        IglooSaveGameManager.Instance.SaveGame(IglooSaveGameManager.Instance.CurrentSaveGame, l_Replay, true);
    }

    [Cheat("SaveGame", "Create SaveGame finished with PlaceTile", false)]
    public static void MissingPlaceTileData()
    {
        string l_Replay = GetInitialState();
        // A single PlaceTile with no trailing newline ends the replay.
        l_Replay += "PlaceTile(0,0,0,-1,0)";

        IglooSaveGameManager.Instance.CreateSaveGame(2, "Cheat Game finished with PlaceTile");
        IglooSaveGameManager.Instance.SaveGame(IglooSaveGameManager.Instance.CurrentSaveGame, l_Replay, true);
    }

    [Cheat("SaveGame", "Create SaveGame finished with PlaceMeeple", false)]
    public static void MissingPlaceMeepleData()
    {
        string l_Replay = GetInitialState();
        // Every command line ends with a newline except the final PlaceMeeple, which ends the
        // replay.
        l_Replay += "PlaceTile(0,0,0,-1,0)\n";
        l_Replay += "NextPlayer(1,0)\n";
        l_Replay += "PlaceTile(1,1,0,1,1)\n";
        l_Replay += "PlaceMeeple(1,1,1,0,1)";

        IglooSaveGameManager.Instance.CreateSaveGame(2, "Cheat Game finished with PlaceMeeple");
        IglooSaveGameManager.Instance.SaveGame(IglooSaveGameManager.Instance.CurrentSaveGame, l_Replay, true);
    }

    /// <summary>
    /// Builds the header text with Version, one PickColor per player, StartGame and NextPlayer, one
    /// command per line. The owner is player 0 and the AI is player 1.
    /// </summary>
    private static string GetInitialState()
    {
        MaskFlag l_MaskFlag = new MaskFlag();
        l_MaskFlag.AddFlag((byte)MaskFlag.EExtensionFlags.Base);

        List<int> l_TileOrder = TileManager.Instance.GetRandomTileOrder(l_MaskFlag);

        // Fixed pipe-separated list inserted as one brace group in StartGame.
        string l_MapModifiers = "1046|1005|1022|1062|1033|1049|1001|1008|1041|1029|1043|1023|1067|1048|1016|1058|1027|1047|1034|1007|1024|1044|1018|1061|1000|1055|1071|1017|1069|1020|1003|1054|1011|1019|1065|1035|1031|1059|1015|1014|1063|1021|1038|1036|1056|1004|1010|1002|1013|1068|1066|1070|1028|1037|1040|1039|1060|1009|1064|1032|1051|1045|1026|1012|1025|1030|1053|1050|1042|1006|1057|1052";

        int l_IARank = 1;

        int l_OwnerID = 0;
        int l_OwnerAccountID = 0;

        // Localized fallback labels. When a player is connected, the host name and account id come
        // from that player instead, and the account id stays 0 otherwise.
        string l_HostPseudo = LocalizationUtil.LocalizeString(ELocalizationSection.UI_HUD, "CARC_UI_LEADERBOARD_COLUMN_PLAYER_LABEL");
        string l_IA = LocalizationUtil.LocalizeString(ELocalizationSection.UI_HUD, "CARC_UI_MATCHMAKING_LOBBY_AIEASY");

        if (NordadexManager.Instance.VelsavikManager.Persistence.ConnectedPlayer != null)
        {
            l_HostPseudo = NordadexManager.Instance.VelsavikManager.Persistence.ConnectedPlayer.name;
            l_OwnerAccountID = NordadexManager.Instance.VelsavikManager.Persistence.ConnectedPlayer.w_w_w_id;
        }
        string l_GameDefinition = "Version(0)\n";
        l_GameDefinition += "PickColor(" + l_OwnerID + ",1)\n";
        l_GameDefinition += "PickColor(" + l_IARank + ",0)\n";
        // Each two-entry brace group holds the owner's value, then the AI's. For example, the
        // account group becomes {accountId|1} and the name group becomes {hostName|aiLabel}.
        l_GameDefinition += "StartGame(0,1,2,{" + l_MapModifiers + "},{0|1},{" + l_OwnerAccountID + "|1},{1|" + (int)PlayerTypeEnum.AiEasy + "},{0|1},{" + l_HostPseudo + "|" + l_IA + "})\n";
        l_GameDefinition += "NextPlayer(" + l_OwnerID + "," + l_IARank + ")\n";

        return l_GameDefinition;
    }

    /// <summary>
    /// Joins the values with a pipe and no trailing separator, so [3, 7] gives "3|7" and an empty
    /// list gives an empty string.
    /// </summary>
    private static string ListToString(List<int> aList)
    {
        string l_ListInString = string.Empty;

        for (int i = 0; i < aList.Count; ++i)
        {
            l_ListInString += aList[i].ToString();

            if (i < (aList.Count - 1))
            {
                l_ListInString += "|";
            }
        }

        return l_ListInString;
    }
}
