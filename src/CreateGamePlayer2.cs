/*
 * Drives one player slot on the game creation screen: it holds the slot's NordadexPlayer, its
 * number and its buttons, and redraws icon, avatar and name from that player. SetParent must run
 * before any method that reads m_ParentScreen, such as UpdateVisual or OnChangePlayerClick. In
 * online public games a click turns the slot straight into a human player. Other clicks open a
 * type-of-player popup whose choice returns through the private AddPlayer. Filling an empty slot
 * calls the parent's AddSlot, and the parent then renumbers through UpdateNumberOrder.
 */
using allalor.screenmanager;
using UnityEngine;
using UnityEngine.UI;

public class CreateGamePlayer2 : MonoBehaviour
{
   public Image m_DefaultProfilAvatar;
   [Space]
   public Image m_PlayerAvatar;
   public GameObject m_PlayerMaskAvatar;
   public Image m_Icone;
   public TMPro.TextMeshProUGUI m_PlayerName;
   public TMPro.TextMeshProUGUI m_PlayerNumber;
   public GameObject m_RemoveBtn;
   public Button m_Btn;

   /// <summary>
   /// The slot's position, kept in step with m_PlayerNumber by SetPlayerNumber; SetOwner gives the
   /// owner slot number 1.
   /// </summary>
   public int m_PlayerNumberDigit;

   private CreateGameScreen2 m_ParentScreen;
   private NordadexPlayer m_CurrentPlayer;

   public NordadexPlayer CurrentPlayer { get { return m_CurrentPlayer; } }

   /// <summary>
   /// Reads the type from m_CurrentPlayer, so callers need a current player; SetPlayerNumber checks
   /// for null before using it.
   /// </summary>
   public ECreatePlayerType CreatePlayerType
   {
      get { return m_CurrentPlayer.CreatedPlayerType; }
   }

   public void SetParent(CreateGameScreen2 aParentScreen)
   {
      m_ParentScreen = aParentScreen;
   }

   /// <summary>
   /// Both the slot button and the remove button are disabled for the owner. With a connected
   /// account, the name comes from that account and the avatar is loaded into SetAvatar. Otherwise
   /// a local human is built, named with the localized player label plus the slot number, and its
   /// icon comes from the parent's m_PlayerTypeData entry at index 1.
   /// </summary>
   public void SetOwner()
   {
      if (ApplicationManager.useDebugLog) Debug.Log("CreateGamePlayer2::SetOwner");

      m_Btn.enabled = false;
      m_RemoveBtn.SetActive(false);
      // Numbering has to come first because the offline branch builds the name from
      // m_PlayerNumber.text.
      SetPlayerNumber(1);
      m_DefaultProfilAvatar.enabled = false;

      if (MonoSingleton<NordadexManager>.Instance.VelsavikManager.Persistence.ConnectedPlayer != null)
      {
         com.zenmerix.Player player = MonoSingleton<NordadexManager>.Instance.VelsavikManager.GetMyPlayer();
         m_CurrentPlayer = new CarcPlayer(player);
         m_PlayerName.text = m_CurrentPlayer.Name;
         gameObject.AddComponent<PlayerAvatarLoader>().Init(m_CurrentPlayer.WWWPlayerID, null, SetAvatar);
      }
      else
      {
         m_CurrentPlayer = new CarcPlayer(ECreatePlayerType.Human, -1, -1,
            LocalizationUtil.LocalizeString(ELocalizationSection.UI_HUD, "CARC_UI_LEADERBOARD_COLUMN_PLAYER_LABEL") + " " + m_PlayerNumber.text);

         m_PlayerName.text = m_CurrentPlayer.Name;

         m_Icone.sprite = m_ParentScreen.m_PlayerTypeData[1].m_PlayerSprite;
      }
   }

   /// <summary>
   /// Used for private games: the given player object is kept as is and its avatar is loaded by
   /// WWWPlayerID. The icon is not redrawn here; SetAvatar hides it when called.
   /// </summary>
   public void SetInvite(NordadexPlayer aPlayer)
   {
      m_CurrentPlayer = aPlayer;
      m_PlayerName.text = m_CurrentPlayer.Name;

      gameObject.AddComponent<PlayerAvatarLoader>().Init(m_CurrentPlayer.WWWPlayerID, null, SetAvatar);
   }

   /// <summary>
   /// Order matters: the number is set before the type because SetPlayerType builds names from
   /// m_PlayerNumber.text.
   /// </summary>
   public void SetSlot(ECreatePlayerType aPlayerType, int aPlayerNumber, bool aEnableRemoveBtn, bool aEnableBtn = true)
   {
      m_Btn.enabled = aEnableBtn;
      m_RemoveBtn.SetActive(aEnableRemoveBtn);

      SetPlayerNumber(aPlayerNumber);
      SetPlayerType(aPlayerType);
      UpdateVisual();
   }

   /// <summary>
   /// Returns the slot to an empty state: a None player with ids -1, icon shown, avatar and mask
   /// hidden, no name and no remove button. A loader found on the object is destroyed first, so the
   /// cleared slot does not keep one from its previous player.
   /// </summary>
   public void Reset(int aPlayerNumber)
   {
      PlayerAvatarLoader avatarLoader = gameObject.GetComponent<PlayerAvatarLoader>();
      if (avatarLoader != null)
         GameObject.Destroy(avatarLoader);

      m_CurrentPlayer = new NordadexPlayer(ECreatePlayerType.None, -1, -1, string.Empty);
      m_Icone.gameObject.SetActive(true);
      m_PlayerAvatar.gameObject.SetActive(false);
      m_PlayerMaskAvatar.SetActive(false);
      m_PlayerName.text = string.Empty;
      SetPlayerNumber(aPlayerNumber);
      m_RemoveBtn.SetActive(false);
      UpdateVisual();
   }

   /// <summary>
   /// Offline games, and private online games, open the type-of-player popup. Private games pass
   /// the parent's friend id list and true. Public online games skip the popup.
   /// </summary>
   public void OnChangePlayerClick()
   {
      MonoSingleton<AmplitudeManager>.Instance.ScreenDisplay(AmplitudeContext.menu, AmplitudeScreen.not_applicable, EScreen.CreateGame2_Screen, AmplitudeNavAction.create_game_add_player, AmplitudeOtherAction.not_applicable);

      if (MonoSingleton<GameManager>.Instance.GameInfo.IsOnline)
      {
         if (!m_ParentScreen.IsPrivateGame)
         {
            if (m_CurrentPlayer.CreatedPlayerType == ECreatePlayerType.None)
            {
               m_ParentScreen.AddSlot(m_PlayerNumberDigit);
               m_RemoveBtn.SetActive(true);
            }
            // SetPlayerType rebuilds the player as a new Human, replacing whatever player this
            // slot held.
            SetPlayerType(ECreatePlayerType.Human);
            m_ParentScreen.UpdateNumberOrder();
         }
         else
         {
            CreateGameTypeOfPlayer.ShowPopup(m_CurrentPlayer, m_ParentScreen.GetFriendsIdList(), true, AddPlayer);
         }
      }
      else
      {
         CreateGameTypeOfPlayer.ShowPopup(m_CurrentPlayer, null, false, AddPlayer);
      }
   }

   /// <summary>
   /// Popup callback. The None check must run before the slot is overwritten, since afterwards its
   /// type is no longer None. Private games keep the chosen player object through SetInvite, while
   /// public games keep only its type and SetSlot builds a fresh player.
   /// </summary>
   private void AddPlayer(NordadexPlayer aPlayer)
   {
      if (ApplicationManager.useDebugLog && aPlayer.VELSAVIKPlayer != null)
         Debug.Log("ONLINE CreateGamePlayer2::AddPlayer " + aPlayer.VELSAVIKPlayer.name + " localID:" + aPlayer.VELSAVIKPlayer.id);

      if (m_CurrentPlayer.CreatedPlayerType == ECreatePlayerType.None)
      {
         m_ParentScreen.AddSlot(m_PlayerNumberDigit);
         m_RemoveBtn.SetActive(true);
      }

      if (m_ParentScreen.IsPrivateGame)
         SetInvite(aPlayer);
      else
         SetSlot(aPlayer.CreatedPlayerType, m_PlayerNumberDigit, m_PlayerNumberDigit == 2 ? false : true);

      m_ParentScreen.UpdateNumberOrder();
   }

   public void OnRemovePlayer()
   {
      MonoSingleton<AmplitudeManager>.Instance.ScreenDisplay(AmplitudeContext.menu, AmplitudeScreen.not_applicable, EScreen.CreateGame2_Screen, AmplitudeNavAction.create_game_remove_player, AmplitudeOtherAction.not_applicable);
      m_ParentScreen.RemoveSlot(this);
   }

   /// <summary>
   /// Offline, any slot other than 1 that holds a player is rebuilt through SetPlayerType, after
   /// the text is updated, so its name ends in the new number. For example, an AIEasy player moved
   /// from slot 3 to slot 2 gets the AIEasy label followed by " 2".
   /// </summary>
   public void SetPlayerNumber(int aPlayerNumber)
   {
      if (ApplicationManager.useDebugLog) Debug.Log("CreateGamePlayer2::SetPlayerNumber " + aPlayerNumber);

      m_PlayerNumberDigit = aPlayerNumber;

      m_PlayerNumber.text = aPlayerNumber.ToString();
      //Update visual AI index.
      if (!MonoSingleton<GameManager>.Instance.GameInfo.IsOnline && m_CurrentPlayer != null && aPlayerNumber != 1)
         SetPlayerType(CreatePlayerType);
   }

   /// <summary>
   /// Passing the player already held does nothing; otherwise the old player is dropped and the
   /// slot redraws for the new one.
   /// </summary>
   public void ReplacePlayer(NordadexPlayer aNewPlayer)
   {
      if (ApplicationManager.useDebugLog) Debug.Log("CreateGamePlayer2::ReplacePlayer ");
      if (m_CurrentPlayer == aNewPlayer)
         return;

      RemoveLastPlayer();

      m_CurrentPlayer = aNewPlayer;

      UpdateVisual();
   }

   /// <summary>
   /// The name is the localized label for the type plus the current number text; None, or any other
   /// type, keeps an empty name. AddPlayer then replaces m_CurrentPlayer with a new player whose
   /// ids are -1, so an online identity held before is lost.
   /// </summary>
   public virtual void SetPlayerType(ECreatePlayerType aPlayerType)
   {
      if (ApplicationManager.useDebugLog) Debug.Log("CreateGamePlayer2::SetPlayerType " + aPlayerType.ToString());
      string name = string.Empty;

      switch (aPlayerType)
      {
         case ECreatePlayerType.Human:
            name = LocalizationUtil.LocalizeString(ELocalizationSection.UI_HUD, "CARC_UI_LEADERBOARD_COLUMN_PLAYER_LABEL") + " " + m_PlayerNumber.text;
            break;
         case ECreatePlayerType.AIEasy:
            name = LocalizationUtil.LocalizeString(ELocalizationSection.UI_HUD, "CARC_UI_MATCHMAKING_LOBBY_AIEASY") + " " + m_PlayerNumber.text;
            break;
         case ECreatePlayerType.AIMedium:
            name = LocalizationUtil.LocalizeString(ELocalizationSection.UI_HUD, "CARC_UI_MATCHMAKING_LOBBY_AIMEDIUM") + " " + m_PlayerNumber.text;
            break;
         case ECreatePlayerType.AIHard:
            name = LocalizationUtil.LocalizeString(ELocalizationSection.UI_HUD, "CARC_UI_MATCHMAKING_LOBBY_AIHARD") + " " + m_PlayerNumber.text;
            break;
      }

      AddPlayer(aPlayerType, name);

      UpdateVisual();
   }

   /// <summary>
   /// UpdateVisual treats the resulting null as an empty slot of type None.
   /// </summary>
   public void RemoveLastPlayer()
   {
      if (ApplicationManager.useDebugLog)
         Debug.Log("CreateGamePlayer2::RemoveLastPlayer ");
      if (m_CurrentPlayer == null) return;
      m_CurrentPlayer = null;
   }

   public void AddPlayer(ECreatePlayerType aPlayerType, string aName)
   {
      if (ApplicationManager.useDebugLog)
         Debug.Log("CreateGamePlayer2::AddPlayer " + aPlayerType + " " + aName);
      // A None type always yields an empty name, whatever aName holds.
      if (aPlayerType == ECreatePlayerType.None)
      {
         m_CurrentPlayer = new NordadexPlayer(ECreatePlayerType.None, -1, -1, string.Empty);
         return;
      }
      m_CurrentPlayer = new NordadexPlayer(aPlayerType, -1, -1, aName);

   }

   /// <summary>
   /// Callback from PlayerAvatarLoader. A null sprite turns on m_DefaultProfilAvatar and hides the
   /// avatar and its mask. The type icon stays hidden in both cases.
   /// </summary>
   private void SetAvatar(Sprite aAvatar)
   {
      if (ApplicationManager.useDebugLog)
         Debug.Log("CreateGamePlayer2::SetAvatar");
      m_PlayerAvatar.gameObject.SetActive(true);
      m_PlayerMaskAvatar.SetActive(true);
      m_Icone.gameObject.SetActive(false);

      if (aAvatar != null)
      {
         m_PlayerAvatar.sprite = aAvatar;
      }
      else
      {
         m_DefaultProfilAvatar.enabled = true;
         m_PlayerMaskAvatar.gameObject.SetActive(false);
         m_PlayerAvatar.gameObject.SetActive(false);
      }
   }

   /// <summary>
   /// Uses the first m_PlayerTypeData entry matching the current type, with null counting as None.
   /// If no entry matches, the icon keeps its old sprite. The name is refreshed in every case.
   /// </summary>
   private void UpdateVisual()
   {
      if (ApplicationManager.useDebugLog)
         Debug.Log("CreateGamePlayer2::UpdateVisual");
      ECreatePlayerType playerType = m_CurrentPlayer == null ? ECreatePlayerType.None : m_CurrentPlayer.CreatedPlayerType;
      // Hidden on every redraw; SetAvatar with a null sprite is what turns it back on.
      m_DefaultProfilAvatar.enabled = false;
      for (int i = 0; i < m_ParentScreen.m_PlayerTypeData.Length; i++)
      {
         CreatePlayerData lCaptureData = m_ParentScreen.m_PlayerTypeData[i];
         if (lCaptureData.m_PlayerType != playerType)
         {
            continue;
         }

         if (lCaptureData.m_PlayerType == ECreatePlayerType.Human)
         {
            // Humans with a real id load their avatar into m_Icone; an id of -1 falls back to the
            // shared default avatar sprite.
            if (m_CurrentPlayer != null && m_CurrentPlayer.WWWPlayerID != -1)
            {
               gameObject.AddComponent<PlayerAvatarLoader>().Init(m_CurrentPlayer.WWWPlayerID, m_Icone, null);
            }
            else
               m_Icone.sprite = MonoSingleton<AvatarSpriteManager>.Instance.m_DefaultAvatarSprite;
         }
         else
         {
            m_Icone.sprite = lCaptureData.m_PlayerSprite;
         }
         break;
      }
      m_PlayerName.text = m_CurrentPlayer == null ? string.Empty : m_CurrentPlayer.Name;
   }
}
