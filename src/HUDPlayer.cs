/*
 * Drives one player's HUD panel. SetPlayer binds a CarcPlayer, fills in the name, colour, meeple
 * counts and avatar, and subscribes to the player's meeple, agent and presence events; OnDestroy
 * removes those subscriptions. In online games, Update refreshes the clock each frame and raises a
 * low-clock animator flag and sound when the remaining time falls to a configured fraction of the
 * total. It also re-reads presence every 200 frames. SetAvatar, SetCurrentPlayer and
 * SetActiveAIThinking track an online player who has been replaced by AI. Point and meeple
 * counters play a shine trigger only when the shown number goes up.
 */
using System.Collections.Generic;
using System.Linq;
using Allalor.Igloo.PoolManager;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Serialized link between one meeple type and its image, its active and inactive sprites, and its
/// count text; ActivateMeepleDetail refreshes these.
/// </summary>
[System.Serializable]
public class MeepleImage
{
	public Image m_Image;
	public Sprite m_Active;
	public Sprite m_Inactive;
	public EMeepleType m_MeepleType;
	public TextMeshProUGUI m_MeepleCountText;
}

public class HUDPlayer : MonoBehaviour
{
	public TextMeshProUGUI MeepleNumberTxt;
	public TextMeshProUGUI PointsNumberTxt;
	public Animator MeepleAnimator;
	public Animator PointsAnimator;
	public Image HumanAvatar;
	public Image EasyAIAvatar;
	public Image MediumAIAvatar;
	public Image HardAIAvatar;
	public Animator ClockAnimator;
	public TextMeshProUGUI[] Name;
	public TextMeshProUGUI Clock;
	public GameObject ClockParent;
	public GameObject MeepleDetail;
	public Animator PlayerAnimator;
	public Image FlagThinkingImage;
	public Image FlagImage;
	public List<MeepleImage> MeepleImages;
	public Image MeepleTotal;
	public PlayerMeepleInventory m_PlayerMeepleInventory;
	private CarcPlayer m_Player;
	[SerializeField] private PlayerAvatar m_Avatar;
	public GameObject m_UserLeave;
	/// <summary>
	/// True while an armed clock is at or below the low-clock threshold; during the player's turn
	/// it is copied into ClockAnimator's isTimeOut.
	/// </summary>
	private bool m_isTimeOutState;

	private bool m_OpenMeepleInventory;
	private bool m_PlayerIsInGame;
	private bool m_IsOnlineGame;
	private EPlayerType m_AgentType;
	private bool m_IsCurrentPlayer;
	/// <summary>
	/// Turn count recorded when this online player was replaced by AI; -1 means no such record. The
	/// checks use &gt; 0, so a value of 0 also counts as unset.
	/// </summary>
	private int m_PlayerLeaveOnlineAtTurnPlayed = -1;

	public CarcPlayer Player
	{
		get { return m_Player; }
	}

	public EPlayerType AgentType
	{
		get { return m_AgentType; }
	}

	// ***************************************************************************

	private void Awake()
	{
		// Read once here; the clock is shown only for online games.
		m_IsOnlineGame = GameManager.Instance.GameInfo.IsOnline;
		ClockParent.SetActive(m_IsOnlineGame);
		m_isTimeOutState = false;
	}
    // ***************************************************************************

    private void OnDestroy()
	{
		// m_Player is still null if SetPlayer was never called, and then there is nothing to
		// unsubscribe.
		if (m_Player != null)
		{
			m_Player.OnMeepleNumberCountChanged -= SetMeepleNumber;
			m_Player.OnAgentChanged -= SetAvatar;
			m_Player.OnPlayerPresenceChangedInGame -= OnJoin;
			m_Player.OnPlayerPresenceChangedPresent -= OnLeave;
			m_Player.OnPlayerPresenceChangedAbsent -= OnLeave;
		}
	}
    // ***************************************************************************

    private void Update()
	{
		// Play UI specific
		// **************
		if (m_IsOnlineGame && m_Player != null && ClockParent.activeSelf && !GameManager.Instance.Game.EndGameSequenceStarted)
		{
			// Reached only online, while the clock is visible and the end-game sequence has not
			// started.
			Clock.text = m_Player.GetRemainingTimeText();
			if (ClockAnimator == null)
				return;

			// The turn state comes from the IsPlayerTurn parameter, which SetCurrentPlayer writes.
			if (PlayerAnimator.GetBool("IsPlayerTurn"))
			{
				CheckTimeoutState();
				if (ClockAnimator.GetBool("isTimeOut") != m_isTimeOutState)
				{
					ClockAnimator.SetBool("isTimeOut", m_isTimeOutState);
				}
			}
			else
			{
				//reset when it's not player's turn
				ClockAnimator.SetBool("isTimeOut", false);
			}
                
			//Time out, if player never come back, I don't care about his time anymore
			if (ClockParent.activeSelf && m_isTimeOutState)
			{
				// While in the low-clock state, the clock is hidden once the remaining time
				// reaches zero; nothing here shows it again.
				ClockParent.SetActive(m_Player.GetRemainingTime().TotalMilliseconds > 0);
			}
		}
		// Presence is also re-read every 200 frames, in addition to the presence events.
		if (m_IsOnlineGame && m_Player != null && Time.frameCount % 200 == 0)
		{
			SetOnline(m_Player.Presence == EPlayerPresence.InGame);
		}
	}

	// ***************************************************************************

	private void CheckTimeoutState()
	{
		if (m_Player.ClockArmed())
		{
			// Example: a total of 600000 ms with m_PercentLowClock 0.1 gives a threshold of 60000
			// ms; 59000 ms remaining makes newState true.
			double thresholdTimeOut = m_Player.GetGameTotalTime().TotalMilliseconds *
			                          ApplicationManager.Instance.Configuration.m_PercentLowClock;
			double time = m_Player.GetRemainingTime().TotalMilliseconds;
			bool newState = time <= thresholdTimeOut;
			// Returning early while already low means the LowClock sound plays only when the state
			// is entered, not on every frame.
			if (m_isTimeOutState && newState)
				return;
			m_isTimeOutState = newState;
			if (m_isTimeOutState)
			{
				SoundManager.Instance.PlaySound(ESFXs.LowClock);
			}
		}
		else
		{
			// An unarmed clock always clears the low-clock state.
			m_isTimeOutState = false;
		}
	}

	public void SetPlayer(CarcPlayer aPlayer)
	{
		m_Player = aPlayer;

		// Must run before MeeplesLeft is read below.
		aPlayer.InitialiseMeepleLeftDic();

		m_PlayerMeepleInventory.SetInventory(m_Player.MeeplesLeft);
		// Passing None refreshes the total from MeeplesLeft. int.Parse here and in SetPoints needs
		// the text fields to already hold a number.
		SetMeepleNumber(EMeepleType.None, 0);
		SetPoints(0);

		SetPlayerColor(Player.PlayerColor);
		SetAvatar(aPlayer.Agent.PlayerType);

		// Each handler added here is removed in OnDestroy.
		m_Player.OnMeepleNumberCountChanged += SetMeepleNumber;
		m_Player.OnAgentChanged += SetAvatar;
		m_Player.OnPlayerPresenceChangedInGame += OnJoin;
		// Both Present and Absent count as leaving; only InGame counts as joining.
		m_Player.OnPlayerPresenceChangedPresent += OnLeave;
		m_Player.OnPlayerPresenceChangedAbsent += OnLeave;
		for (int i = 0; i < Name.Length; i++)
		{
			Name[i].text = m_Player.Name;
		}

		SetOnline(m_Player.Presence == EPlayerPresence.InGame);

		//Set online avatar
		if (NordadexManager.Instance.VelsavikManager.Persistence.ConnectedPlayer != null &&
		    aPlayer.Agent.PlayerType == EPlayerType.Human)
		{
			// The connected user's own panel uses InitMyAvatar. Another human gets a looked-up
			// avatar only online and with a known id (-1 means none); if no user is connected, the
			// avatar is left alone.
			if (aPlayer.WWWPlayerID == NordadexManager.Instance.VelsavikManager.Persistence.ConnectedPlayer.w_w_w_id)
			{
				//That's me in the list
				m_Avatar.InitMyAvatar(m_IsOnlineGame);
			}
			else
			{
				// or another player?
				if (m_IsOnlineGame && aPlayer.WWWPlayerID != -1)
				{
					m_Avatar.InitAvatar(NordadexManager.Instance.VelsavikManager.GetPlayerWithWWWId(aPlayer.WWWPlayerID), m_IsOnlineGame);
				}
				else
				{
					m_Avatar.InitAvatar(null, false);
				}
			}
		}
	}

	public void SetMeepleNumber(EMeepleType aMeepleType, int aNumbMeeples)
	{
		int meepleSum = m_Player.MeeplesLeft.Values.Sum();
		// Example: a displayed 5 with a new sum of 6 plays the shine; going from 6 to 5 does not.
		if (int.Parse(MeepleNumberTxt.text) < meepleSum)
		{
			MeepleAnimator.SetTrigger("ShineTrigger");
		}
        
		if(m_PlayerMeepleInventory!=null)
			m_PlayerMeepleInventory.UpdateInventory(aMeepleType, aNumbMeeples);

		MeepleNumberTxt.text = string.Empty + meepleSum;
	}

	public void SetPoints(int aNumbPoints)
	{
		if (int.Parse(PointsNumberTxt.text) < aNumbPoints)
		{
			PointsAnimator.SetTrigger("ShineTrigger");
		}
        
		PointsNumberTxt.text = string.Empty + aNumbPoints;
	}

	public void SetPlayerColor(Color aColorToSet)
	{
		m_PlayerMeepleInventory.SetColor(aColorToSet);
		FlagImage.color = aColorToSet;
		MeepleTotal.color = aColorToSet;
		FlagThinkingImage.color = aColorToSet;
		foreach (MeepleImage meepleImage in MeepleImages)
		{
			meepleImage.m_Image.color = aColorToSet;
		}
	}

	public void SetAvatar(EPlayerType aType)
	{
		switch (aType)
		{
			case EPlayerType.AI:
				// Assumes that an agent of type AI is an AIAgent.
				EAILevel level = ((AIAgent)m_Player.Agent).AILevel;
				EasyAIAvatar.gameObject.SetActive(level == EAILevel.Easy);
				MediumAIAvatar.gameObject.SetActive(level == EAILevel.Medium);
				HardAIAvatar.gameObject.SetActive(level == EAILevel.Hard);
				SetOnline(false);
				HumanAvatar.gameObject.SetActive(false);
				if (m_IsOnlineGame)
				{
					// Records the turn at which AI took over and shows the user-left marker.
					m_PlayerLeaveOnlineAtTurnPlayed = ((CarcGameState)GameManager.Instance.GameInfo.GameState).TurnPlayed;
					m_UserLeave.SetActive(true);
				}
				break;
			case EPlayerType.Human:
				HumanAvatar.gameObject.SetActive(true);
				EasyAIAvatar.gameObject.SetActive(false);
				MediumAIAvatar.gameObject.SetActive(false);
				HardAIAvatar.gameObject.SetActive(false);
				// Also hides the user-left marker, through SetActiveAIThinking.
				SetActiveAIThinking(false);
				if (m_IsOnlineGame)
				{
					SetOnline(true);
					m_UserLeave.SetActive(false);
				}
				break;
			case EPlayerType.Tutorial:
				EasyAIAvatar.gameObject.SetActive(true);
				MediumAIAvatar.gameObject.SetActive(false);
				HardAIAvatar.gameObject.SetActive(false);
				SetOnline(false);
				HumanAvatar.gameObject.SetActive(false);
				break;
		}

		// Stored after the switch; a type with no case updates only this field.
		m_AgentType = aType;
	}

	public void SetCurrentPlayer(bool aIsCurrentPlayer)
	{
		m_IsCurrentPlayer = aIsCurrentPlayer;
		PlayerAnimator.SetBool("IsPlayerTurn", m_IsCurrentPlayer);
		// check if reconnect to game after leaving
		if (m_IsOnlineGame && m_PlayerLeaveOnlineAtTurnPlayed > 0 && !m_PlayerIsInGame &&
		    ((CarcGameState)GameManager.Instance.GameInfo.GameState).TurnPlayed >=
		    m_PlayerLeaveOnlineAtTurnPlayed + GameManager.Instance.GameInfo.PlayerCount)
		{
			// 2nd turn skipped: The AI has been assigned to the player
			m_UserLeave.SetActive(false);
			m_PlayerLeaveOnlineAtTurnPlayed = -1;
		}
	}

	public void SetOnline(bool aIsOnline)
	{
		PlayerAnimator.SetBool("IsDisconnected", !aIsOnline);
	}

	private void OnJoin(int aLocalPlayerId)
	{
		if(ApplicationManager.useDebugLog)
			Debug.Log("HUDPlayer::OnJoin playerId:" + aLocalPlayerId);
		if (m_Player.LocalPlayerID == aLocalPlayerId)
		{
			if (m_IsOnlineGame)
			{
				// The avatar is set up again only on the change from not in game to in game.
				if (m_PlayerIsInGame == false)
				{
					// update avatar
					m_Avatar.InitAvatar(m_Player.WWWPlayerID, m_IsOnlineGame);
				}
				if (m_PlayerLeaveOnlineAtTurnPlayed > 0)
				{
					// 2nd turn skipped: The AI has been assigned to the player
					m_PlayerLeaveOnlineAtTurnPlayed = -1;
				}
			}
			SetOnline(true);
			m_PlayerIsInGame = true;
		}
	}

	private void OnLeave(int aLocalPlayerId)
	{
		if(ApplicationManager.useDebugLog)
			Debug.Log("HUDPlayer::OnLeave playerId:" + aLocalPlayerId);
		if (m_Player.LocalPlayerID == aLocalPlayerId)
		{
			SetOnline(false);
			m_PlayerIsInGame = false;
		}
	}

	public void ActivateMeepleDetail(bool aActivate)
	{
		if (MeepleDetail != null)
		{
			MeepleDetail.SetActive(aActivate);
		}

		foreach (MeepleImage meepleImage in MeepleImages)
		{
			// Every m_MeepleType in MeepleImages must be a key of MeeplesLeft, or the indexer
			// throws.
			int meepleCount = m_Player.MeeplesLeft[meepleImage.m_MeepleType];
			// A count of zero shows the inactive sprite.
			meepleImage.m_Image.sprite = meepleCount != 0 ? meepleImage.m_Active : meepleImage.m_Inactive;
			meepleImage.m_Image.color = m_Player.PlayerColor;
			meepleImage.m_MeepleCountText.text = meepleCount.ToString();
		}
	}
    // ***************************************************************************

    public void OnInfoSwitchClick()
	{
		m_OpenMeepleInventory = !m_OpenMeepleInventory;
		PlayerAnimator.SetBool("Bool_MeepleInventory", m_OpenMeepleInventory);
	}
    // ***************************************************************************

    public void SetActiveAIThinking(bool aActivate)
	{
		PlayerAnimator.SetBool("isAIThinking", aActivate);
		// Starting or stopping AI thinking hides the user-left marker in online games.
		if (m_IsOnlineGame && m_UserLeave.activeSelf)
		{
			m_UserLeave.SetActive(false);
		}
	}
    // ***************************************************************************
}
