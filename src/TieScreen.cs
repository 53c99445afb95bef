/*
 * Fills the tie panel with one slot per tied winner, hiding any unused slots. Each used slot gets
 * the player's colour, and either an avatar for a human player or a difficulty icon for an AI
 * player.
 */
using System.Collections.Generic;
using allalor.screenmanager;
using UnityEngine.UI;

public class TieScreen : WinnerScreen
{
    /* Attributes */
    // Public
    public Image[] FlagImages;
    /// <summary>
    /// FlagImages, PlayerAvatar and AiPlayer are indexed together, so each must have an entry for
    /// every FlagImages slot in use.
    /// </summary>
    public PlayerAvatar[] PlayerAvatar;

    public Image[] AiPlayer;

    /* Methods */
    // Public
    public override void Initialize(List<CarcPlayer> aWinners)
    {
        int _playerCount = aWinners.Count;

        for (int i = 0; i < FlagImages.Length; i++)
        {
            // Example: two winners and four flags show slots 0 and 1 and hide 2 and 3.
            if (i >= _playerCount)
            {
                FlagImages[i].transform.parent.gameObject.SetActive(false);
            }
            else
            {
                FlagImages[i].transform.parent.gameObject.SetActive(true);
                FlagImages[i].color = aWinners[i].PlayerColor;
                // The AI icon is shown for every non-human winner and hidden for humans.
                AiPlayer[i].gameObject.SetActive(aWinners[i].CreatedPlayerType != ECreatePlayerType.Human);
                if (aWinners[i].CreatedPlayerType == ECreatePlayerType.Human)
                {
                    // Matching local and WWW ids reset the avatar; otherwise the avatar is set
                    // only when a connected player exists, and is left untouched when none does.
                    if (aWinners[i].LocalPlayerID == aWinners[i].WWWPlayerID)
                    {
                        this.PlayerAvatar[i].Reset();
                    }
                    else if (MonoSingleton<NordadexManager>.Instance.VelsavikManager.Persistence.ConnectedPlayer != null)
                    {
                        // A winner who is the connected player first receives that player's data,
                        // so the avatar uses fresh account data.
                        if (aWinners[i].WWWPlayerID == MonoSingleton<NordadexManager>.Instance.VelsavikManager.Persistence.ConnectedPlayer.w_w_w_id)
                        {
                            aWinners[i].SetVELSAVIKPlayer(MonoSingleton<NordadexManager>.Instance.VelsavikManager.Persistence.ConnectedPlayer);
                            this.PlayerAvatar[i].InitAvatar(aWinners[i].VELSAVIKPlayer, false);
                        }
                        else
                        {
                            this.PlayerAvatar[i].InitAvatar(aWinners[i].VELSAVIKPlayer, false);
                        }
                    }
                }
                else
                {
                    // AI slots clear the avatar and hide its image; any other AI type than the
                    // three listed keeps its current icon sprite.
                    this.PlayerAvatar[i].Reset();
                    this.PlayerAvatar[i].GetComponent<Image>().enabled = false;
                    if (aWinners[i].CreatedPlayerType == ECreatePlayerType.AIEasy)
                    {
                        AiPlayer[i].sprite = m_IcoAiEasy;
                    }
                    if (aWinners[i].CreatedPlayerType == ECreatePlayerType.AIMedium)
                    {
                        AiPlayer[i].sprite = m_IcoAiMedium;
                    }
                    if (aWinners[i].CreatedPlayerType == ECreatePlayerType.AIHard)
                    {
                        AiPlayer[i].sprite = m_IcoAiHard;
                    }
                }
            }
        }
    }
}
