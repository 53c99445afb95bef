/*
 * QA cheat entries. They set a tile cap and short-game options, open the tile selector, show the
 * FTUE popup, force an online game-over, and reset cloud data. Several entries act only when a
 * MainMenuScreen exists and do nothing otherwise. Entries that cast CheatManager.Instance to
 * CarcCheatManager throw if the instance is another type.
 */
using RentaBex.Common.Plugin.Utils;
using Allalor.Igloo.CheatManager;
using allalor.screenmanager;
using System.Collections.Generic;
using UnityEngine;

public class Cheats_QA : MonoBehaviour
{
    [Cheat("QA", "Max Tile (0 default)", false)]
    public static void SetMaxTile(int aMaxTile)
    {
        // Stored as given on GameManager, with no range check.
        GameManager.Instance.Cheat_NbMaxTileInGame = aMaxTile;
    }

    [Cheat("QA", "Display Tile Selector", false)]
    public static void DisplayTileSelector()
    {
        // Opens the selector popup before the cheat screen is hidden, so the selector can be used
        // right away.
        CheatTileSelectorScreen.ShowLoginPopup();
        // The user is expected to click on the tile selector. So auto-hide the Cheat Screen
        if (((CarcCheatManager)CheatManager.Instance).IsScreenShowed)
        {
            CheatManager.Instance.HideCheats();
        }
    }

    [Cheat("QA", "Play A Short Game", false, new object[] { false, 20 })]
    public static void ShortGame(bool aIsShortGame, int aShortGame)
    {
        ((CarcCheatManager)CheatManager.Instance).IsShortGame = aIsShortGame;
        ((CarcCheatManager)CheatManager.Instance).ShortGame = aShortGame;
    }

    [Cheat("QA", "Display FTUE Popup (Only with MainScreen)", false)]
    public static void DisplayFTUEPopup()
    {
        if (ScreenManager.Instance.ScreenExist(EScreen.MainMenuScreen))
        {
            MainMenuScreen l_MainMenu = ScreenManager.Instance.GetScreen(EScreen.MainMenuScreen) as MainMenuScreen;

            if (l_MainMenu != null)
            {
                l_MainMenu.CheatShowFTUEPopup();
            }
        }
    }

    [Cheat("QA", "Win online game ", false)]
    public static void WinGame()
    {
        // Copies the slot keys so they can be indexed in key enumeration order.
        List<int> l_PlayerOrder = new List<int>(GameManager.Instance.GameInfo.PlayersBySlotIndex.Keys);
        List<Tuple<int, int>> l_PlayerInfos = new List<Tuple<int, int>>();

        // Walks the keys backwards and pairs each LocalPlayerID with i + 10. With three players,
        // the list holds 12, 11, 10, so the last key gets the largest number.
        for (int i = l_PlayerOrder.Count - 1; i >= 0; --i)
        {
            Tuple<int, int> l_Player = new Tuple<int, int>(GameManager.Instance.GameInfo.PlayersBySlotIndex[l_PlayerOrder[i]].LocalPlayerID, i + 10);

            l_PlayerInfos.Add(l_Player);
        }

        // Sends the pairs with the current base game state and the ranked flag.
        NordadexManager.Instance.VelsavikManager.GameOver(l_PlayerInfos, GameManager.Instance.GameInfo.CarcGameState.GetBaseState(), GameManager.Instance.GameInfo.IsRanked);
    }

    [Cheat("QA", "Reset Cloud Data of current player (Only with MainScreen)", false)]
    public static void ResetCloudData()
    {
        // Does nothing unless the main menu screen exists.
        if (ScreenManager.Instance.ScreenExist(EScreen.MainMenuScreen))
        {
            IglooSaveGameManager.Instance.ResetCloudData();
        }            
    }
}
