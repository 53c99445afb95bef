/*
 * Builds one button per achievement, groups the buttons by category, shows one category at a time
 * and sends the data of a clicked achievement to the info panel. Awake creates a list for each
 * category and fills it with instantiated buttons. Start shows the base game group, hides the Inns
 * and Cathedrals group and fills the panel with the first achievement. OnCategoryClick hides the
 * group in m_CurrentCategory before showing the new one, so only one group is ever active.
 * OnBackClick logs an analytics screen event and then returns to the previous screen, or to the
 * main menu when there is none.
 */
using UnityEngine;
using System.Collections.Generic;
using allalor.screenmanager;
using UnityEngine.Networking;
using Random = UnityEngine.Random;
using UnityEngine.EventSystems;
using Boardgame.Achievement;

public class AchievementScreen : BaseScreen
{
	public GameObject m_BtnAchievementPrefab;
	public GameObject m_AchievementContent;

	public AchievementInfo m_Info;

	private AchievementCategoryType m_CurrentCategory;

	[SerializeField]
	private GameObject mInnsAndCathTab;

	/// <summary>
	/// Maps each category to its buttons; a category with no key has no buttons, and HideElements
	/// and ShowElements ignore it.
	/// </summary>
	private Dictionary<AchievementCategoryType, List<AchievementElement>> mElemenDict = new Dictionary<AchievementCategoryType, List<AchievementElement>>();

	protected override void Awake()
	{
		base.Awake();
		// Walks every category value below LAST.
		for (int i = 0; i < (int)AchievementCategoryType.LAST; ++i)
		{
			// When the Inns and Cathedrals store item is not visible, its tab is hidden and it
			// gets no list, so its buttons are later destroyed instead of kept.
			if (i == (int)AchievementCategoryType.INNS_CATHEDRALS && !MonoSingleton<CarcaStoreDataManager>.Instance.GetStoreItem(EGameVersion.InnsAndCathedrals).VisibleOnStore)
			{
				mInnsAndCathTab.SetActive(false);
			}
			else
			{
				mElemenDict[(AchievementCategoryType)i] = new List<AchievementElement>();
			}
		}

		// A button is instantiated for each index and destroyed again if it is not kept.
		for (int i = 0; i < (int)AchievementManager.Instance.m_Data.Length - 1; ++i)
		{
			GameObject lElement = Instantiate(m_BtnAchievementPrefab);
			AchievementElement lAchievementElement = lElement.GetComponent<AchievementElement>();
			AchievementData lData = AchievementManager.Instance.GetData((AchievementList)i);
			// Keeps a button only when the data exists, is not NONE, and its category has a list.
			if (lData != null && lData.m_Type != AchievementList.NONE && mElemenDict.ContainsKey(lData.m_CategoryType))
			{
				lAchievementElement.SetData(lData, OnClick);
				// SetParent keeps the world transform by default, so the local scale and position
				// are reset afterwards to sit cleanly in the content.
				lElement.transform.SetParent(m_AchievementContent.transform);
				lElement.transform.localScale = Vector3.one;
				lElement.transform.localPosition = Vector3.zero;
				mElemenDict[lData.m_CategoryType].Add(lAchievementElement);
			}
			else
			{
				Destroy(lElement);
			}
		}
		base.Awake();
	}

	void Start()
	{
		m_CurrentCategory = AchievementCategoryType.BASE_GAME;
		OnCategoryClick((int)AchievementCategoryType.BASE_GAME);
		// HideElements returns at once if Inns and Cathedrals has no list.
		HideElements(AchievementCategoryType.INNS_CATHEDRALS);

		// Shortcut to Welcome Wagon (first achievement)
		OnClick(AchievementManager.Instance.GetData(AchievementList.WELCOME_WAGON));
	}

	public void OnBackClick()
	{
		OnSecureClick(
			() =>
            {
                // Each branch logs the real destination (the last screen or the main menu) before
                // navigating.
                if (CanComeBackToLastScreen())
                {
                    MonoSingleton<AmplitudeManager>.Instance.ScreenDisplay(AmplitudeContext.menu, EScreen.e_AchievementScreen, GetLastScreen(), AmplitudeNavAction.back, AmplitudeOtherAction.not_applicable);
                    ShowLastScreenAndCloseCurrent();
                }
                else
                {
                    MonoSingleton<AmplitudeManager>.Instance.ScreenDisplay(AmplitudeContext.menu, EScreen.e_AchievementScreen, EScreen.e_MainMenuScreen, AmplitudeNavAction.back, AmplitudeOtherAction.not_applicable);
                    ShowScreenAndCloseCurrent(EScreen.e_MainMenuScreen);
                }
			});
	}

	public void OnCategoryClick(int aIndex)
	{
		// Clicking the category already shown returns without hiding or showing anything.
		if (m_CurrentCategory == (AchievementCategoryType)aIndex)
		{
			return;
		}
		// The old group is hidden while m_CurrentCategory still names it, and only then is the
		// field updated.
		HideElements(m_CurrentCategory);
		m_CurrentCategory = (AchievementCategoryType)aIndex;
		ShowElements(m_CurrentCategory);
	}

	public void OnClick(AchievementData aData)
	{
		m_Info.SetInfo(aData);
	}

	private void HideElements(AchievementCategoryType aCategory)
	{
		if (!mElemenDict.ContainsKey(aCategory))
		{
			return;
		}
		for (int i = 0; i < mElemenDict[aCategory].Count; ++i)
		{
			mElemenDict[aCategory][i].gameObject.SetActive(false);
		}
	}

	private void ShowElements(AchievementCategoryType aCategory)
	{
		if(!mElemenDict.ContainsKey(aCategory))
		{
			return;
		}
		for (int i = 0; i < mElemenDict[aCategory].Count; ++i)
		{
			mElemenDict[aCategory][i].gameObject.SetActive(true);
		}
		// The first button of the shown group becomes the EventSystem selection, which gives
		// keyboard or controller navigation its starting point.
		if (mElemenDict[aCategory][0] != null)
		{
			EventSystem.current.SetSelectedGameObject(mElemenDict[aCategory][0].gameObject, new BaseEventData(EventSystem.current));
		}
	}
}
