/*
 * Displays one player entry: name, picture and selection animation, and reports clicks through
 * OnCallback. SetPlayer removes any earlier PlayerAvatarLoader, then either adds a new loader that
 * delivers the avatar asynchronously to SetAvatar for players with a VELSAVIKPlayer, or picks a
 * local sprite by AI difficulty or the default human avatar.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using System;
using TMPro;
using UnityEngine.UI;

public class TypeOfPlayerInfoElement : MonoBehaviour
{
	public Image m_ProfileImg;
	public GameObject m_MaskObj;
	public UnityEngine.UI.Image m_AvatarImg;
	public TextMeshProUGUI m_NameText;
	public Sprite m_AiEasyImg;
	public Sprite m_AiMediumImg;
	public Sprite m_AiHardImg;
	public Animator m_Animator;

	private NordadexPlayer m_Player;

	public Action<NordadexPlayer> OnCallback { get; set; }

	private void OnDestroy()
	{
	}

	/// <summary>
	/// Removes a loader left from a previous SetPlayer so an old download cannot overwrite the new
	/// player's avatar.
	/// </summary>
	void CleanupPlayerAvatarLoader()
	{
		PlayerAvatarLoader _loader = gameObject.GetComponent<PlayerAvatarLoader>();
		if (_loader != null)
		{
			UnityEngine.Object.Destroy(_loader);
		}
	}

	public void SetPlayer(NordadexPlayer aPlayer)
	{
		CleanupPlayerAvatarLoader();

		// The mask stays hidden until SetAvatar receives a result.
		m_MaskObj.SetActive(false);
		m_Player = aPlayer;
		m_NameText.text = m_Player.Name;
		if (m_Player.VELSAVIKPlayer != null)
		{
			PlayerAvatarLoader _loader  = gameObject.AddComponent<PlayerAvatarLoader>();  
			// The loader calls SetAvatar when loading finishes, which may be after SetPlayer
			// returns.
			_loader.Init(m_Player.WWWPlayerID, null, SetAvatar);
		}
		else if (aPlayer.CreatedPlayerType == ECreatePlayerType.AIEasy)
		{
			m_ProfileImg.sprite = m_AiEasyImg;
		}
		else if (aPlayer.CreatedPlayerType == ECreatePlayerType.AIMedium)
		{
			m_ProfileImg.sprite = m_AiMediumImg;
		}
		else if (aPlayer.CreatedPlayerType == ECreatePlayerType.AIHard)
		{
			m_ProfileImg.sprite = m_AiHardImg;
		}
		else if (aPlayer.CreatedPlayerType == ECreatePlayerType.Human)
		{
			m_ProfileImg.sprite = MonoSingleton<AvatarSpriteManager>.Instance.m_DefaultAvatarSprite;
		}
	}

	public void ShowSelected(bool aSelected)
	{
		m_Animator.SetBool("Bool_Selected", aSelected);
	}

	/// <summary>
	/// Shows the avatar image and mask; a null sprite hides the mask again and keeps whatever
	/// sprite was there.
	/// </summary>
	void SetAvatar(Sprite aAvatar)
	{
		m_AvatarImg.gameObject.SetActive(true);
		m_MaskObj.SetActive(true);
		if (aAvatar != null)
		{
			m_AvatarImg.sprite = aAvatar;
		}
		else
		{
			m_MaskObj.gameObject.SetActive(false);
		}
	}

	public void OnPlayerInfoClick()
	{
		if (OnCallback != null)
		{
			// Passes the player set by the last SetPlayer call, or null if none was set.
			OnCallback(m_Player);
		}
	}
}
