/*
 * Fills the victory screen from the first winner only: name, flag color, and either a human avatar
 * or an AI difficulty icon.
 */
using UnityEngine;
using allalor.screenmanager;
using TMPro;
using System.Collections.Generic;
using UnityEngine.UI;

public class VictoryScreen : WinnerScreen
{
	public TextMeshProUGUI WinnerName;
	public List<Image> FlagImages;
	public PlayerAvatar Player; 
	public Image AiPlayer; 

	public override void Initialize(List<CarcPlayer> aWinners)
	{
		WinnerName.text = aWinners[0].Name;
		foreach (var img in FlagImages)
		{
			img.color = aWinners[0].PlayerColor;
		}

		// The AI image is visible for any non-human type.
		AiPlayer.gameObject.SetActive(aWinners[0].CreatedPlayerType != ECreatePlayerType.Human);
		if (aWinners[0].CreatedPlayerType == ECreatePlayerType.Human)
		{
			// Equal local and online ids resets the avatar instead of loading a profile.
			if (aWinners[0].LocalPlayerID == aWinners[0].WWWPlayerID)
			{
				Player.Reset();
			} 
			else if (MonoSingleton<NordadexManager>.Instance.VelsavikManager.Persistence.ConnectedPlayer != null)
			{
				// When the winner is the connected account, its profile is attached to the player
				// before the avatar is built from it.
				if (aWinners[0].WWWPlayerID == MonoSingleton<NordadexManager>.Instance.VelsavikManager.Persistence.ConnectedPlayer.w_w_w_id)
				{
					aWinners[0].SetVELSAVIKPlayer(MonoSingleton<NordadexManager>.Instance.VelsavikManager.Persistence.ConnectedPlayer);
					Player.InitAvatar(aWinners[0].VELSAVIKPlayer, false);
				}
				else
				{
					Player.InitAvatar(aWinners[0].VELSAVIKPlayer, false);
				}
			}
		}
		else
		{
			Player.Reset();
			// For AI winners the human avatar image is hidden; a type without a case below keeps
			// the AI image's current sprite.
			Player.GetComponent<Image>().enabled = false;
			if (aWinners[0].CreatedPlayerType == ECreatePlayerType.AIEasy)
			{
				AiPlayer.sprite = m_IcoAiEasy;
			} 
			if (aWinners[0].CreatedPlayerType == ECreatePlayerType.AIMedium)
			{
				AiPlayer.sprite = m_IcoAiMedium;
			}
			if (aWinners[0].CreatedPlayerType == ECreatePlayerType.AIHard)
			{
				AiPlayer.sprite = m_IcoAiHard;
			}
		}
	}
}
