/*
 * Runs automated games. UnitTest_Init stores a UnitTest_GameConfiguration and calls
 * UnitTest_Start, which resets the game info, chooses expansions and players, and loads the game
 * half a second later. When a game ends, UnitTest_EndGame starts a coroutine that runs the
 * end-of-game sequence and waits until EndOfGameSequenceFinished is called. If looping is enabled,
 * the coroutine then returns to the menu and starts the next game. UnitTest_DirtyStop sets a flag
 * that the delayed start and the end-game coroutine check, so a stop skips the pending load or the
 * next loop. A separate online path, started by UnitTest_GoOnline, clicks through the menu screens
 * to join a quick match or create a public game.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UnitTestManager : MonoSingleton<UnitTestManager>
{
    #region Field
    /// <summary>
    /// Null until UnitTest_Init runs. The three configuration properties and UnitTest_Start all
    /// read it, so none of them may be used before then.
    /// </summary>
    private UnitTest_GameConfiguration m_GameConfiguration = null;
    private bool m_UnitTestStarted = false;
    private bool m_EndGameSequenceFinished = false;
    /// <summary>
    /// Set only by UnitTest_DirtyStop and cleared by UnitTest_Start. The delayed InternalStart and
    /// the end-game methods check it to abandon work that was already scheduled.
    /// </summary>
    private bool m_DirtyStop = false;
    /// <summary>
    /// Counts games started since the last UnitTest_Init, including each game a loop starts again
    /// through UnitTest_Start.
    /// </summary>
    private int m_NbUnitTestLaunched = 0;
    /// <summary>
    /// Pool of nine names for generated players. SetPlayers picks distinct entries from it, so at
    /// most nine players can be named this way.
    /// </summary>
    private List<string> m_DebugNames = new List<string>()
    {
        "Orvane",
        "Tebbit",
        "Quillon",
        "Marzik",
        "Dovrel",
        "Faxton",
        "Ulbrin",
        "Zerelda",
        "Kop",
    };
    #endregion Field

    #region Property
    public bool UnitTestStarted { get { return this.m_UnitTestStarted; } }
    public bool EndGameSequenceFinished { get { return this.m_EndGameSequenceFinished; } }
    public bool DisplayField { get { return this.m_GameConfiguration.m_DisplayFields; } }
    public bool UseBirdView { get { return this.m_GameConfiguration.m_DisplayBirdView; } }
    public bool SkipResult { get { return this.m_GameConfiguration.m_SkipResult; } }
    #endregion Property

    #region Method
    /// <summary>
    /// Clears only the started flag; the configuration stays null until UnitTest_Init.
    /// </summary>
    protected override void Init()
    {
        this.m_UnitTestStarted = false;
    }

    /// <summary>
    /// It sets the game configuration in order to be used.
    /// </summary>
    /// <param name="aGameConfiguration">The game configuration that will be used.</param>
    public void UnitTest_Init(UnitTest_GameConfiguration aGameConfiguration)
    {
        this.m_GameConfiguration = aGameConfiguration;
        this.m_NbUnitTestLaunched = 0;

        // Starts the first game at once, so the configuration must be complete before this call.
        this.UnitTest_Start();
    }

    /// <summary>
    /// This method is called to started a new game from the UnitTestManager.
    /// </summary>
    public void UnitTest_Start()
    {
        this.m_NbUnitTestLaunched++;
        MonoSingleton<allalor.screenmanager.ScreenManager>.Instance.RemoveAllScreen
        (new System.Collections.Generic.List<EScreen> { EScreen.MainMenuScreen, EScreen.UnitTestScreen });
        this.m_UnitTestStarted = true;
        this.m_EndGameSequenceFinished = false;
        this.m_DirtyStop = false;

        #region GameInfo
        // GameInfo is reset before the online early exit below, so online runs also start from a
        // cleared state.
        MonoSingleton<GameManager>.Instance.GameInfo.Reset("GameManager");
        #endregion GameInfo

        if (this.m_GameConfiguration.m_IsOnline)
        {
            // Online runs stop here: no expansions or players are set and no load is scheduled.
            // The menu-driven flow in UnitTest_GoOnline is the path that reaches an online game.
            return;
        }
        
        #region GameInfo for local or test
        #region AutoPlay
        // Always false at this point, since the online case returned above.
        MonoSingleton<GameManager>.Instance.GameInfo.IsOnline = this.m_GameConfiguration.m_IsOnline;
        #endregion AutoPlay

        #region Expansion
        this.SetExpansion();
        #endregion Expansion

        #region Player
        this.SetPlayers();
        #endregion Player
        #endregion GameInfo for local or test

        // The load is deferred by 0.5 seconds. A UnitTest_DirtyStop during that delay makes
        // InternalStart do nothing.
        MonoSingleton<ApplicationManager>.Instance.DelayCall(InternalStart, 0.5f);
    }

    /// <summary>
    /// This method is called by MonoSingleton<ApplicationManager>.Instance.DelayCall to start the game after initializing the GameInfo.
    /// </summary>
    private void InternalStart()
    {
        if (!this.m_DirtyStop)
        {
            // Makes these two game-state calls in this order, before LoadGame, on the GameInfo
            // prepared by SetExpansion and SetPlayers.
            MonoSingleton<GameManager>.Instance.GameInfo.CarcGameState.MakeEventVersion();
            MonoSingleton<GameManager>.Instance.GameInfo.CarcGameState.StartColorAssignment();
            MonoSingleton<GameManager>.Instance.LoadGame();
        }
    }
    
    /// <summary>
    /// This method set the expansion used in the game.
    /// </summary>
    private void SetExpansion()
    {
        // All four expansions are removed first, so only what the code below adds remains.
        MonoSingleton<GameManager>.Instance.GameInfo.RemoveExpansion(EGameVersion.Abbot);
        MonoSingleton<GameManager>.Instance.GameInfo.RemoveExpansion(EGameVersion.River);
        MonoSingleton<GameManager>.Instance.GameInfo.RemoveExpansion(EGameVersion.InnsAndCathedrals);
        MonoSingleton<GameManager>.Instance.GameInfo.RemoveExpansion(EGameVersion.TradersAndBuilders);

        if (this.m_GameConfiguration.m_RandomExpansion)
        {
            // Random.Range with int arguments excludes the upper bound, so r is a count from 0 to
            // 3. A count of 0 adds no expansion in this block.
            int r = UnityEngine.Random.Range(0, 3+1);
            if(r > 0)
            {
                List<EGameVersion> rList = new List<EGameVersion>();
                EGameVersion rR = EGameVersion.Classic;
                for(int i = 0; i < r; ++i)
                {
                    do
                    {
                        // Draws values from 1 to 3 until one not yet in rList appears. Since r
                        // never exceeds 3, enough distinct values always exist and the loop ends.
                        // For r = 2, the draws might go 3, 3, 1, giving rList [3, 1].
                        rR = (EGameVersion)UnityEngine.Random.Range(1, 3 + 1);
                    }
                    while (rList.Contains(rR));
                    rList.Add(rR);
                }

                for(int i = 0; i < rList.Count; ++i)
                {
                    MonoSingleton<GameManager>.Instance.GameInfo.AddExpansion(rList[i]);
                }
            }
        }
        else
        {
            if (this.m_GameConfiguration.m_UseAbbotExpansion)
            {
                MonoSingleton<GameManager>.Instance.GameInfo.AddExpansion(EGameVersion.Abbot);
            }

            if (this.m_GameConfiguration.m_UseRiverExpansion)
            {
                MonoSingleton<GameManager>.Instance.GameInfo.AddExpansion(EGameVersion.River);
            }

            if (this.m_GameConfiguration.m_UseInnsNCathExpansion)
            {
                MonoSingleton<GameManager>.Instance.GameInfo.AddExpansion(EGameVersion.InnsAndCathedrals);
            }
            
            if (this.m_GameConfiguration.m_UseTraderNBuilderExpansion)
            {
                MonoSingleton<GameManager>.Instance.GameInfo.AddExpansion(EGameVersion.TradersAndBuilders);
            }
        }
    }
    
    /// <summary>
    /// This method set the players in the GameInfo.
    /// The player can be an AI or an Human.
    /// The color and position is used with the same index and starting from 0.
    /// </summary>
    private void SetPlayers()
    {
        List<ECreatePlayerType> rCurrentAIList = new List<ECreatePlayerType>();
        int rNbPlayer = 0;
        if (this.m_GameConfiguration.m_RandomNbPlayer)
        {
            // Random.Range(2, 6) gives 2 to 5 players. Every player in this branch starts as
            // AIEasy, but the m_RandomAI step below replaces them when that flag is also set.
            rNbPlayer = UnityEngine.Random.Range(2, 6); // max 5 and min 2
            for (int i = 0; i < rNbPlayer; ++i)
            {
                rCurrentAIList.Add(ECreatePlayerType.AIEasy);
            }
        }
        else if (!this.m_GameConfiguration.m_RandomAI)
        {
            // Takes the configured list in order and skips None entries, so a list of three with
            // one None gives two players.
            for(int i = 0; i < this.m_GameConfiguration.m_AIs.Count; ++i)
            {
                if (this.m_GameConfiguration.m_AIs[i] != ECreatePlayerType.None)
                {
                    rNbPlayer++;
                    rCurrentAIList.Add(this.m_GameConfiguration.m_AIs[i]);
                }
            }
        }
        else
        {
            // Only the count is taken here. The types are drawn just below, because m_RandomAI is
            // true in this branch.
            rNbPlayer = this.m_GameConfiguration.m_NbPlayer;
        }

        if (this.m_GameConfiguration.m_RandomAI)
        {
            rCurrentAIList.Clear();
            for (int i = 0; i < rNbPlayer; ++i)
            {
                // Draws enum values 2 to 4, since the upper bound 5 is excluded.
                ECreatePlayerType r = (ECreatePlayerType)UnityEngine.Random.Range(2, 5); // [Easy-Medium-Hard]
                rCurrentAIList.Add(r);
            }
        }
        
        // Falls back to two AIEasy players when no player type was chosen, for example when m_AIs
        // holds only None entries or m_NbPlayer is 0 or less.
        if (rCurrentAIList.Count <= 0)
        {
            rNbPlayer = 2;
            for (int i = 0; i < rNbPlayer; ++i)
            {
                ECreatePlayerType r = ECreatePlayerType.AIEasy;

                rCurrentAIList.Add(r);
            }
        }
        List<int> rDebugNamesIndexUsed = new List<int>();
        for (int i = 0; i < rNbPlayer; ++i)
        {
            int rDebugNamesIndex = 0;
            do
            {
                // Redraws until an unused name index appears, so names within one game are
                // distinct.
                rDebugNamesIndex = UnityEngine.Random.Range(0, this.m_DebugNames.Count);
            }
            while (rDebugNamesIndexUsed.Contains(rDebugNamesIndex));
            rDebugNamesIndexUsed.Add(rDebugNamesIndex);
            // The same index i is passed three times, which the summary above ties to color and
            // position. The display name joins the chosen name with the player type minus its
            // first two characters, so AIEasy gives a name ending in _Easy.
            MonoSingleton<GameManager>.Instance.GameInfo.AddPlayer(rCurrentAIList[i], this.m_DebugNames[rDebugNamesIndex]+"_"+ rCurrentAIList[i].ToString().Substring(2), i, i, i);
        }
    }

    /// <summary>
    /// This method starts the end of game handling.
    /// </summary>
    public void UnitTest_EndGame()
    {
        if (!this.m_DirtyStop)
        {
            // The end-game work runs as a coroutine so it can wait across frames. It is skipped
            // entirely after a dirty stop.
            StartCoroutine(this.InternalEndGame());
        }
    }

    /// <summary>
    /// This coroutine wait for the EndOfGameSequence to be finish and launch a new game if needed.
    /// </summary>
    /// <returns></returns>
    private IEnumerator InternalEndGame()
    {
        // Waits one frame before checking the stop flag and starting the sequence.
        yield return null;

        if (!this.m_DirtyStop)
        {
            MonoSingleton<GameManager>.Instance.Game.StartEndOfGameSequence();
            // Polls once per second; only EndOfGameSequenceFinished sets the flag that ends this
            // wait.
            while (!this.m_EndGameSequenceFinished)
            {
                yield return new WaitForSeconds(1.0f);
            }

            if (this.m_GameConfiguration.m_LoopGame)
            {
                // After a one-second pause, presses the scoreboard's main-menu button as a player
                // would. It then waits until the current scene name matches the menu scene's name.
                yield return new WaitForSeconds(1.0f);
                ((Component)MonoSingleton<allalor.screenmanager.ScreenManager>.Instance.GetScreen(EScreen.ScoreboardScreen)).GetComponent<ScoreboardScreen>().OnMainMenuButtonPressed();
                do
                {
                    yield return new WaitForSeconds(1.0f);
                }
                while (MonoSingleton<GameSceneManager>.Instance.CurrentScene != MonoSingleton<GameSceneManager>.Instance.GetScene(EScene.MenuScene).m_SceneName);
                // Waits two more seconds once the menu scene is current, then starts the next game
                // through UnitTest_Start, which also increments the launch counter.
                yield return new WaitForSeconds(2.0f);
                this.UnitTest_Start();
            }
            else
            {
                // Without looping, the run ends and both flags return to their idle state.
                this.m_UnitTestStarted = false;
                this.m_EndGameSequenceFinished = false;
            }
        }
        else
        {
            this.m_UnitTestStarted = false;
            this.m_EndGameSequenceFinished = false;
        }
    }

    /// <summary>
    /// This method flags the end of game sequence as finished.
    /// </summary>
    public void EndOfGameSequenceFinished()
    {
        this.m_EndGameSequenceFinished = true;
    }

    /// <summary>
    /// This method stop every unit tests that are runing.
    /// </summary>
    public void UnitTest_DirtyStop()
    {
        // Clears the running flags and sets m_DirtyStop. It cancels nothing directly, but the
        // pending InternalStart and InternalEndGame check the flag before acting.
        this.m_UnitTestStarted = false;
        this.m_EndGameSequenceFinished = false;
        this.m_DirtyStop = true;
    }
    #endregion Method

    #region OnlineUnitTest
    public void UnitTest_GoOnline()
    {
        StartCoroutine(this.InternalStartOnlineMatch());
    }

    private IEnumerator InternalStartOnlineMatch()
    {
        // Waits two frames before touching the screens.
        yield return null;
        yield return null;

        // If the main menu is absent, both background screens are attached under it, and the
        // coroutine waits each frame until the main menu exists.
        if (!MonoSingleton<allalor.screenmanager.ScreenManager>.Instance.ScreenExist(EScreen.MainMenuScreen))
        {
            MonoSingleton<allalor.screenmanager.ScreenManager>.Instance.AttachScreen(EScreen.BG3_Front_MainMenu, EScreen.MainMenuScreen, null, true);
            MonoSingleton<allalor.screenmanager.ScreenManager>.Instance.AttachScreen(EScreen.BG3_Back, EScreen.MainMenuScreen, null, true);

            while (!MonoSingleton<allalor.screenmanager.ScreenManager>.Instance.ScreenExist(EScreen.MainMenuScreen))
            {
                yield return null;
            }
        }
        

        (MonoSingleton<allalor.screenmanager.ScreenManager>.Instance.GetScreen(EScreen.MainMenuScreen) as MainMenuScreen).OnOnlineClick();

        // Waits each frame, with no frame limit, for the game list that the online click opens.
        while (!MonoSingleton<allalor.screenmanager.ScreenManager>.Instance.ScreenExist(EScreen.GameListScreen))
        {
            yield return null;
        }

        GameListScreen rGameListScreen = (MonoSingleton<allalor.screenmanager.ScreenManager>.Instance.GetScreen(EScreen.GameListScreen) as GameListScreen);

        // The float overload of Random.Range includes both bounds, so the pause lasts between 2
        // and 10 seconds.
        float rndF = UnityEngine.Random.Range(2f, 10f);
        
        yield return new WaitForSeconds(rndF);

        if (rGameListScreen.UnitTest_CanQuickPlay())
        {
            // The listener is registered before the click, so a game that starts because of the
            // click is observed.
            MonoSingleton<GenericEventManager>.Instance.AddListener(EGlobalEvent.OnGameStarted, this.OnOnlineGameStarted);
            rGameListScreen.OnQuickMatchClick();
            yield return Wait_SelectQuickPlay();
        }
        else
        {
            rGameListScreen.OnCreateGameClick();
            yield return Wait_ConfigurePublicOnlineMatch();
        }
    }

    private IEnumerator Wait_ConfigurePublicOnlineMatch()
    {
        while (!MonoSingleton<allalor.screenmanager.ScreenManager>.Instance.ScreenExist(EScreen.CreateMatchPopup))
        {
            yield return null;
        }
        CreateGamePopup rCreateGamePopup = (MonoSingleton<allalor.screenmanager.ScreenManager>.Instance.GetScreen(EScreen.CreateMatchPopup) as CreateGamePopup);

        rCreateGamePopup.OnPublicClick();

        while (!MonoSingleton<allalor.screenmanager.ScreenManager>.Instance.ScreenExist(EScreen.CreateOnlineGame))
        {
            yield return null;
        }
        CreateGameOnlineScreen2 rCreateGameOnlineScreen2 = (MonoSingleton<allalor.screenmanager.ScreenManager>.Instance.GetScreen(EScreen.CreateOnlineGame) as CreateGameOnlineScreen2);

        yield return null;
        // The upper bound is excluded for ints, so 1 to 5 players are added after the reset.
        int rndI = UnityEngine.Random.Range(1, 6);


        rCreateGameOnlineScreen2.UnitTest_ResetPlayers();

        yield return null;

        rCreateGameOnlineScreen2.UnitTest_AddPlayers(rndI);

        yield return null;

        // As with quick play, the listener is added before the Go click.
        MonoSingleton<GenericEventManager>.Instance.AddListener(EGlobalEvent.OnGameStarted, this.OnOnlineGameStarted);
        rCreateGameOnlineScreen2.OnGoClick();
    }

    private IEnumerator Wait_SelectQuickPlay()
    {
        // Allows up to 300 frames for the matchmaking lobby to appear.
        int maxFrameWait = 300;
        
        while (!MonoSingleton<allalor.screenmanager.ScreenManager>.Instance.ScreenExist(EScreen.MatchmakingLobbyScreen) && maxFrameWait > 0)
        {
            yield return null;
            maxFrameWait--;
        }
        // If the lobby never appeared, the whole online flow starts over in a new coroutine
        // through UnitTest_GoOnline.
        if (maxFrameWait <= 0)
        {
            UnitTest_GoOnline();
        }

    }

    private void OnOnlineGameStarted()
    {
        // Removes itself first, so each registration handles only one game start.
        MonoSingleton<GenericEventManager>.Instance.RemoveListener(EGlobalEvent.OnGameStarted, OnOnlineGameStarted);

        // Then switches the player agents to the hard AI level.
        MonoSingleton<GameManager>.Instance.GameInfo.UnitTest_ChangePlayerAgent(EAILevel.Hard);

    }
    #endregion OnlineUnitTest
}
