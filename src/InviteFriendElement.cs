/*
 * One row in a friend-invite list. SetPlayer fills the name, avatar and presence dot, and marks
 * the friend available unless GameInfo already holds a player with that id. Selecting invites
 * through the parent screen and marks the row unavailable; OnPlayerKicked makes it available
 * again. The Animator's "Available" bool mirrors the flag.
 */
using

UnityEngine;
using

UnityEngine.UI;
using TMPro;

public class InviteFriendElement : MonoBehaviour
{
  public TextMeshProUGUI m_NameText;
  public Animator m_Animator;
  public Image            m_Avatar;
  public Image            m_OnlineDot;

  private bool m_Available;
  private InviteFriendScreen m_ParentScreen;
  private NordadexPlayer m_Player;

  public NordadexPlayer Player {
    get {
      return m_Player;
    }
  }

  private void OnEnable()
  {
    // Before SetPlayer there is no parent or state, so the animator is left as is; otherwise the
    // bool is reapplied when the row is re-enabled.
    if(m_ParentScreen == null){
      return;
    }
    UpdateAnim();
  }

  public void SetPlayer(InviteFriendScreen aParentScreen, com.zenmerix.Player aPlayer)
  {
    m_ParentScreen = aParentScreen;
    m_NameText.text = aPlayer.name;
    m_Player = MonoSingleton<GameManager>.Instance.GameInfo.GetFriend(aPlayer.w_w_w_id);
    m_Avatar.gameObject.AddComponent<PlayerAvatarLoader>().Init(m_Player.WWWPlayerID, m_Avatar);
    // Available only when GetPlayerWithWWWId finds no player with this id.
    m_Available = MonoSingleton<GameManager>.Instance.GameInfo.GetPlayerWithWWWId(aPlayer.w_w_w_id) == null;
    m_OnlineDot.color = m_Player.Presence == EPlayerPresence.Absent ? MonoSingleton<GameManager>.Instance.m_DotOfflineColor :
                                                                        MonoSingleton<GameManager>.Instance.m_DotOnlineColor;

    UpdateAnim();
  }

  public void OnSelectClick()
  {
    m_ParentScreen.InvitePlayer(m_Player);
    m_Available = false;
    UpdateAnim();
  }

  public void OnPlayerKicked()
  {
    m_Available = true;
    UpdateAnim();
  }

  private void UpdateAnim()
  {
    m_Animator.SetBool("Available", m_Available);
  }
}
