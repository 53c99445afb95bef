/*
 * Represents one player seat, holding its local and web ids, name, presence state, controlling
 * agent and an optional game clock, and raises events when presence or agent changes. A seat is
 * built either from an explicit type, ids and name, or from an online player record.
 * SetVELSAVIKPlayer fills or clears every identity field from that record and then dispatches a
 * global change event. The clock helpers read a GameClock assigned through the write-only Clock
 * property and return empty results while none is set.
 */
using UnityEngine;
using System;
using com.zenmerix;
using com.zenmerix.async;

public class NordadexPlayer
{
	public int LocalPlayerID { get; set; }

	public int WWWPlayerID { get; set; }
	GameClock m_Clock;
	ECreatePlayerType m_CreatedPlayerType;
	public GameClock Clock { set { m_Clock = value; } }

	public NordadexPlayer(ECreatePlayerType aCreatePlayerType, int aLocalPlayerId, int aWWWPlayerId, string aName)
	{
		if(ApplicationManager.useDebugLog)
			UnityEngine.Debug.Log( Time.frameCount  + MonoSingleton<GameManager>.Instance.GetGameID() +  " DEBUG NordadexPlayer::NordadexPlayer Type:" + aCreatePlayerType + " player:" + aName );

		LocalPlayerID = aLocalPlayerId;
		WWWPlayerID = aWWWPlayerId;
		// An empty name leaves Name unchanged, which is null on a fresh instance.
		if (aName != string.Empty)
		{ Name = aName; }

		// When online, a seat that is not the local online player starts Absent. When offline, or
		// while the local online player is still unknown, it starts InGame.
		if (MonoSingleton<NordadexManager>.Instance.GameInfo.IsOnline
			&& MonoSingleton<NordadexManager>.Instance.GameInfo.GetMyOnlinePlayer() != null
			&& MonoSingleton<NordadexManager>.Instance.GameInfo.GetMyOnlinePlayer() != this)
		{ Presence = EPlayerPresence.Absent; }
		else
		{ Presence = EPlayerPresence.InGame; }

		m_CreatedPlayerType = aCreatePlayerType;
	}

	/// <summary>
	/// Everything is delegated, so a null record yields ids of -1, an empty name, Absent presence
	/// and creation type None.
	/// </summary>
	public NordadexPlayer(com.zenmerix.Player aPlayer)
	{
		SetVELSAVIKPlayer(aPlayer);
	}

	EPlayerPresence m_Presence = EPlayerPresence.InGame;
	public event System.Action<int> OnPlayerPresenceChangedInGame;
	public event System.Action<int> OnPlayerPresenceChangedPresent;
	public event System.Action<int> OnPlayerPresenceChangedAbsent;
	public event System.Action<EPlayerType> OnAgentChanged;

	public EPlayerPresence Presence
	{
		get
		{
			return m_Presence;
		}
		// The event matching the new value fires on every assignment, even when the value is
		// unchanged, and receives LocalPlayerID.
		set
		{
			m_Presence = value;

			switch (m_Presence)
			{
				case EPlayerPresence.InGame:
				{
					if (OnPlayerPresenceChangedInGame != null)
						OnPlayerPresenceChangedInGame.Invoke(LocalPlayerID);
					break;
				}
				case EPlayerPresence.Present:
				{
					if (OnPlayerPresenceChangedPresent != null)
						OnPlayerPresenceChangedPresent.Invoke(LocalPlayerID);
					break;
				}
				case EPlayerPresence.Absent:
				{
					if (OnPlayerPresenceChangedAbsent != null)
						OnPlayerPresenceChangedAbsent.Invoke(LocalPlayerID);
					break;
				}
			}
		}
	}

	Agent m_Agent;
	public virtual Agent Agent
	{
		get { return m_Agent; }
		// Subscribers receive the new agent's player type rather than the agent itself.
		set
		{
			m_Agent = value;
			if (OnAgentChanged != null)
				OnAgentChanged(m_Agent.PlayerType);
		}
	}

	/// <summary>
	/// Only a CarcAgent gets Clean called before the reference is dropped; any other agent is
	/// simply released. Event subscriptions are kept.
	/// </summary>
	public void Destroy()
	{
		if (m_Agent != null)
		{
			if (m_Agent is CarcAgent)
			{
				(m_Agent as CarcAgent).Clean();
			}
			m_Agent = null;
		}
	}

	public ECreatePlayerType CreatedPlayerType
	{
		get { return m_CreatedPlayerType; }
	}

	public string Name { get; set; }
	
	com.zenmerix.Player m_VELSAVIKPlayer;
	public com.zenmerix.Player VELSAVIKPlayer { get { return m_VELSAVIKPlayer; } }
	/// <summary>
	/// A non-null record marks the seat Human and requests its avatar by web id. If its web id
	/// matches the persisted connected player, that reference is replaced with this record. The
	/// global event is dispatched in both branches, carrying null when the seat is cleared.
	/// </summary>
	public void SetVELSAVIKPlayer(com.zenmerix.Player aPlayer)
	{
		if(aPlayer != null)
		{
			LocalPlayerID = aPlayer.id;
			WWWPlayerID = aPlayer.w_w_w_id;
			Name = aPlayer.name;
			m_VELSAVIKPlayer = aPlayer;

			if(m_VELSAVIKPlayer != null)
			{
				MonoSingleton<AvatarSpriteManager>.Instance.RequestAvatarByWWWId(m_VELSAVIKPlayer.w_w_w_id, false);
			}
			m_CreatedPlayerType = ECreatePlayerType.Human;

			if (MonoSingleton<NordadexManager>.Instance.VelsavikManager.Persistence.ConnectedPlayer != null
				&& MonoSingleton<NordadexManager>.Instance.VelsavikManager.Persistence.ConnectedPlayer.w_w_w_id == aPlayer.w_w_w_id)
			{
				MonoSingleton<NordadexManager>.Instance.VelsavikManager.Persistence.ConnectedPlayer = aPlayer;
			}
		}
		else
		{
			LocalPlayerID = -1;
			WWWPlayerID = -1;
			Name = string.Empty;
			m_VELSAVIKPlayer = null;
			Presence = EPlayerPresence.Absent;
			m_CreatedPlayerType = ECreatePlayerType.None;
		}

		MonoSingleton<GenericEventManager>.Instance.Dispatch(EGlobalEvent.OnVELSAVIKPlayerChanged, aPlayer);
	}
	
	public void SetSmallVELSAVIKPlayer(SmallPlayer aSmallPlayerInfo)
	{
		// Stats are copied only onto the record with the same web id; otherwise the call does
		// nothing.
		if(m_VELSAVIKPlayer != null && m_VELSAVIKPlayer.w_w_w_id == aSmallPlayerInfo.w_w_w_id)
		{
			m_VELSAVIKPlayer.rank_score = aSmallPlayerInfo.rank_score;
			m_VELSAVIKPlayer.rank = aSmallPlayerInfo.rank;
			m_VELSAVIKPlayer.nb_games = aSmallPlayerInfo.nb_games;
			m_VELSAVIKPlayer.karma = aSmallPlayerInfo.karma;
		}
	}
	
	/// <summary>
	/// Online, this returns false when no persistence or connected player exists.
	/// </summary>
	public bool IsMe()
	{
		if(MonoSingleton<NordadexManager>.Instance.GameInfo.IsOnline)
		{
            if (MonoSingleton<NordadexManager>.Instance.VelsavikManager.Persistence != null
                && MonoSingleton<NordadexManager>.Instance.VelsavikManager.Persistence.ConnectedPlayer != null)
            {
                return MonoSingleton<NordadexManager>.Instance.VelsavikManager.Persistence.ConnectedPlayer.w_w_w_id == WWWPlayerID;
            }
        }
		// If singleplayer, we consider current player as me
		else
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Unlike IsMe, offline play counts only the seat with local id 0 as the local player.
	/// </summary>
	public bool IsMeReally()
	{
		if (MonoSingleton<NordadexManager>.Instance.GameInfo.IsOnline)
		{
			if (MonoSingleton<NordadexManager>.Instance.VelsavikManager.Persistence != null
                && MonoSingleton<NordadexManager>.Instance.VelsavikManager.Persistence.ConnectedPlayer != null)
			{
				return MonoSingleton<NordadexManager>.Instance.VelsavikManager.Persistence.ConnectedPlayer.w_w_w_id == WWWPlayerID;
			}
		}
		// If singleplayer, we consider player 0 as me
		else
		{
			return LocalPlayerID == 0;
		}
		return false;
	}

	public bool ClockArmed()
	{

		if (m_Clock == null)
		{
			return false;
		}

		return m_Clock.armed;
	}

	public TimeSpan GetRemainingTime()
	{
		if (m_Clock == null)
		{
			return new TimeSpan();
		}
		// remaining is in milliseconds, so 90000 becomes 1 minute 30 seconds.
		return TimeSpan.FromMilliseconds(m_Clock.remaining);
	}

	public TimeSpan GetGameTotalTime()
	{
		// Unlike GetRemainingTime, an unarmed clock reports a zero duration.
		if (!ClockArmed())
		{
			return new TimeSpan();
		}
		return TimeSpan.FromMilliseconds(m_Clock.duration);
	}
	public string GetRemainingTimeText(EPlayerClockTimeFormat aFormat = EPlayerClockTimeFormat.None)
	{
		if (m_Clock == null)
		{
			return string.Empty;
		}

		// None means the manager's default format is used.
		if (aFormat == EPlayerClockTimeFormat.None)
		{
			aFormat = MonoSingleton<NordadexManager>.Instance.m_DefaultPlayerClockFormat;
		}

		return TimeSpanUtil.GetTimeText(TimeSpan.FromMilliseconds(m_Clock.remaining), aFormat);
	}

	public void DecreaseClock()
	{
		if (m_Clock == null)
			return;

		// The elapsed timer value is subtracted and can push remaining below zero, for example 500
		// - 800 = -300, which ClockIsFinished treats as finished.
		m_Clock.remaining -= (long)MonoSingleton<GameManager>.Instance.m_CarcaTimer.GetTime();
	}

	public bool ClockIsFinished()
	{
		if (m_Clock == null)
		{
			return false;
		}

		// An unarmed clock never counts as finished, however low remaining is.
		if (m_Clock.armed)
		{
			return m_Clock.remaining <= 0;
		}
		else
		{
			return false;
		}
	}
}
