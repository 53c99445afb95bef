/*
 * A filter screen for the game list, built on the create-game screen's expansion and karma
 * widgets. SetInfos unpacks its parameters into SetInfo, which trims the karma levels, stores the
 * list screen, and copies the filter into GameManager's initial and current filters. Each click
 * handler logs an analytics event, changes one field of the shared current filter, and redraws the
 * labels through UpdateFilterVisual. Back reopens the list with the initial filter and Done with
 * the current one; both then remove this screen.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using allalor.screenmanager;

public class GameFilterScreen : CreateGameScreen2
{
	public TextMeshProUGUI m_MaxPlayerCountText;
	public TextMeshProUGUI m_RobotHotSwapText;
	public TextMeshProUGUI m_RankedGameText;
	public ELocalizationSection m_LocSection;
	public string m_AnyKey;
	public string m_YesKey;
	public string m_NoKey;

	public override void SetInfos(object aInfos)
	{
		if(aInfos != null)
		{
			// The parameters must be an object array holding a GameListScreen at index 0 and a
			// GameFilter at index 1; any other shape makes the casts throw.
			object[] vParams = (object[]) aInfos;

			SetInfo((GameListScreen) vParams[0], (GameFilter) vParams[1]);
		}

		base.SetInfos(aInfos);
	}

	public void OnMaxPlayerClick()
	{
		MonoSingleton<AmplitudeManager>.Instance.ScreenDisplay(AmplitudeContext.menu, AmplitudeScreen.not_applicable, EScreen.GameListFilterScreen, AmplitudeNavAction.filter_max_player, AmplitudeOtherAction.not_applicable);

		// This cycles the value through 1 to 5. From 5, adding 1 gives 6, 6 % 6 is 0, and 0 is
		// reset to 1, which is shown as "any".
		MonoSingleton<GameManager>.Instance.m_CurrentGameFilter.m_MaxPlayerCount += 1;
		MonoSingleton<GameManager>.Instance.m_CurrentGameFilter.m_MaxPlayerCount %= 6;
		if(MonoSingleton<GameManager>.Instance.m_CurrentGameFilter.m_MaxPlayerCount == 0)
		{
			MonoSingleton<GameManager>.Instance.m_CurrentGameFilter.m_MaxPlayerCount = 1;
		}

		UpdateFilterVisual();
	}

	public void OnBotHotSwapClick()
	{
		MonoSingleton<AmplitudeManager>.Instance.ScreenDisplay(AmplitudeContext.menu, AmplitudeScreen.not_applicable, EScreen.GameListFilterScreen, AmplitudeNavAction.filter_hotbot_swap, AmplitudeOtherAction.not_applicable);

		// This cycles through 0, 1 and 2, which SetTextValue shows as the any, yes and no labels.
		MonoSingleton<GameManager>.Instance.m_CurrentGameFilter.m_RobotHotSwap += 1;
		MonoSingleton<GameManager>.Instance.m_CurrentGameFilter.m_RobotHotSwap %= 3;

		UpdateFilterVisual();
	}

	public void OnMinimumKarmaClick()
	{
		MonoSingleton<AmplitudeManager>.Instance.ScreenDisplay(AmplitudeContext.menu, AmplitudeScreen.not_applicable, EScreen.GameListFilterScreen, AmplitudeNavAction.filter_minimum_karma, AmplitudeOtherAction.not_applicable);

		// The karma level currently chosen in the base screen's widget becomes the filter minimum.
		MonoSingleton<GameManager>.Instance.m_CurrentGameFilter.m_MinimumKarma = m_CurrentKarmaLevel;

		UpdateFilterVisual();
	}

	public void OnRankedGameClick()
	{
		MonoSingleton<AmplitudeManager>.Instance.ScreenDisplay(AmplitudeContext.menu, AmplitudeScreen.not_applicable, EScreen.GameListFilterScreen, AmplitudeNavAction.filter_ranked_game, AmplitudeOtherAction.not_applicable);

		MonoSingleton<GameManager>.Instance.m_CurrentGameFilter.m_RankedGame += 1;
		MonoSingleton<GameManager>.Instance.m_CurrentGameFilter.m_RankedGame %= 3;

		UpdateFilterVisual();
	}

	public void OnBackClick()
	{
		MonoSingleton<AmplitudeManager>.Instance.ScreenDisplay(AmplitudeContext.menu, EScreen.GameListFilterScreen, EScreen.GameListScreen, AmplitudeNavAction.back, AmplitudeOtherAction.not_applicable);
		// Back discards the edits by showing the list with the untouched initial copy.
		MonoSingleton<GameManager>.Instance.m_GameListScreen.Show(MonoSingleton<GameManager>.Instance.m_InitialGameFilter);
		MonoSingleton<ScreenManager>.Instance.RemoveScreen(this);
	}

	public void OnDoneClick()
	{
		MonoSingleton<AmplitudeManager>.Instance.ScreenDisplay(AmplitudeContext.menu, EScreen.GameListFilterScreen, EScreen.GameListScreen, AmplitudeNavAction.done, AmplitudeOtherAction.not_applicable);
		MonoSingleton<GameManager>.Instance.m_GameListScreen.Show(MonoSingleton<GameManager>.Instance.m_CurrentGameFilter);
		MonoSingleton<ScreenManager>.Instance.RemoveScreen(this);
	}

	public void OnResetAllFilterClick()
	{
		MonoSingleton<AmplitudeManager>.Instance.ScreenDisplay(AmplitudeContext.menu, AmplitudeScreen.not_applicable, EScreen.GameListFilterScreen, AmplitudeNavAction.filter_default, AmplitudeOtherAction.not_applicable);
		// Reset replaces only the current filter, so Back still restores the initial one.
		MonoSingleton<GameManager>.Instance.m_CurrentGameFilter = new GameFilter();
		UpdateFilterVisual();
	}

	public void OnBuyOverrideClick()
	{
		OnSecureClick(delegate {
			// The inner array has the shape SetInfos expects: the list screen followed by the
			// current filter.
			var stateParam = new object[]
			{
				m_ExpansionSelected, new object[] {MonoSingleton<GameManager>.Instance.m_GameListScreen, MonoSingleton<GameManager>.Instance.m_CurrentGameFilter}
			};

			ShowScreenAndCloseCurrent(EScreen.BuyMenu, true, stateParam, true);
		});
	}

	public void SetInfo(GameListScreen aGameListScreen, GameFilter aGameFilter )
	{		
		var vWWW = MonoSingleton<NordadexManager>.Instance.VelsavikManager.GetMyPlayer();

		m_KarmaLevel = new List<int>(MonoSingleton<GameManager>.Instance.m_KarmaLevel);

		// This walks from the highest level down, removing each level above the player's karma and
		// stopping at the first reachable one. Example: with levels {0, 100, 500} and karma 250,
		// level 500 is removed, SetKarmaLevel(1) is called, and {0, 100} remains.
		for(int i=m_KarmaLevel.Count - 1; i>=0; --i)
		{
			if(vWWW.karma >= m_KarmaLevel[i])
			{
				SetKarmaLevel(i);
				break;
			}
			else
			{
				m_KarmaLevel.RemoveAt(i);
			}
		}

		MonoSingleton<GameManager>.Instance.m_GameListScreen = aGameListScreen;

		// With a null filter, GameManager keeps whatever filters it already holds.
		if (aGameFilter != null)
		{
			// Two separate copies are made so that edits to the current filter never reach the
			// initial one that Back restores.
			MonoSingleton<GameManager>.Instance.m_InitialGameFilter = new GameFilter(aGameFilter);
			MonoSingleton<GameManager>.Instance.m_CurrentGameFilter = new GameFilter(aGameFilter);
		}

		UpdateFilterVisual();
	}

	public override void OnSelectExpansion(EGameVersion aExpansion, bool aSelected)
	{
		GameFilter lGameFilter = MonoSingleton<GameManager>.Instance.m_CurrentGameFilter;
		// With no current filter there is no mask to change, so the base handler is also skipped.
		if(lGameFilter == null)
		{
			return;
		}

		// The expansion's enum value is used directly as its flag in the mask.
		int lExpansion = (int)aExpansion;

		if(aSelected == true)
		{
			lGameFilter.m_GameExpansion.AddFlag(lExpansion);
		}
		else
		{
			lGameFilter.m_GameExpansion.RemoveFlag(lExpansion);
		}
		base.OnSelectExpansion(aExpansion, aSelected);
	}

	private void UpdateFilterVisual()
	{
		GameFilter lGameFilter = MonoSingleton<GameManager>.Instance.m_CurrentGameFilter;

		// A count of 1 is the default and is shown as the localized "any" text, not as a number.
		m_MaxPlayerCountText.text = lGameFilter.m_MaxPlayerCount == 1 ? LocalizationUtil.LocalizeString(m_LocSection,m_AnyKey) : lGameFilter.m_MaxPlayerCount.ToString();

		SetKarmaLevel(lGameFilter.m_MinimumKarma);

		SetTextValue(lGameFilter.m_RobotHotSwap, m_RobotHotSwapText);
		SetTextValue(lGameFilter.m_RankedGame, m_RankedGameText);

		// Toggles whose expansion is missing from the mask are reset; the others are marked as
		// selected.
		for(int i=0; i<m_ExpansionScript.Count; ++i)
		{
			if (!lGameFilter.m_GameExpansion.HasFlag((int)m_ExpansionScript[i].Expansion))
			{
				m_ExpansionScript[i].ResetStatus();
			}
			else
			{
				m_ExpansionScript[i].SetSelectClick(true);
			}
		}
	}

	private void SetTextValue(int aValue, TextMeshProUGUI aText)
	{
		string lKey = string.Empty;

		// The values 0, 1 and 2 map to the any, yes and no keys, in the order the click handlers
		// cycle through them.
		switch (aValue)
		{
		case 0:
			lKey = m_AnyKey;
			break;

		case 1:
			lKey = m_YesKey;
			break;

		case 2:
			lKey = m_NoKey;
			break;
		}

		aText.text = LocalizationUtil.LocalizeString(m_LocSection, lKey);
	}
}
