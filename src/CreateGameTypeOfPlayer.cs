/*
 * A popup that lets the user choose who fills one player slot when creating a game. ShowPopup
 * attaches the screen through ScreenManager and sets its properties. Start reads those properties,
 * so they must be set before Start runs. For a private game, Start lists friends and hides the AI
 * panel; otherwise it builds one human slot and three AI slots. Clicking any entry passes that
 * player to OnCallback, then closes the popup, which destroys every entry and removes the screen.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using allalor.screenmanager;

public class CreateGameTypeOfPlayer : BaseScreen
{
	public NordadexPlayer CurrentPlayerSelected { get; set; }
	public List<int> CurrentFriendSelected { get; set; }
	public System.Action<NordadexPlayer> OnCallback { get; set; }
	public bool IsPrivateGame { get; set; }

	public GameObject m_PlayerSlotPrefab;
	public GameObject m_PlayerPanel;
	public GameObject m_AiPanel;
	public GameObject m_NoResultText;

	public Button m_CloseBtn;
	public Transform m_PlayerParent;
	public Transform m_AiParent;

	public static void ShowPopup(NordadexPlayer aCurrentPlayerSelected, List<int> aCurrentFriendSelected, bool aIsPrivateGame, Action<NordadexPlayer> callback)
	{
		var vResult = MonoSingleton<ScreenManager>.Instance.AttachScreen(EScreen.CreateGameTypeClassScreen) as CreateGameTypeOfPlayer;
		vResult.IsPrivateGame = aIsPrivateGame;
		vResult.CurrentPlayerSelected = aCurrentPlayerSelected;
		vResult.CurrentFriendSelected = aCurrentFriendSelected;
		vResult.OnCallback = callback;
	}

	private void Start()
	{
		// Private games offer only friends. Public games offer a generic human slot plus the AI
		// difficulties.
		if (IsPrivateGame)
		{
			m_AiPanel.SetActive(false);
			DisplayFriends();
		}
		else
		{
			DisplayHuman();
			DisplayAi();
		}
	}

	public void OnCloseBtn()
	{
		if (MonoSingleton<SoundManager>.IsInstantiated)
		{
			MonoSingleton<SoundManager>.Instance.PlaySound(ESFXs.MeeplePlaced, null);
		}

		ClearContent();

		MonoSingleton<ScreenManager>.Instance.RemoveScreen(this);
	}

	void DisplayFriends()
	{
		List<NordadexPlayer> vFriends = MonoSingleton<NordadexManager>.Instance.GameInfo.Friends;
		for (int i=0; i<vFriends.Count; ++i)
		{
			// A friend already picked for another slot is skipped. The exception is the friend
			// already in this slot. Example: with CurrentFriendSelected {5, 9} and the current
			// player's WWWPlayerID 9, friend 5 is skipped and friend 9 is listed.
			if (CurrentFriendSelected.Contains(vFriends[i].WWWPlayerID))
			{
				if (CurrentPlayerSelected == null || CurrentPlayerSelected.WWWPlayerID != vFriends[i].WWWPlayerID)
			   {
					continue;
				}
			}

			// Friend entries come from the menu pool, while MakePlayerSlot instantiates its slots
			// from the prefab.
			GameObject vPlayerTypeObject = MonoSingleton<GameManager>.Instance.PoolCreatorMenu.GetObject(EPooledObject.EPlayerType);
			TypeOfPlayerInfoElement vTypeOfPlayerInfoElement = vPlayerTypeObject.GetComponent<TypeOfPlayerInfoElement>();
			if (vTypeOfPlayerInfoElement != null)
			{
				// This writes a HumanAgent into the shared friend object in GameInfo, not into a
				// copy.
				if (vFriends[i].Agent == null)
				{
					vFriends[i].Agent = new HumanAgent();
				}
				vTypeOfPlayerInfoElement.SetPlayer(vFriends[i]);
				vTypeOfPlayerInfoElement.OnCallback = OnPlayerClick;

				vPlayerTypeObject.transform.SetParent(m_PlayerParent);
				vPlayerTypeObject.transform.localScale = Vector3.one;
				vPlayerTypeObject.transform.localPosition = Vector3.zero;
			}

			// Highlighting compares VELSAVIKPlayer w_w_w_id values, while the filter above
			// compares WWWPlayerID.
			if (CurrentPlayerSelected != null && CurrentPlayerSelected.VELSAVIKPlayer != null
			    && CurrentPlayerSelected.VELSAVIKPlayer.w_w_w_id == vFriends[i].VELSAVIKPlayer.w_w_w_id)
			{
				vTypeOfPlayerInfoElement.ShowSelected(true);
			}
			else
			{
				vTypeOfPlayerInfoElement.ShowSelected(false);
			}
		}
	}

	void Update()
	{
		// This is checked every frame, so the empty-result text follows entries being added or
		// destroyed.
		m_NoResultText.SetActive(m_PlayerParent.childCount == 0);
	}

	void DisplayHuman()
	{
		MakePlayerSlot(ECreatePlayerType.Human, m_PlayerParent);
	}

	void DisplayAi()
	{
		// The three difficulties go under the AI panel; the human slot goes under the player
		// panel.
		MakePlayerSlot(ECreatePlayerType.AIEasy, m_AiParent);
		MakePlayerSlot(ECreatePlayerType.AIMedium, m_AiParent);
		MakePlayerSlot(ECreatePlayerType.AIHard, m_AiParent);
	}

	void MakePlayerSlot(ECreatePlayerType aCreatePlayerType, Transform aParent)
	{
		GameObject lNewPlayerSlot = Instantiate(m_PlayerSlotPrefab);

		TypeOfPlayerInfoElement lTypeOfPlayerInfoElement = lNewPlayerSlot.GetComponent<TypeOfPlayerInfoElement>();
		String lTypeOfPlayer = string.Empty;
		switch(aCreatePlayerType)
		{
		case ECreatePlayerType.Human:
			lTypeOfPlayer = LocalizationUtil.LocalizeString(ELocalizationSection.UI_HUD, "CARC_UI_LEADERBOARD_COLUMN_PLAYER_LABEL");
			break;
		case ECreatePlayerType.AIEasy:
			lTypeOfPlayer = LocalizationUtil.LocalizeString(ELocalizationSection.UI_HUD, "CARC_UI_MATCHMAKING_LOBBY_AIEASY");
			break;
		case ECreatePlayerType.AIMedium :
			lTypeOfPlayer = LocalizationUtil.LocalizeString(ELocalizationSection.UI_HUD, "CARC_UI_MATCHMAKING_LOBBY_AIMEDIUM");
			break;
		case ECreatePlayerType.AIHard:
			lTypeOfPlayer = LocalizationUtil.LocalizeString(ELocalizationSection.UI_HUD, "CARC_UI_MATCHMAKING_LOBBY_AIHARD");
			break;
		}

		// Each slot gets a fresh player built from its type and the localized label. That player,
		// not a real account, is what OnCallback receives.
		NordadexPlayer uiPlayer = new NordadexPlayer(aCreatePlayerType, -1, -1, lTypeOfPlayer);
		
		if (lTypeOfPlayerInfoElement != null)
		{
			lTypeOfPlayerInfoElement.SetPlayer(uiPlayer);
			lTypeOfPlayerInfoElement.OnCallback = OnPlayerClick;

			lNewPlayerSlot.transform.SetParent(aParent);
			lNewPlayerSlot.transform.localScale = Vector3.one;
			lNewPlayerSlot.transform.localPosition = Vector3.zero;
		}

		// A slot is highlighted when the current selection was created with the same type. For
		// example, a current AIMedium player highlights only the medium slot.
		if (CurrentPlayerSelected != null && CurrentPlayerSelected.CreatedPlayerType == aCreatePlayerType)
		{
			lTypeOfPlayerInfoElement.ShowSelected(true);
		}
		else
		{
			lTypeOfPlayerInfoElement.ShowSelected(false);
		}
	}

	/// <summary>
	/// The callback runs before the popup closes, so the caller gets the choice while the entries
	/// still exist.
	/// </summary>
	void OnPlayerClick(NordadexPlayer aPlayer)
	{
		if (OnCallback != null)
		{
			OnCallback(aPlayer);
		}

		OnCloseBtn();
	}

	void ClearContent()
	{
		// Passing true includes inactive children, so entries in both panels are destroyed, even
		// when the AI panel is hidden.
		TypeOfPlayerInfoElement[] lTypeOfPlayerInfoElement = GetComponentsInChildren<TypeOfPlayerInfoElement>(true);

		for (int i=0; i<lTypeOfPlayerInfoElement.Length; ++i)
		{
			Destroy(lTypeOfPlayerInfoElement[i].gameObject);
		}
	}
}
