/*
 * Shows one player slot of the invite screen. The slot keeps the player at a fixed slot index,
 * writes every change through to the game info, and redraws its label, name, avatar, online dot
 * and animator state.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;


public class InviteFriendSlot : MonoBehaviour
{
	public NordadexPlayer Player
	{
		get { return m_Player; }
	}

	public TextMeshProUGUI m_SelectPlayerText;
	public TextMeshProUGUI m_NameText;
	public Image m_Avatar;
	public Image m_OnlineDot;

	private int m_PlayerSlotIndex;
	private NordadexPlayer m_Player;
	private InviteFriendScreen m_ParentScreen;
	
	public void SetInitialPlayer(InviteFriendScreen aParentScreen, NordadexPlayer aPlayer, int aPlayerSlotIndex)
	{
		m_ParentScreen = aParentScreen;
		m_Player = aPlayer;
		m_PlayerSlotIndex = aPlayerSlotIndex;
		UpdateVisual();
	}

	public void ChangePlayer(NordadexPlayer aPlayer)
	{
        if (ApplicationManager.useDebugLog)
        {
            Debug.Log(Time.frameCount + "InviteFriendSlot::ChangePlayer");
        }

        // The stored player is the value AddPlayer returns for this index, not aPlayer itself.
        MonoSingleton<GameManager>.Instance.GameInfo.RemovePlayer(m_PlayerSlotIndex);
		m_Player = MonoSingleton<GameManager>.Instance.GameInfo.AddPlayer(aPlayer, m_PlayerSlotIndex);
		UpdateVisual();
	}

	public void OnKickPlayerClick()
	{
		// KickPlayer looks up the player at this index in the game info, so it has to run before
		// RemovePlayer clears that index.
		m_ParentScreen.KickPlayer(m_PlayerSlotIndex);
		MonoSingleton<GameManager>.Instance.GameInfo.RemovePlayer(m_PlayerSlotIndex);
		m_Player = null;
		UpdateVisual();
	}

	private void UpdateVisual()
	{
		// The trigger is "Empty" or the name of the player's CreatedPlayerType, so the Animator
		// needs one trigger for each type name.
		string animTrigger = "Empty";
		if(m_Player != null)
		{
			m_SelectPlayerText.text = m_Player.CreatedPlayerType.ToString();
			m_NameText.text = m_Player.Name;
			animTrigger = m_Player.CreatedPlayerType.ToString();
			
			// Avatar
			PlayerAvatarLoader avatarLoader = m_Avatar.gameObject.AddComponent<PlayerAvatarLoader>();
			avatarLoader.Init(m_Player.WWWPlayerID, m_Avatar, null);

			// Online Dot
			m_OnlineDot.color = m_Player.Presence == EPlayerPresence.Absent ? MonoSingleton<GameManager>.Instance.m_DotOfflineColor : MonoSingleton<GameManager>.Instance.m_DotOnlineColor;
		}
		else
		{
			// An empty slot changes only this label.
			m_SelectPlayerText.text = "Select a Player";
		}
		GetComponent<Animator>().SetTrigger(animTrigger);
	}
}
