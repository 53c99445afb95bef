/*
 * Builds and animates the end-of-game results board. Initialize first calls MakeScoreBoard, which
 * creates one column per score category and records each column's per-player text cells in m_Data.
 * It then fills the player slots in the given order and starts timed coroutines that reveal each
 * category's points and add them to the slot totals. Once every category has been revealed,
 * ShowWinnersHeaders highlights the winners and enables the menu buttons. The button handlers
 * either leave the game or hide the board so the player can look at the game board.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using allalor.screenmanager;
using TMPro;

public class ScoreboardScreen : BaseScreen
{
    /// <summary>
    /// Hidden and made non-interactive by OnReviewBoardButtonPressed; the screen object stays
    /// alive.
    /// </summary>
    public CanvasGroup CanvasGroup;

    [Header("List")]
    public Transform m_ScrollContent;

    [Header("Buttons")]
    public Button m_MainMenuButton;
    public Button m_ReviewBoardButton;
    [SerializeField] private GameObject m_ToolTips;

    [Header("Player Info")]
    public GameObject PlayerDetailsPrefab;

    [Header("Statistics Icon References")]
    public GameObject m_ResultStatsColumnPrefab;
    /// <summary>
    /// One entry per category column to build; each gives its score type, icon and text id.
    /// </summary>
    public ScoreboardStatsColomnSlot[] m_ScoreboardStatsColomnInfo;

    public Transform PlayerDetailParentTransform;

    public ScoreboardPlayerSlot[] PlayerSlots;

    private PlayerDetailInfoElement PlayerDetailPopup;
    /// <summary>
    /// Index of the slot whose detail popup is open, or -1 when none is open.
    /// </summary>
    private int CurrentPlayerSlotIndex = -1;
    private ResultStatsColumn[] m_ResultStatsColumnList;

    /// <summary>
    /// Score-cell texts for each category, indexed by player slot; each array has six entries, one
    /// per possible player.
    /// </summary>
    private Dictionary<EScoreType, TextMeshProUGUI[]> m_Data;

    //Levels Icon
    public Sprite m_IcoAiEasy;
    public Sprite m_IcoAiMedium;
    public Sprite m_IcoAiHard;

    /// <summary>
    /// Dispatches the tutorial end-of-game event once, when Unity first starts this component.
    /// </summary>
    private void Start()
    {
        MonoSingleton<GenericEventManager>.Instance.Dispatch(EGlobalEvent.OnTutorialEndGame);
    }

    protected override void OnDestroy()
    {
        // Stops the delayed score reveals and the winner sequence so none of them touch UI after
        // the screen is destroyed.
        StopAllCoroutines();
        base.OnDestroy();
    }

    /// <summary>
    /// Must run before anything reads m_Data, because it creates the dictionary and fills its cells
    /// from the column prefabs.
    /// </summary>
    private void MakeScoreBoard()
    {
        m_Data = new Dictionary<EScoreType, TextMeshProUGUI[]>();
        m_Data.Add(EScoreType.Road, new TextMeshProUGUI[6]);
        m_Data.Add(EScoreType.Abbey, new TextMeshProUGUI[6]);
        m_Data.Add(EScoreType.Garden, new TextMeshProUGUI[6]);
        m_Data.Add(EScoreType.Castle, new TextMeshProUGUI[6]);
        m_Data.Add(EScoreType.Field, new TextMeshProUGUI[6]);

        this.m_ResultStatsColumnList = new ResultStatsColumn[m_ScoreboardStatsColomnInfo.Length];
        for (int a = 0; a < m_ScoreboardStatsColomnInfo.Length; ++a)
        {
            // The garden column is built only when the Inns and Cathedrals version flag is set.
            // The other skip below tests the Fields option.
            if (m_ScoreboardStatsColomnInfo[a].m_ScroreType == EScoreType.Garden && !MonoSingleton<GameManager>.Instance.GameInfo.GameVersions.HasFlag(EGameVersion.InnsAndCathedrals))
            {
                continue;
            }
            else if (m_ScoreboardStatsColomnInfo[a].m_ScroreType == 0 && !MonoSingleton<GameManager>.Instance.GameInfo.IsOptionEnabled(EGameOption.Fields))
            {
                continue;
            }

            // Each column is reparented under the scroll content and its local transform is reset,
            // so it lines up with the layout rather than its spawn pose.
            GameObject statsColumn = Object.Instantiate(this.m_ResultStatsColumnPrefab);
            statsColumn.transform.SetParent(this.m_ScrollContent);
            statsColumn.transform.localPosition = Vector3.zero;
            statsColumn.transform.localScale = Vector3.one;
            statsColumn.transform.localRotation = Quaternion.Euler(0.0f, 0.0f, 0.0f);

            ResultStatsColumn statsColumnClass = statsColumn.GetComponent<ResultStatsColumn>();

            statsColumnClass.SetIcon(m_ScoreboardStatsColomnInfo[a].m_Icon);
            statsColumnClass.SetText(m_ScoreboardStatsColomnInfo[a].m_TextId);

            // Stored at index a, so a skipped entry leaves a null in the list.
            this.m_ResultStatsColumnList[a] = statsColumnClass;
            statsColumnClass.ActivePlayerScore(MonoSingleton<GameManager>.Instance.GameInfo.PlayerCount);

            // Copies the column's per-player cells into m_Data. PlayerScore can hold at most six
            // entries, and a second column with the same score type would overwrite the first
            // column's cells.
            for (int b = 0; b < statsColumnClass.PlayerScore.Length; ++b)
            {
                m_Data[m_ScoreboardStatsColomnInfo[a].m_ScroreType][b] = statsColumnClass.PlayerScore[b];
            }
        }
    }

    /// <summary>
    /// Expects aOrderedPlayerList to be sorted by total score, highest first. Rank and winner
    /// detection compare each score only with the one before it.
    /// </summary>
    public void Initialize(List<CarcPlayer> aOrderedPlayerList, ScoreSystem aScoreSystem)
    {
        MakeScoreBoard();

        // Creates a single shared detail popup under PlayerDetailParentTransform, puts it on top
        // of its siblings and hides it until a slot is clicked.
        PlayerDetailPopup = Object.Instantiate(PlayerDetailsPrefab).GetComponent<PlayerDetailInfoElement>();
        PlayerDetailPopup.transform.SetParent(PlayerDetailParentTransform);
        PlayerDetailPopup.transform.SetAsLastSibling();
        PlayerDetailPopup.RT.anchoredPosition3D = Vector3.zero;
        PlayerDetailPopup.gameObject.SetActive(false);

        List<CarcPlayer> winningPlayerList = new List<CarcPlayer>();
        int playerRank = 0;
        int lastScore = -1;
        // Holds the reveal delay of the last player processed, so the winner sequence waits until
        // the final category has appeared.
        float lastScoreDelay = 0f;

        for (int i = 0; i < PlayerSlots.Length; i++)
        {
            // Every slot's cells are set to "0" before unused slots are hidden. Optional
            // categories are reset under the same conditions used when their columns were built.
            m_Data[EScoreType.Road][i].text = "0";
            m_Data[EScoreType.Abbey][i].text = "0";
            if (MonoSingleton<GameManager>.Instance.GameInfo.GameVersions.HasFlag(EGameVersion.InnsAndCathedrals))
            {
                m_Data[EScoreType.Garden][i].text = "0";
            }
            m_Data[EScoreType.Castle][i].text = "0";
            if (MonoSingleton<GameManager>.Instance.GameInfo.IsOptionEnabled(EGameOption.Fields))
            {
                m_Data[EScoreType.Field][i].text = "0";
            }

            PlayerSlots[i].Animator.SetBool("IsFirstPosition", false);
            if (i >= aOrderedPlayerList.Count)
            {
                PlayerSlots[i].PlayerSlotObj.SetActive(false);
                continue;
            }

            CarcPlayer carcPlayer = aOrderedPlayerList[i];
            PlayerSlots[i].SetPlayer(carcPlayer);
            PlayerSlots[i].AiImage.gameObject.SetActive(carcPlayer.CreatedPlayerType != ECreatePlayerType.Human);
            if (carcPlayer.CreatedPlayerType == ECreatePlayerType.AIEasy)
            {
                PlayerSlots[i].AiImage.sprite = m_IcoAiEasy;
            }
            if (carcPlayer.CreatedPlayerType == ECreatePlayerType.AIMedium)
            {

                PlayerSlots[i].AiImage.sprite = m_IcoAiMedium;
            }
            if (carcPlayer.CreatedPlayerType == ECreatePlayerType.AIHard)
            {
                PlayerSlots[i].AiImage.sprite = m_IcoAiHard;
            }
            // AI slots, and the local player's slot when a connected player exists, stop receiving
            // raycasts, so clicking them does not open the detail popup.
            if (carcPlayer.Agent.PlayerType != EPlayerType.Human || (MonoSingleton<NordadexManager>.Instance.VelsavikManager.Persistence.ConnectedPlayer != null && carcPlayer.IsMe()))
            {
                PlayerSlots[i].CanvasGroup.blocksRaycasts = false;
            }

            int score = aScoreSystem.GetPlayerTotalScore(carcPlayer);
            // Equal scores share a rank. For example, scores 30, 30, 25 give ranks 1, 1, 2. Only
            // rank 1 players go into winningPlayerList.
            if (score != lastScore)
            {
                playerRank++;
            }
            lastScore = score;

            PlayerSlots[i].PlayerSlotObj.SetActive(true);
            PlayerSlots[i].PlayerRankTxt.text = "" + playerRank;
            PlayerSlots[i].WinnerHighlight.gameObject.SetActive(false);

            if (playerRank == 1)
            {
                winningPlayerList.Add(carcPlayer);
            }

            // The delay restarts at 1 for each player, so all players reveal the same category at
            // the same moment. Road appears at 1 s and Abbey at 2 s, and each enabled optional
            // category moves the later ones back by one second. With all five categories on, the
            // last call waits 5 s and delay ends at 6.
            float delay = 1;
            object[] data = new object[] { i, aScoreSystem, carcPlayer };
            StartCoroutine(DelayCallCoroutine(Roads, data, delay++));
            StartCoroutine(DelayCallCoroutine(Abbey, data, delay++));
            if (MonoSingleton<GameManager>.Instance.GameInfo.GameVersions.HasFlag(EGameVersion.InnsAndCathedrals))
            {
                StartCoroutine(DelayCallCoroutine(Gardens, data, delay++));
            }
            StartCoroutine(DelayCallCoroutine(Castle, data, delay++));
            if (MonoSingleton<GameManager>.Instance.GameInfo.IsOptionEnabled(EGameOption.Fields))
            {
                StartCoroutine(DelayCallCoroutine(Fields, data, delay++));
            }

            lastScoreDelay = delay;
        }

        // Starts after the last reveal. The value is 0 if no player was processed.
        StartCoroutine(ShowWinnersHeaders(winningPlayerList, lastScoreDelay));
    }

    /// <summary>
    /// Waits aDelayInSeconds of scaled game time, then calls aMethod with the shared argument
    /// array.
    /// </summary>
    private IEnumerator DelayCallCoroutine(System.Action<object[]> aMethod, object[] aArgs, float aDelayInSeconds)
    {
        yield return new WaitForSeconds(aDelayInSeconds);
        aMethod(aArgs);
    }

    /// <summary>
    /// aData holds the slot index, the ScoreSystem and the player, in the order packed by
    /// Initialize. The four handlers below unpack it the same way.
    /// </summary>
    private void Roads(object[] aData)
    {
        int i = (int)aData[0];
        ScoreSystem aScoreSystem = aData[1] as ScoreSystem;
        CarcPlayer carcPlayer = aData[2] as CarcPlayer;

        m_Data[EScoreType.Road][i].text = aScoreSystem.GetPlayerScoreType(carcPlayer, EScoreType.Road) + "";
        // The cell's font starts at twice its size and tweens back to the original size over 0.5
        // s, giving a pop effect when the number appears.
        float fontSize = 2 * m_Data[EScoreType.Road][i].fontSize;
        LeanTween.value(m_Data[EScoreType.Road][i].gameObject, fontSize, m_Data[EScoreType.Road][i].fontSize, 0.5f).setOnUpdateParam(m_Data[EScoreType.Road][i]).setOnUpdate((float f, object obj) => { (obj as TextMeshProUGUI).fontSize = f; });
        // Parses the slot's current total text, adds this category's points and writes the result
        // back, so the total grows with each reveal. The text must be an integer string, or
        // int.Parse throws.
        PlayerSlots[i].PlayerScore.text = (int.Parse(PlayerSlots[i].PlayerScore.text) + aScoreSystem.GetPlayerScoreType(carcPlayer, EScoreType.Road)).ToString();
        // The placement sound plays only if a SoundManager instance is available.
        if (MonoSingleton<SoundManager>.Instance)
        {
            MonoSingleton<SoundManager>.Instance.PlaySound(ESFXs.MeeplePlaced);
        }
    }

    /// <summary>
    /// Same reveal as Roads, for the abbey category.
    /// </summary>
    private void Abbey(object[] aData)
    {
        int i = (int)aData[0];
        ScoreSystem aScoreSystem = aData[1] as ScoreSystem;
        CarcPlayer carcPlayer = aData[2] as CarcPlayer;

        m_Data[EScoreType.Abbey][i].text = aScoreSystem.GetPlayerScoreType(carcPlayer, EScoreType.Abbey) + "";
        float fontSize = 2 * m_Data[EScoreType.Abbey][i].fontSize;
        LeanTween.value(m_Data[EScoreType.Abbey][i].gameObject, fontSize, m_Data[EScoreType.Abbey][i].fontSize, 0.5f).setOnUpdateParam(m_Data[EScoreType.Abbey][i]).setOnUpdate((float f, object obj) => { (obj as TextMeshProUGUI).fontSize = f; });
        PlayerSlots[i].PlayerScore.text = (int.Parse(PlayerSlots[i].PlayerScore.text) + aScoreSystem.GetPlayerScoreType(carcPlayer, EScoreType.Abbey)).ToString();
        if (MonoSingleton<SoundManager>.Instance)
        {
            MonoSingleton<SoundManager>.Instance.PlaySound(ESFXs.MeeplePlaced);
        }
    }

    /// <summary>
    /// Same reveal as Roads, for gardens. Initialize schedules it only when the Inns and Cathedrals
    /// flag is set.
    /// </summary>
    private void Gardens(object[] aData)
    {
        int i = (int)aData[0];
        ScoreSystem aScoreSystem = aData[1] as ScoreSystem;
        CarcPlayer carcPlayer = aData[2] as CarcPlayer;

        m_Data[EScoreType.Garden][i].text = aScoreSystem.GetPlayerScoreType(carcPlayer, EScoreType.Garden) + "";
        float fontSize = 2 * m_Data[EScoreType.Garden][i].fontSize;
        LeanTween.value(m_Data[EScoreType.Garden][i].gameObject, fontSize, m_Data[EScoreType.Garden][i].fontSize, 0.5f).setOnUpdateParam(m_Data[EScoreType.Garden][i]).setOnUpdate((float f, object obj) => { (obj as TextMeshProUGUI).fontSize = f; });
        PlayerSlots[i].PlayerScore.text = (int.Parse(PlayerSlots[i].PlayerScore.text) + aScoreSystem.GetPlayerScoreType(carcPlayer, EScoreType.Garden)).ToString();
        if (MonoSingleton<SoundManager>.Instance)
        {
            MonoSingleton<SoundManager>.Instance.PlaySound(ESFXs.MeeplePlaced);
        }
    }

    /// <summary>
    /// Same reveal as Roads, for the castle category.
    /// </summary>
    private void Castle(object[] aData)
    {
        int i = (int)aData[0];
        ScoreSystem aScoreSystem = aData[1] as ScoreSystem;
        CarcPlayer carcPlayer = aData[2] as CarcPlayer;

        m_Data[EScoreType.Castle][i].text = aScoreSystem.GetPlayerScoreType(carcPlayer, EScoreType.Castle) + "";
        float fontSize = 2 * m_Data[EScoreType.Castle][i].fontSize;
        LeanTween.value(m_Data[EScoreType.Castle][i].gameObject, fontSize, m_Data[EScoreType.Castle][i].fontSize, 0.5f).setOnUpdateParam(m_Data[EScoreType.Castle][i]).setOnUpdate((float f, object obj) => { (obj as TextMeshProUGUI).fontSize = f; });
        PlayerSlots[i].PlayerScore.text = (int.Parse(PlayerSlots[i].PlayerScore.text) + aScoreSystem.GetPlayerScoreType(carcPlayer, EScoreType.Castle)).ToString();
        if (MonoSingleton<SoundManager>.Instance)
        {
            MonoSingleton<SoundManager>.Instance.PlaySound(ESFXs.MeeplePlaced);
        }
    }

    /// <summary>
    /// Same reveal as Roads, for fields. Initialize schedules it only when the Fields option is
    /// enabled.
    /// </summary>
    private void Fields(object[] aData)
    {
        int i = (int)aData[0];
        ScoreSystem aScoreSystem = aData[1] as ScoreSystem;
        CarcPlayer carcPlayer = aData[2] as CarcPlayer;

        m_Data[EScoreType.Field][i].text = aScoreSystem.GetPlayerScoreType(carcPlayer, EScoreType.Field) + "";
        float fontSize = 2 * m_Data[EScoreType.Field][i].fontSize;
        LeanTween.value(m_Data[EScoreType.Field][i].gameObject, fontSize, m_Data[EScoreType.Field][i].fontSize, 0.5f).setOnUpdateParam(m_Data[EScoreType.Field][i]).setOnUpdate((float f, object obj) => { (obj as TextMeshProUGUI).fontSize = f; });
        PlayerSlots[i].PlayerScore.text = (int.Parse(PlayerSlots[i].PlayerScore.text) + aScoreSystem.GetPlayerScoreType(carcPlayer, EScoreType.Field)).ToString();
        if (MonoSingleton<SoundManager>.Instance)
        {
            MonoSingleton<SoundManager>.Instance.PlaySound(ESFXs.MeeplePlaced);
        }
    }

    /// <summary>
    /// Winners are the first entries of the ordered list, so slot indices 0 to winningPlayers.Count
    /// - 1 are exactly the winners' slots.
    /// </summary>
    public IEnumerator ShowWinnersHeaders(List<CarcPlayer> winningPlayers, float aDelay)
    {
        yield return new WaitForSeconds(aDelay);
        if (MonoSingleton<SoundManager>.IsInstantiated)
        {
            MonoSingleton<SoundManager>.Instance.PlaySound(ESFXs.ResultScreenWinner);
        }
        for (int i = 0; i < winningPlayers.Count; i++)
        {
            PlayerSlots[i].WinnerHighlight.gameObject.SetActive(true);
            // The highlight starts shifted left by 1.5 times its width. The tween then brings the
            // x offset and the width delta from that value down to 0 over one second. For a
            // 200-unit-wide highlight, f runs from 300 to 0.
            float width = PlayerSlots[i].WinnerHighlight.rect.width * 1.5f;
            PlayerSlots[i].WinnerHighlight.anchoredPosition3D = new Vector3(-width, PlayerSlots[i].WinnerHighlight.anchoredPosition3D.y, PlayerSlots[i].WinnerHighlight.anchoredPosition3D.z);
            PlayerSlots[i].WinnerHighlight.sizeDelta = new Vector2(-width, PlayerSlots[i].WinnerHighlight.sizeDelta.y);
            PlayerSlots[i].Animator.SetBool("IsFirstPosition", true);
            LeanTween.value(PlayerSlots[i].WinnerHighlight.gameObject, width, 0, 1f).setOnUpdateParam(PlayerSlots[i].WinnerHighlight).setOnUpdate((float f, object obj) =>
            {
                RectTransform rect = obj as RectTransform;
                rect.anchoredPosition3D = new Vector3(-f, rect.anchoredPosition3D.y, rect.anchoredPosition3D.z);
                rect.sizeDelta = new Vector2(f, rect.sizeDelta.y);
            });
        }
        // The main menu and review buttons become usable only once the winner sequence has begun.
        EnableButton(true);
        // Tells the unit test manager the end-of-game sequence is done, so an automated run can
        // continue.
        if (MonoSingleton<UnitTestManager>.Instance.UnitTestStarted)
        {
            MonoSingleton<UnitTestManager>.Instance.EndOfGameSequenceFinished();
        }
    }

    public void OnMainMenuButtonPressed()
    {
        // The leave steps run in order, inside OnSecureClick: leave the lobby or online game, quit
        // the local game to the main menu, then remove this screen.
        this.OnSecureClick(() =>
        {
            MonoSingleton<NordadexManager>.Instance.VelsavikManager.QuitLobbyOrGame();
            MonoSingleton<GameManager>.Instance.QuitGame(EScreen.MainMenuScreen);
            MonoSingleton<ScreenManager>.Instance.RemoveScreen(this);
        });
    }

    public void OnReviewBoardButtonPressed()
    {
        // Hides the board without removing it, by clearing alpha and interaction, then hands
        // control back to the camera and shows the scoreboard HUD.
        this.OnSecureClick(() =>
        {
            CanvasGroup.alpha = 0;
            CanvasGroup.interactable = CanvasGroup.blocksRaycasts = false;
            MonoSingleton<GameManager>.Instance.CamTarget.EnableUserInput();
            MonoSingleton<GameManager>.Instance.Game.HUD.ShowScoreboardHUD();
        });
    }

    public void OnPlayerButtonClick(int aPlayerID)
    {
        // Accepts only slot indices 0 to 5. Clicking the slot whose popup is already open closes
        // it instead.
        if (aPlayerID < 0 || aPlayerID > 5) return;

        if (CurrentPlayerSlotIndex == aPlayerID)
        {
            OnPopupButtonClosed();
            return;
        }
        CurrentPlayerSlotIndex = aPlayerID;
        ScoreboardPlayerSlot slot = PlayerSlots[aPlayerID];

        PlayerDetailPopup.SetCloseButtonEventHandler(OnPopupButtonClosed);
        PlayerDetailPopup.SetPlayer(slot.Player, false);
        PlayerDetailPopup.gameObject.SetActive(true);
        // Parenting to the avatar and zeroing the anchored position places the popup on that
        // avatar. Moving it back under PlayerDetailParentTransform keeps that world position,
        // because SetParent keeps world position by default.
        PlayerDetailPopup.gameObject.transform.SetParent(slot.AvatarTransform);
        PlayerDetailPopup.RT.anchoredPosition3D = Vector3.zero;
        PlayerDetailPopup.gameObject.transform.SetParent(PlayerDetailParentTransform);
    }

    /// <summary>
    /// The flag is passed straight to both buttons' interactable property, so true enables them.
    /// </summary>
    public void EnableButton(bool aDisable)
    {
        m_MainMenuButton.interactable = aDisable;
        m_ReviewBoardButton.interactable = aDisable;
    }

    /// <summary>
    /// Activates the tooltip object and shows aText through its UIToolTip component.
    /// </summary>
    public void ShowTutoText(string aText)
    {
        m_ToolTips.SetActive(true);
        m_ToolTips.GetComponent<UIToolTip>().ShowTip(aText, false, null);
    }

    /// <summary>
    /// Resets the open-slot index to -1 so the next click on any slot opens the popup again, then
    /// detaches the close handler and hides the popup.
    /// </summary>
    private void OnPopupButtonClosed()
    {
        CurrentPlayerSlotIndex = -1;
        PlayerDetailPopup.SetCloseButtonEventHandler(null);
        PlayerDetailPopup.gameObject.SetActive(false);
        PlayerDetailPopup.SetCloseButtonEventHandler(null);
    }
}
