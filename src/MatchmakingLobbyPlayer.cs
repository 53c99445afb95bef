/*
 * Displays one player slot in a matchmaking lobby: a meeple image tinted with the player's colour,
 * a name or waiting label, and an avatar. SetPlayer binds a CarcPlayer, subscribes to its colour
 * changes and to a global player-changed event, and then refreshes both presence and colour. Reset
 * and OnDestroy remove the colour subscription. In private games, presence comes from the current
 * game's invitation confirmations. In other games it depends only on whether the bound player has
 * a linked VELSAVIKPlayer.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class MatchmakingLobbyPlayer : MonoBehaviour
{
	public Image m_MeepleImg;
	public Image m_ProfileImg;
	public TextMeshProUGUI m_WaitingText;
	public TextMeshProUGUI m_NameText;

	[SerializeField]
	private PlayerAvatar m_PlayerAvatar;

	/// <summary>
	/// Player bound to this slot; null means the slot is empty and presence updates are ignored.
	/// </summary>
	CarcPlayer m_Player;

	public CarcPlayer GetPlayer ()
	{
		return m_Player;
	}

	public void Reset ()
	{
		m_MeepleImg.gameObject.SetActive (true);
		if (m_Player != null) {
			m_Player.OnPlayerColorChanged -= UpdateColor;
		}
		m_Player = null;
		UpdatePresence (null);
		m_WaitingText.gameObject.SetActive (true);
		m_NameText.gameObject.SetActive (false);
		m_PlayerAvatar.InitAvatar (null, false);
		UpdateColor ();
	}

	public void SetPlayer (CarcPlayer aPlayer)
	{
		m_MeepleImg.gameObject.SetActive(aPlayer == null);

		// Unsubscribe from the previous player before replacing it so its colour changes stop
		// reaching this slot.
		if (m_Player != null) {
			m_Player.OnPlayerColorChanged -= UpdateColor;
		}

		m_Player = aPlayer;

		MonoSingleton<GenericEventManager>.Instance.AddListener<com.zenmerix.Player> (EGlobalEvent.OnVELSAVIKPlayerChanged, UpdatePresence);
		if (m_Player != null) {
			m_Player.OnPlayerColorChanged += UpdateColor;
		}

		UpdatePresence (aPlayer != null ? aPlayer.VELSAVIKPlayer : null);
		UpdateColor ();
	}

	public void PlayerJoinedLobby (com.zenmerix.Player aPlayer)
	{
		// Only private games react here, and only when the joining player is this slot's linked
		// player.
		if (MonoSingleton<GameManager>.Instance.GameInfo.IsPrivate) {
			
			if (m_Player == null || aPlayer != m_Player.VELSAVIKPlayer)
				return;

			m_WaitingText.gameObject.SetActive (false);
			m_NameText.gameObject.SetActive (true);
		}
	}

	void OnDestroy ()
	{
		if (m_Player != null) {
			m_Player.OnPlayerColorChanged -= UpdateColor;
		}

		// Unsubscribes the listener registered in SetPlayer, but only if the singleton is still
		// available.
		if (MonoSingleton<GenericEventManager>.Instance != null) {
			MonoSingleton<GenericEventManager>.Instance.RemoveListener<com.zenmerix.Player> (EGlobalEvent.OnVELSAVIKPlayerChanged, UpdatePresence);
		}
	}

	public void UpdatePresence (com.zenmerix.Player aPlayer)
	{
		// Presence starts true only when a player with a linked VELSAVIKPlayer is bound.
		bool lPresence = true;
		if(m_Player == null || m_Player.VELSAVIKPlayer == null)
			lPresence = false;

		// Events for other players are skipped, as is Reset's null call once the slot is emptied.
		if (m_Player == null || aPlayer != m_Player.VELSAVIKPlayer)
			return;
	
		if (MonoSingleton<GameManager>.Instance.GameInfo.IsPrivate) {
			
			lPresence = false;

			// Find the current game by id. The last confirmation entry matching the local player
			// id decides presence, and no match leaves it false.
			for (int lIndex = 0; lIndex < MonoSingleton<NordadexManager> .Instance.VelsavikManager.CurrentUserAllGameList.Count; lIndex++) {
				if (MonoSingleton<NordadexManager> .Instance.VelsavikManager.CurrentUserAllGameList [lIndex].game_id == MonoSingleton<NordadexManager> .Instance.VelsavikManager.Persistence.CurrentGameDetails.game_id) {
					if (MonoSingleton<NordadexManager> .Instance.VelsavikManager.CurrentUserAllGameList [lIndex] != null &&
					    MonoSingleton<NordadexManager> .Instance.VelsavikManager.CurrentUserAllGameList [lIndex].invitation != null &&
					    MonoSingleton<NordadexManager> .Instance.VelsavikManager.CurrentUserAllGameList [lIndex].invitation.confirmation != null) {
						for (int lPlayerIndex = 0; lPlayerIndex < MonoSingleton<NordadexManager> .Instance.VelsavikManager.CurrentUserAllGameList [lIndex].invitation.confirmation.Count; lPlayerIndex++) {
							if (m_Player.LocalPlayerID == MonoSingleton<NordadexManager> .Instance.VelsavikManager.CurrentUserAllGameList [lIndex].invitation.confirmation [lPlayerIndex].player_id) {
								lPresence = MonoSingleton<NordadexManager> .Instance.VelsavikManager.CurrentUserAllGameList [lIndex].invitation.confirmation [lPlayerIndex].accepted;
							}
						}
					} 
				}
			}
				
			m_WaitingText.gameObject.SetActive (!lPresence);
			m_NameText.gameObject.SetActive (lPresence);
			// Both labels get the name, so a pending player is still named while waiting.
			m_WaitingText.text = m_Player.Name;
			m_NameText.text = m_Player.Name;
			m_PlayerAvatar.InitAvatar (aPlayer, false);

		} else {
			m_WaitingText.gameObject.SetActive (!lPresence);
			m_NameText.gameObject.SetActive (lPresence);
			if (lPresence) {
				m_NameText.text = m_Player.Name;
				m_PlayerAvatar.InitAvatar (aPlayer, false);
			} else
				m_PlayerAvatar.InitAvatar (null, false);
		}
	}

	public void UpdateColor ()
	{
		m_MeepleImg.gameObject.SetActive (true);

		if (m_Player != null) {
			m_MeepleImg.color = m_Player.PlayerColor;
		}
	}

	public void OnPlayerInfoClick ()
	{
	}
}
