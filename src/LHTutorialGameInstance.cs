/*
 * Sets up a game session driven by the current tutorial from LHTutorialManager.
 * CreateAllBaseComponents builds the two AI board copies and fills the shared GameInfo from the
 * tutorial's serialized initial state. It also turns the full in-game animation setting on, after
 * storing the player's own value. LoadGameComponentsCoroutine adds the Inns and Cathedrals
 * expansion and the Fields option before the base load, then adjusts the tiles left.
 * OnSetupCompleted queues the tutorial's starting tiles, meeples and turn changes as game state
 * events, then starts the tutorial; OnDestroy writes the stored animation setting back.
 */
using System;
using System.Linq;
using System.Collections;
using UnityEngine;
using LorvaTor.TutorialModule;

public class LHTutorialGameInstance : GameInstance
{
    /// <summary>
    /// Holds the player's animation setting from before the tutorial overrode it, so OnDestroy can
    /// restore it.
    /// </summary>
    private bool m_PreviusFullInGameAnim = false;

    /// <summary>
    /// Create all the Components, but don't initialize
    /// </summary>
    protected override void CreateAllBaseComponents()
    {
        GameFlow = new GameFlow();

        GameFlow.Initialize();

        UnloadAllManagers();

        //Copy Board Object - AI
        GameObject boardCopyGO = new GameObject("BoardCopyAI");
        m_BoardCopy = boardCopyGO.AddComponent<Board>();

        //Copy Board Graph Object - AI
        GameObject boardGraphCopyGO = new GameObject("BoardGraphCopyAI");
        m_BoardGraphCopy = boardGraphCopyGO.AddComponent<Board>();

        //read event from tuto
        string serializedGameState = LHTutorialManager.Instance.CurrentTutorial.GetInitialState();

        //fill game info with game state string from tuto
        MonoSingleton<GameManager>.Instance.GameInfo.SetIsTutorial(true);
        // The tutorial flag is set before the state string is parsed, and the binary check runs
        // only after the fill.
        MonoSingleton<GameManager>.Instance.GameInfo.FillGameStateFromData(serializedGameState);
        MonoSingleton<GameManager>.Instance.GameInfo.CheckFillGameStateFromBinary();

        // The score system is built from the players that GameInfo holds after the fill, so it
        // must come after the state is loaded; each player is cast to CarcPlayer.
        ScoreSystem = new ScoreSystem(MonoSingleton<GameManager>.Instance.GameInfo.PlayersBySlotIndex.Values.Cast<CarcPlayer>().ToList());

        //Activate FullInGameAnim for tutorial
        m_PreviusFullInGameAnim = MonoSingleton<IglooSaveGameManager>.Instance.DataSettings.m_FullInGameAnim;
        // The forced value is saved at once; OnDestroy later writes back m_PreviusFullInGameAnim
        // and saves again.
        MonoSingleton<IglooSaveGameManager>.Instance.DataSettings.m_FullInGameAnim = true;
        MonoSingleton<IglooSaveGameManager>.Instance.SaveSettings();
    }

    /// <summary>
    /// Load all Managers Resources
    /// </summary>
    protected override IEnumerator LoadGameComponentsCoroutine()
    {
        // The expansion and option are added before the base load runs, so the components it loads
        // see them.
        MonoSingleton<GameManager>.Instance.GameInfo.AddExpansion(EGameVersion.InnsAndCathedrals);
        MonoSingleton<GameManager>.Instance.GameInfo.AddOption(EGameOption.Fields);

        yield return StartCoroutine(base.LoadGameComponentsCoroutine());

        // Runs only after the base coroutine has finished, because the yield waits for it.
        MonoSingleton<TileManager>.Instance.SetTypeTileLeftLHTuto();
    }

    protected override void OnDestroy()
    {
        // The save manager is checked for null because it can already be gone when this object is
        // destroyed.
        if (MonoSingleton<IglooSaveGameManager>.Instance != null)
        {
            MonoSingleton<IglooSaveGameManager>.Instance.DataSettings.m_FullInGameAnim = m_PreviusFullInGameAnim;
            MonoSingleton<IglooSaveGameManager>.Instance.SaveSettings();
        }
        base.OnDestroy();
    }

    protected override void OnSetupCompleted()
    {
        // PLAYER_ZERO holds the value 1 and PLAYER_ONE holds 0; every event call below passes
        // these values as they stand.
        const int PLAYER_ZERO = 1;
        const int PLAYER_ONE = 0;

        Tutorial currentTuto = LHTutorialManager.Instance.CurrentTutorial;

        // Each setup entry becomes, in list order, a place-tile event, an optional meeple event
        // and a next-player event.
        for (int i = 0; i < currentTuto.InitialTilesSetupList.Count; i++)
        {
            InitialTileSetup initialTileSetup = currentTuto.InitialTilesSetupList[i];
            ((CarcGameState)MonoSingleton<GameManager>.Instance.GameInfo.GameState).AddPlaceTileEvent(PLAYER_ZERO, PLAYER_ZERO, new BoardPosition(initialTileSetup.Position.x, initialTileSetup.Position.y), (ETileEdge)initialTileSetup.Rotation, true);

            // The meeple slot is read from the board's m_TileContainer at index i + 1, so setup
            // entry 0 reads container 1. The slot's m_AssociatedRegion x and y then locate the
            // meeple event.
            if (currentTuto.InitialTilesSetupList[i].HaveMeeple == true)
            {
                //Retrieve the meeple slot on the newly added tile
                MeepleSlot meepleSlot = MonoSingleton<GameManager>.Instance.Game.Board.m_TileContainer[i + 1].m_TileData.m_MeepleSlot[initialTileSetup.MeeplePositionIndex];
                ((CarcGameState)MonoSingleton<GameManager>.Instance.GameInfo.GameState).AddPlaceMeepleEvent(PLAYER_ZERO, PLAYER_ZERO, meepleSlot.m_AssociatedRegion.x, meepleSlot.m_AssociatedRegion.y, EMeepleType.Follower, true);
            }



            // The last entry always passes (PLAYER_ONE, PLAYER_ZERO), whatever its PlayedByBot
            // flag. Earlier bot entries pass (PLAYER_ZERO, PLAYER_ZERO), and the others pass
            // (PLAYER_ONE, PLAYER_ONE). With three entries, i = 2 takes the first branch.
            if (i == currentTuto.InitialTilesSetupList.Count - 1)
            {
                ((CarcGameState)MonoSingleton<GameManager>.Instance.GameInfo.GameState).AddNextPlayerEvent(PLAYER_ONE, PLAYER_ZERO, true);
            }
            else if (initialTileSetup.PlayedByBot)
            {
                ((CarcGameState)MonoSingleton<GameManager>.Instance.GameInfo.GameState).AddNextPlayerEvent(PLAYER_ZERO, PLAYER_ZERO, true);
            }
            else
            {
                ((CarcGameState)MonoSingleton<GameManager>.Instance.GameInfo.GameState).AddNextPlayerEvent(PLAYER_ONE, PLAYER_ONE, true);
            }
        }

        // Force to an innacuarate game state. Next state value will be overwirtten on next add event
        ((CarcGameState)MonoSingleton<GameManager>.Instance.GameInfo.GameState).IsLoading = true;

        // Started only after every setup event is queued and IsLoading is set.
        LHTutorialManager.Instance.StartTutorial();
    }
}
