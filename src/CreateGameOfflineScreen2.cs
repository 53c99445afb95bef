/*
 * Offline form of the game creation screen. It marks the game as offline and builds six player
 * slots from the saved local preferences. On Go, it saves the slot setup, fills the game info,
 * creates a local save and loads the game. Slots are split between m_PlayerScriptActive and
 * m_PlayerScriptInactive, and only the active list is read when saving preferences. Back returns
 * to the mode choice screen, and both buttons go through OnSecureClick.
 */
using UnityEngine;
using System.Collections.Generic;

using allalor.screenmanager;

public class CreateGameOfflineScreen2 : CreateGameScreen2
{
    #region main
    override protected void Awake()
    {
        // Set before the base Awake runs, so the base setup already sees an offline game.
        MonoSingleton<GameManager>.Instance.GameInfo.IsOnline = false;

        base.Awake();
    }

    /// <summary>
    /// Fills six slots in order: the owner, the remaining saved humans, one slot per saved AI
    /// level, then empty slots. Example with 2 humans and 1 AI level: slot 0 is the owner, 1 a
    /// human, 2 an AI, 3 empty but shown, and 4 and 5 hidden, so one empty slot stays visible after
    /// the filled ones.
    /// </summary>
    void Start()
    {
        if (m_PrefabPlayer != null)
        {
            int numberOfHumanPlayers = MonoSingleton<IglooSaveGameManager>.Instance.DataGamePrefs.m_NbLocalHumanPlayers;

            for (int i = 0; i < 6; ++i)
            {
                GameObject createPlayerGO = Instantiate(m_PrefabPlayer);

                CreateGamePlayer2 createPlayer = createPlayerGO.GetComponent<CreateGamePlayer2>();
                createPlayer.SetParent(this);

                // The owner counts as one of the saved humans, since human slots start at index 1.
                if (i == 0)
                {
                    createPlayer.SetOwner();
                }
                else if (i < numberOfHumanPlayers)
                {
                    // Slot numbers passed here are 1-based.
                    createPlayer.SetSlot(ECreatePlayerType.Human, i + 1, (i > 1), true);
                }
                else if (i < numberOfHumanPlayers + MonoSingleton<IglooSaveGameManager>.Instance.DataGamePrefs.m_AILevel.Count)
                {
                    // Saved AI levels are cast directly to ECreatePlayerType.
                    createPlayer.SetSlot((ECreatePlayerType)MonoSingleton<IglooSaveGameManager>.Instance.DataGamePrefs.m_AILevel[i- numberOfHumanPlayers], i + 1, (i > 1), true);
                }
                else
                {
                    createPlayer.SetSlot(ECreatePlayerType.None, i + 1, false, true);
                    if (i > numberOfHumanPlayers + MonoSingleton<IglooSaveGameManager>.Instance.DataGamePrefs.m_AILevel.Count)
                    {
                        createPlayer.gameObject.SetActive(false);
                    }
                }

                if (createPlayer.gameObject.activeSelf)
                {
                    m_PlayerScriptActive.Add(createPlayer);
                }
                else
                {
                    m_PlayerScriptInactive.Add(createPlayer);
                }

                createPlayerGO.transform.SetParent(m_PlayerParent);
                createPlayerGO.transform.localScale = Vector3.one;
                createPlayerGO.transform.localPosition = Vector3.zero;
            }

            UpdateNumberOrder();
        }

        // Runs even when no player prefab is set.
        StartCoroutine(Wait_CleanScreen());
    }

    #endregion
    #region functions

    /// <summary>
    /// Attaches the background first if it is missing, so it exists before RemoveAllScreen is
    /// called with the background and the screens used here.
    /// </summary>
    protected override void CleanScreen()
    {
        base.CleanScreen() ;

        if (!MonoSingleton<ScreenManager>.Instance.ScreenExist(EScreen.BackGround))
        {
            MonoSingleton<ScreenManager>.Instance.AttachScreen(EScreen.BackGround, default(EScreen));
        }

        MonoSingleton<ScreenManager>.Instance.RemoveAllScreen(new List<EScreen>{
                EScreen.BackGround,
                EScreen.CollectionScreen,
                EScreen.CreateOfflineGameScreen,
                EScreen.HandyClamp,
            });
    }

    public void OnBackClick()
    {
        OnSecureClick(delegate
        {
            MonoSingleton<AmplitudeManager>.Instance.ScreenDisplay(AmplitudeContext.menu, EScreen.CreateOfflineGameScreen, EScreen.ModeChoiceScreen, AmplitudeNavAction.back);

            ShowScreenAndCloseCurrent(EScreen.ModeChoiceScreen);
        });
    }

    /// <summary>
    /// Preferences are saved from the current slots before the game info and the local save are
    /// built, and LoadGame starts before this screen is removed.
    /// </summary>
    public void OnGoClick()
    {
        OnSecureClick(delegate
        {
           MonoSingleton<AmplitudeManager>.Instance.ScreenDisplay(AmplitudeContext.menu, EScreen.CreateOfflineGameScreen, AmplitudeScreen.LoadingLocalGame , AmplitudeNavAction.ok);

            SaveGamePrefs();

            MakeGameInfoPlayer();

            StartGame();

            // start transition
            MonoSingleton<GameManager>.Instance.LoadGame();

            //now we can close this screen as loading is important and depend on game info.
            MonoSingleton<ScreenManager>.Instance.RemoveScreen(this);
        });
    }

    /// <summary>
    /// Counts human slots and stores one number per AI slot: 2 for easy, 3 for medium, 4 for hard.
    /// Start casts these numbers straight back to ECreatePlayerType, so they must stay in step with
    /// that enum. Example: Human, Human, AIHard, None saves 2 humans and [4].
    /// </summary>
    protected override void SaveGamePrefs()
    {
        base.SaveGamePrefs();

        List<int> difficultyLevel = new List<int>();
        int nbHumanPlayers = 0;
        for (int Id = 0; Id < m_PlayerScriptActive.Count; Id++)
        {
            if (m_PlayerScriptActive[Id].CreatePlayerType == ECreatePlayerType.Human)
            {
                nbHumanPlayers++;
            }
            else if (m_PlayerScriptActive[Id].CreatePlayerType == ECreatePlayerType.AIEasy)
            {
                difficultyLevel.Add(2);
            }
            else if (m_PlayerScriptActive[Id].CreatePlayerType == ECreatePlayerType.AIMedium)
            {
                difficultyLevel.Add(3);
            }
            else if (m_PlayerScriptActive[Id].CreatePlayerType == ECreatePlayerType.AIHard)
            {
                difficultyLevel.Add(4);
            }
        }
        MonoSingleton<IglooSaveGameManager>.Instance.SaveLocalGamePrefs(nbHumanPlayers, difficultyLevel);
    }

    /// <summary>
    /// Resets the local game info and its state, then creates a save sized by the player count. The
    /// save name is empty unless a connected player exists. In that case it is the localized game
    /// name, built with the player's name if logged in, or with the human slot tag numbered 1.
    /// </summary>
    private void StartGame()
    {
        MonoSingleton<GameManager>.Instance.ResetLocalGameInfo();

        MonoSingleton<GameManager>.Instance.GameInfo.CarcGameState.MakeEventVersion();

        MonoSingleton<GameManager>.Instance.GameInfo.CarcGameState.StartColorAssignment();

        int nbPlayer = MonoSingleton<GameManager>.Instance.GameInfo.PlayerCount;

        string defaultName = string.Empty;

        if (MonoSingleton<NordadexManager>.Instance.VelsavikManager.Persistence.ConnectedPlayer != null)
        {
            defaultName = string.Format(LocalizationUtil.LocalizeString(ELocalizationSection.UI_HUD, "CARC_UI_LOBBY_BROWSER_GAME_NAME"), MonoSingleton<NordadexManager>.Instance.VelsavikManager.IsLoggedIn ? MonoSingleton<NordadexManager>.Instance.VelsavikManager.Persistence.ConnectedPlayer.name : string.Format(LocalizationUtil.LocalizeString(ELocalizationSection.UI_HUD, "CARC_UI_CREATE_ONLINE_GAME_PLAYER_SLOT_NAME_TAG_HUMAN"), 1));
        }

        MonoSingleton<IglooSaveGameManager>.Instance.CreateSaveGame(nbPlayer, defaultName);
    }
    #endregion
}
