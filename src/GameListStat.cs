/*
 * Fills one game's detail panel from its GameConfiguration. It sets the karma icons, the minimum
 * rank text, one expansion icon per set version bit, and an on or off icon for each of three
 * options. SetGameDetails drives the other methods and skips the expansion and option parts when
 * the configuration data cannot be extracted as CarcGameConfigurationData.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using com.zenmerix;
using com.zenmerix.async;
using TMPro;

public class GameListStat : MonoBehaviour
{
	public GameObject m_ExpansionPrefab;
	public Transform m_ExpansionParent;

	public GameObject[] m_FieldsIcons;
	public GameObject[] m_DeadTilesIcons;
	public GameObject[] m_TileListIcons;

	public GameObject[] m_KarmaLevelObj;

	public AutoLocalizationTMP m_MinRankText;
	public TextMeshProUGUI m_MinRankValue;
	
	public void SetGameDetails(GameConfiguration aConfiguration)
	{
		int lKarmaLevel = KarmaUtil.Get5StarRatingByKarmaLevel(aConfiguration.min_karma);
		Color lColor = KarmaUtil.GetColorByKarmaLevel(lKarmaLevel);
		for(int i = 0; i < m_KarmaLevelObj.Length; i++)
		{
			// Icon i is shown when min_karma reaches threshold i in GameManager's m_KarmaLevel, so
			// that array needs at least as many entries as m_KarmaLevelObj. All icons share the
			// color of the 5-star level.
			m_KarmaLevelObj[i].SetActive(aConfiguration.min_karma >= MonoSingleton<GameManager>.Instance.m_KarmaLevel[i]);
			m_KarmaLevelObj[i].GetComponent<Image>().color = lColor;
		}

		// A min_rankscore of 0 leaves the value blank, and the label then tells rated games with
		// no rank limit apart from unrated games.
		if(aConfiguration.min_rankscore == 0)
		{
			m_MinRankValue.text = string.Empty;
			if(aConfiguration.rated)
			{
				m_MinRankText.SetNewKey("CARC_UI_CREATE_ONLINE_GAME_OPTIONS_MIN_RANK_NO_RESTRICT", ELocalizationSections.ESections.UI_HUD);
			}
			else
			{
				m_MinRankText.SetNewKey("CARC_UI_CREATE_ONLINE_GAME_OPTIONS_MIN_RANK_UNRANKED", ELocalizationSections.ESections.UI_HUD);
			}
		}
		else
		{
			m_MinRankText.SetNewKey("CARC_UI_CREATE_ONLINE_GAME_OPTIONS_MIN_RANK_LABEL", ELocalizationSections.ESections.UI_HUD);
			m_MinRankValue.text = aConfiguration.min_rankscore.ToString();
		}

		var lData = MonoSingleton<GameManager>.Instance.GameInfo.ExtractGameData(aConfiguration) as CarcGameConfigurationData;
		if(lData == null)
		{
			return;
		}

		MaskFlag lVersionFlag = new MaskFlag();
		lVersionFlag.FlagValue = lData.GameVersions;
		SetExpansionInfo(lVersionFlag);

		MaskFlag lOptions = new MaskFlag();
		lOptions.FlagValue = lData.GameOptions;
		SetOptionsInfo(lOptions);
	}

	/// <summary>
	/// Adds one ExpansionIcon under m_ExpansionParent for each EGameVersion value whose bit is set,
	/// in enum order.
	/// </summary>
	public void SetExpansionInfo(MaskFlag aExpansions)
	{
		foreach (EGameVersion lE in Enum.GetValues(typeof (EGameVersion)))
		{
			if(!aExpansions.HasFlag((int)lE))
			{
				continue;
			}

			GameObject lObj = Instantiate(m_ExpansionPrefab);
			lObj.transform.SetParent(m_ExpansionParent);
			lObj.transform.localScale = Vector3.one;
			lObj.transform.localPosition = Vector3.zero;

			ExpansionIcon lExpansionIcon = lObj.GetComponent<ExpansionIcon>();
			lExpansionIcon.SetExpansion(lE);
		}
	}

	public void SetOptionsInfo(MaskFlag aOptions)
	{
		SetOption(m_FieldsIcons, aOptions.HasFlag((int)EOption.Fields));
		SetOption(m_DeadTilesIcons, aOptions.HasFlag((int)EOption.DeadTiles));
		SetOption(m_TileListIcons, aOptions.HasFlag((int)EOption.TileList));
	}

	/// <summary>
	/// Each array holds two icons: index 0 is shown when the option is on and index 1 when it is
	/// off, so exactly one of the two is active.
	/// </summary>
	void SetOption(GameObject[] aIcons, bool aActive)
	{
		aIcons[0].SetActive(aActive);
		aIcons[1].SetActive(!aActive);
	}
}
