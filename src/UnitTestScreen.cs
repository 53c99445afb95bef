/*
 * Debug screen that builds a UnitTest_GameConfiguration from toggles, dropdowns and six player
 * buttons, then hands it to UnitTestManager. Start creates the config with six slots set to None
 * and shows the game options panel. Each toggle handler writes its bool straight into the config;
 * each player button cycles that slot's AI difficulty and updates its icon. OnValideClick closes
 * the screen and starts the test with the current config, while OnBackClick closes it without
 * starting anything.
 */
using allalor.screenmanager;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UnitTestScreen : BaseScreen
{
	public List<Image> m_ObjPlayers;
	public List<Sprite> m_IcoPlayerType;

	public GameObject m_PnlGameOptions;
	public GameObject m_PnlOnline;

	private UnitTest_GameConfiguration m_GameConfig;

	void Start()
	{
		m_GameConfig = new UnitTest_GameConfiguration();
		// Six slots are needed because the player buttons index 0 to 5 into m_AIs.
		for (int i = 0; i < 6; i++)
		{
			m_GameConfig.m_AIs.Add(ECreatePlayerType.None);
		}

		OnGameOptionsClick();
	}

	public void OnValideClick()
	{
		MonoSingleton<ScreenManager>.Instance.RemoveScreen(this);
		// The screen is removed before the test starts; the config object itself is passed on.
		MonoSingleton<UnitTestManager>.Instance.UnitTest_Init(m_GameConfig);
	}

	public void OnBackClick()
	{
		MonoSingleton<ScreenManager>.Instance.RemoveScreen(this);
	}

	public void OnRandomAiPlayerClick(bool aValue)
	{
		m_GameConfig.m_RandomAI = aValue;
	}

	public void OnRandomNbPlayerClick(bool aValue)
	{
		m_GameConfig.m_RandomNbPlayer = aValue;
	}

	public void OnRandomExpansionClick(bool aValue)
	{
		m_GameConfig.m_RandomExpansion = aValue;
	}

	public void OnExpansionAbbotClick(bool aValue)
	{
		m_GameConfig.m_UseAbbotExpansion = aValue;
	}

	public void OnExpansionRiverClick(bool aValue)
	{
		m_GameConfig.m_UseRiverExpansion = aValue;
	}

	public void OnExpansionInnsNCathClick(bool aValue)
	{
		m_GameConfig.m_UseInnsNCathExpansion = aValue;
	}

	public void OnIsOnlineClick(bool aValue)
	{
		m_GameConfig.m_IsOnline = aValue;
		// The value is still stored even though the log marks the feature as off.
		Debug.Log("UnitTestScreen::OnIsOnlineClick desactivé pour le moment");
	}

	public void OnLoopGameClick(bool aValue)
	{
		m_GameConfig.m_LoopGame = aValue;
	}

	public void OnSkipResultClick(bool aValue)
	{
		m_GameConfig.m_SkipResult = aValue;
	}

	public void OnDisplayFieldsClick(bool aValue)
	{
		m_GameConfig.m_DisplayFields = aValue;
	}

	public void OnDisplayBirdViewClick(bool aValue)
	{
		m_GameConfig.m_DisplayBirdView = aValue;
	}

	public void OnPlayer_01Click()
	{
		UpdateAI(0);
	}

	public void OnPlayer_02Click()
	{
		UpdateAI(1);
	}

	public void OnPlayer_03Click()
	{
		UpdateAI(2);
	}
	public void OnPlayer_04Click()
	{
		UpdateAI(3);
	}

	public void OnPlayer_05Click()
	{
		UpdateAI(4);
	}

	public void OnPlayer_06Click()
	{
		UpdateAI(5);
	}

	public void OnGameOptionsClick()
	{
		m_PnlGameOptions.SetActive(true);
		m_PnlOnline.SetActive(false);
	}

	/// <summary>
	/// Currently only shows the game options panel again, so the online panel is never displayed
	/// from here.
	/// </summary>
	public void OnOnlineOptionsClick()
	{
		OnGameOptionsClick();
		if (ApplicationManager.useDebugLog)
		{
			Debug.Log("UnitTestScreen::OnOnlineOptionsClick desactivé pour le moment");
		}
	}

	public void OnChangeFilter(int aValue)
	{
		// The int is cast directly to the enum, so it must match the enum's values.
		m_GameConfig.m_Filter = (EUnitTestOnlineFilter)aValue;
	}

	public void OnChangeActionMatchMaking(int aValue)
	{
		m_GameConfig.m_ActionMatchMaking = (EUnitTestOnlineActionMatchMaking)aValue;
	}

	/// <summary>
	/// Cycles a slot None → AIEasy → AIMedium → AIHard → None; any other value also resets to None.
	/// Index must be 0 to 5.
	/// </summary>
	private void UpdateAI(int index)
	{
		if (m_GameConfig.m_AIs[index] == ECreatePlayerType.None)
		{
			m_GameConfig.m_AIs[index] = ECreatePlayerType.AIEasy;
		}
		else if (m_GameConfig.m_AIs[index] == ECreatePlayerType.AIEasy)
		{
			m_GameConfig.m_AIs[index] = ECreatePlayerType.AIMedium;
		}
		else if (m_GameConfig.m_AIs[index] == ECreatePlayerType.AIMedium)
		{
			m_GameConfig.m_AIs[index] = ECreatePlayerType.AIHard;
		}
		else
		{
			m_GameConfig.m_AIs[index] = ECreatePlayerType.None;
		}

		UpdatePlayerIcon(index, m_GameConfig.m_AIs[index]);
	}

	/// <summary>
	/// Icon order in m_IcoPlayerType is Easy, Medium, Hard, then the icon for every other type at
	/// index 3, so the list needs at least four sprites.
	/// </summary>
	void UpdatePlayerIcon(int aIndex, ECreatePlayerType aType)
	{
		switch (aType)
		{
			case ECreatePlayerType.AIEasy:
				m_ObjPlayers[aIndex].sprite = m_IcoPlayerType[0];
				break;
			case ECreatePlayerType.AIMedium:
				m_ObjPlayers[aIndex].sprite = m_IcoPlayerType[1];
				break;
			case ECreatePlayerType.AIHard:
				m_ObjPlayers[aIndex].sprite = m_IcoPlayerType[2];
				break;
			default:
				m_ObjPlayers[aIndex].sprite = m_IcoPlayerType[3];
				break;
		}
	}
}
