/*
 * Builds and switches the rules pages of a menu screen. SetInfos has to run first: SetData takes
 * title, text and image elements from the GameManager pool for every entry of m_RulesDataList,
 * parents them under m_ScrollContent and files each into one of five per-expansion lists, all
 * hidden. Tab clicks and Next/Previous go through SetTab, which calls ShowRules to hide the list
 * m_CurrentList points at, repoint it at the chosen expansion's list and show that one. SetTab
 * also updates the tab animators, the heading text and the tutorial button. OnDestroy hands each
 * non-null element back to the pool.
 */
using System.Collections.Generic;
using allalor.screenmanager;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class RulesScreen : BaseScreen
{
    /// <summary>
    /// One list per expansion, filled by SetData with that expansion's pooled elements in data
    /// order and emptied in OnDestroy.
    /// </summary>
    List<GameObject> m_StandardRules = new List<GameObject>();
    List<GameObject> m_AbbotRules = new List<GameObject>();
    List<GameObject> m_RiverRules = new List<GameObject>();
    List<GameObject> m_InnsCathRulesRules = new List<GameObject>();
    List<GameObject> m_TardersBuildersRules = new List<GameObject>();
    /// <summary>
    /// Once SetCurrentList has run, this is not a separate list but the same object as one of the
    /// five lists above, so adding to it or toggling its items changes that expansion's list.
    /// </summary>
    List<GameObject> m_CurrentList = new List<GameObject>();

    [SerializeField] private TextMeshProUGUI m_TitlePopup;
    [SerializeField] private Image m_BlockerPopup;
    public TextMeshProUGUI m_ExpansionName;
    public ELocalizationSection m_Section;

    public Transform m_ScrollContent;

    public Button m_TutorialButton;

    public RuleScreenTabData[] m_TabData;

    public List<RuleDataHandler> m_RulesDataList;

    RuleScreenInfos m_ScreenInfos;

    /// <summary>
    /// Starts at Count, which no tab click passes in, so the first SetTab call never matches and
    /// does not take its early return.
    /// </summary>
    ERulesType m_CurTab = ERulesType.Count;

    private void Start()
    {
        // Classic tabs are always shown; any other tab is shown only while the store item for its
        // game expansion is VisibleOnStore.
        for (int i = 0; i < m_TabData.Length; i++)
        {
            if (m_TabData[i].m_GameExpansion == EGameVersion.Classic)
            {
                m_TabData[i].m_Animator.gameObject.SetActive(true);
            }
            else
            {
                m_TabData[i].m_Animator.gameObject.SetActive(MonoSingleton<CarcaStoreDataManager>.Instance.GetStoreItem(m_TabData[i].m_GameExpansion).VisibleOnStore);
            }
        }
    }

    /// <summary>
    /// Each non-null element has its Image sprite cleared, is deactivated and returned to
    /// PoolCreatorMenu; the lists are then emptied and dropped. Unity's overloaded null check also
    /// skips elements that were already destroyed.
    /// </summary>
    protected override void OnDestroy()
    {
        base.OnDestroy();
        for (int i = 0; i < m_StandardRules.Count; i++)
        {
            if (m_StandardRules[i] != null)
            {
                if (m_StandardRules[i].GetComponent<Image>() != null)
                {
                    m_StandardRules[i].GetComponent<Image>().sprite = null;
                }

                m_StandardRules[i].gameObject.SetActive(false);
                MonoSingleton<GameManager>.Instance.PoolCreatorMenu.ReturnObject(m_StandardRules[i]);
            }
        }
        for (int i = 0; i < m_AbbotRules.Count; i++)
        {
            if (m_AbbotRules[i] != null)
            {
                if (m_AbbotRules[i].GetComponent<Image>() != null)
                {
                    m_AbbotRules[i].GetComponent<Image>().sprite = null;
                }

                m_AbbotRules[i].gameObject.SetActive(false);
                MonoSingleton<GameManager>.Instance.PoolCreatorMenu.ReturnObject(m_AbbotRules[i]);
            }
        }
        for (int i = 0; i < m_RiverRules.Count; i++)
        {
            if (m_RiverRules[i] != null)
            {
                if (m_RiverRules[i].GetComponent<Image>() != null)
                {
                    m_RiverRules[i].GetComponent<Image>().sprite = null;
                }

                m_RiverRules[i].gameObject.SetActive(false);
                MonoSingleton<GameManager>.Instance.PoolCreatorMenu.ReturnObject(m_RiverRules[i]);
            }
        }

        for (int i = 0; i < m_InnsCathRulesRules.Count; i++)
        {
            if (m_InnsCathRulesRules[i] != null)
            {
                if (m_InnsCathRulesRules[i].GetComponent<Image>() != null)
                {
                    m_InnsCathRulesRules[i].GetComponent<Image>().sprite = null;
                }

                m_InnsCathRulesRules[i].gameObject.SetActive(false);
                MonoSingleton<GameManager>.Instance.PoolCreatorMenu.ReturnObject(m_InnsCathRulesRules[i]);
            }
        }

        for (int i = 0; i < m_TardersBuildersRules.Count; i++)
        {
            if (m_TardersBuildersRules[i] != null)
            {
                if (m_TardersBuildersRules[i].GetComponent<Image>() != null)
                {
                    m_TardersBuildersRules[i].GetComponent<Image>().sprite = null;
                }

                m_TardersBuildersRules[i].gameObject.SetActive(false);
                MonoSingleton<GameManager>.Instance.PoolCreatorMenu.ReturnObject(m_TardersBuildersRules[i]);
            }
        }
        m_StandardRules.Clear();
        m_AbbotRules.Clear();
        m_RiverRules.Clear();
        m_InnsCathRulesRules.Clear();
        m_TardersBuildersRules.Clear();

        m_StandardRules = null;
        m_AbbotRules = null;
        m_RiverRules = null;
        m_InnsCathRulesRules = null;
        m_TardersBuildersRules = null;
    }

    /// <summary>
    /// Each tab button handler logs a ScreenDisplay event naming its tab and then calls SetTab,
    /// which ignores a click on the tab already shown.
    /// </summary>
    public void OnClassicClick()
    {
        MonoSingleton<AmplitudeManager>.Instance.ScreenDisplay(AmplitudeContext.menu, AmplitudeScreen.not_applicable, EScreen.RulesScreen, AmplitudeNavAction.rule_classic_tab, AmplitudeOtherAction.not_applicable);
        SetTab(ERulesType.MainRules);
    }

    public void OnTradersAndBuidlersClick()
    {
        MonoSingleton<AmplitudeManager>.Instance.ScreenDisplay(AmplitudeContext.menu, AmplitudeScreen.not_applicable, EScreen.RulesScreen, AmplitudeNavAction.rule_traders_and_buidlers_tab, AmplitudeOtherAction.not_applicable);
        SetTab(ERulesType.TradersBuildersRules);
    }

    public void OnAbbotClick()
    {
        MonoSingleton<AmplitudeManager>.Instance.ScreenDisplay(AmplitudeContext.menu, AmplitudeScreen.not_applicable, EScreen.RulesScreen, AmplitudeNavAction.rule_abbot_tab, AmplitudeOtherAction.not_applicable);
        SetTab(ERulesType.AbbotRules);
    }

    public void OnInnsAndCathedralsClick()
    {
        MonoSingleton<AmplitudeManager>.Instance.ScreenDisplay(AmplitudeContext.menu, AmplitudeScreen.not_applicable, EScreen.RulesScreen, AmplitudeNavAction.rule_inns_and_cathedrals_tab, AmplitudeOtherAction.not_applicable);
        SetTab(ERulesType.InnsCathRules);
    }

    public void OnRiverClick()
    {
        MonoSingleton<AmplitudeManager>.Instance.ScreenDisplay(AmplitudeContext.menu, AmplitudeScreen.not_applicable, EScreen.RulesScreen, AmplitudeNavAction.rule_river_tab, AmplitudeOtherAction.not_applicable);
        SetTab(ERulesType.RiverRules);
    }

    public void OnNextClick()
    {
        // unvisibles starts at one and gains one for each hidden store item, so the highest
        // reachable tab index is 5 - unvisibles. With both expansions visible the cap is 4; with
        // both hidden it is 2. For example, with both hidden and the current tab at index 2, 2 + 1
        // = 3 clamps to 2, SetTab sees the same tab and returns, so Next on the last tab does
        // nothing.
        int unvisibles = 1;

        if (!MonoSingleton<CarcaStoreDataManager>.Instance.GetStoreItem(EGameVersion.InnsAndCathedrals).VisibleOnStore)
        {
            unvisibles += 1;
        }

        if (!MonoSingleton<CarcaStoreDataManager>.Instance.GetStoreItem(EGameVersion.TradersAndBuilders).VisibleOnStore)
        {
            unvisibles += 1;
        }

        SetTab((ERulesType)Mathf.Clamp(((int)m_CurTab + 1), 0, 5 - unvisibles));
    }

    public void OnPreviousClick()
    {
        int unvisibles = 1;

        if (!MonoSingleton<CarcaStoreDataManager>.Instance.GetStoreItem(EGameVersion.InnsAndCathedrals).VisibleOnStore)
        {
            unvisibles += 1;
        }

        if (!MonoSingleton<CarcaStoreDataManager>.Instance.GetStoreItem(EGameVersion.TradersAndBuilders).VisibleOnStore)
        {
            unvisibles += 1;
        }

        // Uses the same cap as OnNextClick; stepping back from index 0 gives -1, which clamps to 0
        // and leaves the tab unchanged.
        SetTab((ERulesType)Mathf.Clamp(((int)m_CurTab - 1), 0, 5 - unvisibles));
    }

    public void OnClickTuto()
    {
        // A tutorial loads only on Yes while the tab is MainRules or InnsCathRules, the same two
        // tabs on which SetTab shows the tutorial button. Yes on any other tab, and every No, only
        // logs the answer.
        GenericPopup.Show("CARC_UI_GENERIC_TUTORIAL_POPUP_DESC", ELocalizationSection.UI_HUD, "CARC_UI_GENERIC_TUTORIAL_POPUP_TITLE", ELocalizationSection.UI_HUD, GenericPopup.EPopupButtons.YesNo,
        (result) =>
        {
            if (result == GenericPopup.EPopupResult.Yes)
            {
                MonoSingleton<AmplitudeManager>.Instance.ScreenDisplay(AmplitudeContext.menu, AmplitudeScreen.TutorialConfirmationPopup, EScreen.YesButton, AmplitudeNavAction.yes, AmplitudeOtherAction.not_applicable);
                switch (m_CurTab)
                {
                    case ERulesType.MainRules:
                        MonoSingleton<GameManager>.Instance.LoadTuto();
                        break;
                    case ERulesType.InnsCathRules:
                        MonoSingleton<GameManager>.Instance.LoadLHTuto();
                        break;
                }
            }
            else
            {
                MonoSingleton<AmplitudeManager>.Instance.ScreenDisplay(AmplitudeContext.menu, AmplitudeScreen.TutorialConfirmationPopup, EScreen.NoButton, AmplitudeNavAction.no, AmplitudeOtherAction.not_applicable);
            }
        });
    }

    public void OnBackButtonTriggered()
    {
        // When the screen infos ask to just close, the close callback runs and the screen removes
        // itself without navigating. Otherwise the screen goes back to the previous screen when
        // there is one, or else to OptionsScreen.
        OnSecureClick(() =>
        {
            if (m_ScreenInfos != null && m_ScreenInfos.m_JustCloseScreen)
            {
                m_ScreenInfos.m_CallbackClose.SafeInvoke();
                MonoSingleton<ScreenManager>.Instance.RemoveScreen(this);
                return;
            }

            if (CanComeBackToLastScreen())
            {
                MonoSingleton<AmplitudeManager>.Instance.ScreenDisplay(AmplitudeContext.menu, EScreen.RulesScreen, GetLastScreen(), AmplitudeNavAction.back, AmplitudeOtherAction.not_applicable);
                ShowLastScreenAndCloseCurrent();
            }
            else
            {
                MonoSingleton<AmplitudeManager>.Instance.ScreenDisplay(AmplitudeContext.menu, EScreen.RulesScreen, EScreen.HUD, AmplitudeNavAction.back, AmplitudeOtherAction.not_applicable);
                ShowScreenAndCloseCurrent(EScreen.OptionsScreen);
            }
        });
    }


    public override void SetInfos(object aInfos)
    {
        base.SetInfos(aInfos);

        // aInfos has to be a RuleScreenInfos. A null value passes the cast but then fails on the
        // m_ExpansionOpen read below.
        m_ScreenInfos = (RuleScreenInfos)aInfos;

        // The elements have to exist before anything can be shown, so SetData runs first.
        SetData();
        // An expansion tab whose store item is not VisibleOnStore falls back to MainRules;
        // MainRules skips the store lookup.
        if (m_ScreenInfos.m_ExpansionOpen == ERulesType.MainRules ||
            MonoSingleton<CarcaStoreDataManager>.Instance.GetStoreItem(GetGameVersion(m_ScreenInfos.m_ExpansionOpen)).VisibleOnStore)
        {
            // ShowRules is called directly because SetTab does nothing when the requested tab is
            // already current. Without this call, the freshly built elements would stay hidden in
            // that case.
            ShowRules(m_ScreenInfos.m_ExpansionOpen);
            SetTab(m_ScreenInfos.m_ExpansionOpen);
        }
        else
        {
            ShowRules(ERulesType.MainRules);
            SetTab(ERulesType.MainRules);
        }

        if (m_ScreenInfos.m_PopupMode)
        {
            m_TitlePopup.gameObject.SetActive(true);
            // Only the alpha changes, to 0.8; the blocker keeps its own RGB.
            Color imageColor = m_BlockerPopup.color;
            imageColor.a = 0.8f;
            m_BlockerPopup.color = imageColor;
        }
    }

    /// <summary>
    /// SetCurrentList repoints m_CurrentList at the handler's list before that handler's entries
    /// are added. Two handlers of the same type therefore append to the same list, and a type the
    /// switch does not cover appends to whichever list was set last. Entries other than Title and
    /// Text become image elements.
    /// </summary>
    void SetData()
    {
        for (int i = 0; i < m_RulesDataList.Count; i++)
        {
            List<RuleData> dataList = m_RulesDataList[i].m_RulesData;
            SetCurrentList(m_RulesDataList[i].m_RuleType);
            for (int j = 0; j < dataList.Count; j++)
            {
                RuleData dataElem = dataList[j];
                GameObject elem;
                if (dataElem.m_TextEntryType == ETextEntryType.Title)
                {
                    elem = MonoSingleton<GameManager>.Instance.PoolCreatorMenu.GetObject(EPooledObject.ERuleTitleElement);
                    elem.GetComponent<AutoLocalizationTMP>().SetNewKey(dataElem.m_TextLoc, ELocalizationSections.ESections.Rules);
                }
                else if (dataElem.m_TextEntryType == ETextEntryType.Text)
                {
                    elem = MonoSingleton<GameManager>.Instance.PoolCreatorMenu.GetObject(EPooledObject.ERuleTextElement);
                    elem.GetComponent<AutoLocalizationTMP>().SetNewKey(dataElem.m_TextLoc, ELocalizationSections.ESections.Rules);
                }
                else
                {
                    elem = MonoSingleton<GameManager>.Instance.PoolCreatorMenu.GetObject(EPooledObject.ERuleImageElement);
                    elem.GetComponent<Image>().sprite = dataElem.m_Image;
                }
                // Position, rotation and scale are reset after parenting so a reused pooled object
                // starts from zero offset, no rotation and unit scale. Each element then stays
                // hidden until ShowRules shows its list.
                elem.transform.SetParent(m_ScrollContent);
                elem.transform.localPosition = Vector3.zero;
                elem.transform.localEulerAngles = Vector3.zero;
                elem.transform.localScale = new Vector3(1,1,1);
                elem.SetActive(false);
                m_CurrentList.Add(elem);
            }
        }
    }

    /// <summary>
    /// Hides whatever m_CurrentList points at before repointing it, so only one expansion's
    /// elements are visible at a time.
    /// </summary>
    void ShowRules(ERulesType aType)
    {
        for (int i = 0; i < m_CurrentList.Count; i++)
        {
            m_CurrentList[i].SetActive(false);
        }
        SetCurrentList(aType);
        for (int i = 0; i < m_CurrentList.Count; i++)
        {
            m_CurrentList[i].SetActive(true);
        }
    }

    /// <summary>
    /// Types the switch does not list, such as Count, leave m_CurrentList pointing where it was.
    /// </summary>
    void SetCurrentList(ERulesType aType)
    {
        switch (aType)
        {
            case ERulesType.MainRules:
                m_CurrentList = m_StandardRules;
                break;
            case ERulesType.AbbotRules:
                m_CurrentList = m_AbbotRules;
                break;
            case ERulesType.RiverRules:
                m_CurrentList = m_RiverRules;
                break;
            case ERulesType.InnsCathRules:
                m_CurrentList = m_InnsCathRulesRules;
                break;
            case ERulesType.TradersBuildersRules:
                m_CurrentList = m_TardersBuildersRules;
                break;
        }
    }

    /// <summary>
    /// Each tab data entry whose m_Expansion matches is marked selected and sets the heading from
    /// its m_Key. If several entries match, the last one's text stays.
    /// </summary>
    void SetTab(ERulesType aExpansion)
    {
        if (m_CurTab == aExpansion)
        {
            return;
        }

        ShowRules(aExpansion);

        m_CurTab = aExpansion;
        for (int i = 0; i < m_TabData.Length; i++)
        {
            if (m_TabData[i].m_Expansion == aExpansion)
            {
                m_TabData[i].m_Animator.Selected = true;
                m_ExpansionName.text = LocalizationUtil.LocalizeString(m_Section, m_TabData[i].m_Key);
            }
            else
            {
                m_TabData[i].m_Animator.Selected = false;
            }
        }

        // The tutorial button shows only on MainRules and InnsCathRules, and it is hidden whenever
        // a game exists and has started.
        switch (m_CurTab)
        {
            case ERulesType.MainRules:
            case ERulesType.InnsCathRules:
                m_TutorialButton.gameObject.SetActive(true);
                break;
            default:
                m_TutorialButton.gameObject.SetActive(false);
                break;
        }

        if (MonoSingleton<GameManager>.Instance.Game != null && MonoSingleton<GameManager>.Instance.Game.GameStarted)
            m_TutorialButton.gameObject.SetActive(false);
    }

    /// <summary>
    /// Count and any value not listed map to Classic, so store lookups for them use the Classic
    /// item.
    /// </summary>
    EGameVersion GetGameVersion(ERulesType aRules)
    {
        switch (aRules)
        {
            case ERulesType.Count:
            case ERulesType.MainRules:
                return EGameVersion.Classic;
            case ERulesType.AbbotRules:
                return EGameVersion.Abbot;
            case ERulesType.RiverRules:
                return EGameVersion.River;
            case ERulesType.InnsCathRules:
                return EGameVersion.InnsAndCathedrals;
            case ERulesType.TradersBuildersRules:
                return EGameVersion.TradersAndBuilders;
        }

        return EGameVersion.Classic;
    }
}
