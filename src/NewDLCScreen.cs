/*
 * Shows one expansion's store card with its images, localized title and description.
 * SelectExpansion stores the chosen expansion, fills the card through UpdateVisual and sets
 * whether the tutorial button is visible; the buy, rules, tutorial and dismiss handlers then all
 * read that stored value. Buying swaps this screen and the main menu for the store screen. Opening
 * rules turns this screen's cameras off until the rules screen's close callback turns them back
 * on. Dismissing removes the expansion from the main menu's list of new expansions and restarts
 * its loop while any entries remain.
 */
using System.Collections.Generic;
using allalor.screenmanager;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class NewDLCScreen : BaseScreen
{

    public Image m_SquareImage;
    public Image m_ShieldImage;
    public TextMeshProUGUI m_ExpTitleText;
    public TextMeshProUGUI m_ExpDescText;
    public Button m_BuyBtn;
    public Button m_TutoBtn;

    /// <summary>
    /// Set only through SelectExpansion, so call that before any click handler runs; until then the
    /// handlers act on the enum's default value.
    /// </summary>
    public EGameVersion m_ExpansionSelected { get; protected set; }
    /// <summary>
    /// Set to true once the rules screen is attached, and back to false by that screen's close
    /// callback.
    /// </summary>
    protected bool m_RulesIsDisplay;

    /// <summary>
    /// Constructor
    /// </summary>
    public NewDLCScreen()
    {

    }

    protected override void Awake()
    {
        base.Awake();
    }

    /// <summary>
    /// Update infos about specific expansion
    /// </summary>
    /// <param name="aExpansion"></param>
    public void SelectExpansion(EGameVersion aExpansion)
    {
        // Stored before the visual update so the handlers that run later see the same expansion
        // the card shows.
        m_ExpansionSelected = aExpansion;
        UpdateVisual(m_ExpansionSelected);

        // Abbot, River and TradersAndBuilders hide the tutorial button; InnsAndCathedrals and any
        // other value show it. OnTutorialClick only acts for Classic and InnsAndCathedrals.
        switch (aExpansion)
        {
            case EGameVersion.Abbot:
            case EGameVersion.River:
            case EGameVersion.TradersAndBuilders:
                m_TutoBtn.gameObject.SetActive(false);
                break;
            case EGameVersion.InnsAndCathedrals:
                m_TutoBtn.gameObject.SetActive(true);
                break;

            default:
                m_TutoBtn.gameObject.SetActive(true);
                break;
        }
    }


    /// <summary>
    /// Update visual of this Originals version depending on playerdata presence
    /// </summary>
    private void UpdateVisual(EGameVersion aExpansion)
    {
        // Purchase state from the save data decides below whether the buy button can be pressed.
        IAPStoreData playerPurchaseData = MonoSingleton<IglooSaveGameManager>.Instance.DataIAPStore;
        StoreItem item = MonoSingleton<CarcaStoreDataManager>.Instance.GetStoreItem(aExpansion);

        m_SquareImage.sprite = item.Img;
        m_ShieldImage.sprite = item.Logo;

        // Both text objects must carry an AutoLocalizationTMP component, which receives the item's
        // keys in the UI_HUD section rather than literal text.
        m_ExpTitleText.gameObject.GetComponent<AutoLocalizationTMP>().SetNewKey(item.TitleKey, ELocalizationSections.ESections.UI_HUD);
        m_ExpDescText.gameObject.GetComponent<AutoLocalizationTMP>().SetNewKey(item.DescKey, ELocalizationSections.ESections.UI_HUD);

        // An owned expansion leaves the card visible but greys out the buy button.
        m_BuyBtn.interactable = !playerPurchaseData.IsBuy(aExpansion);
    }


    /// <summary>
    /// Trigger when clicking on the buy button, open shop screen for this dlc
    /// </summary>
    public void OnBuyClick()
    {
        OnSecureClick(() =>
        {
            // The analytics origin is the create-game screen matching the current mode: online
            // gives CreateOnlineGame, otherwise CreateLocalGame.
            EScreen screenToReuse = EScreen.CreateLocalGame;
            if (GameManager.Instance.GameInfo.IsOnline)
                screenToReuse = EScreen.CreateOnlineGame;
            AmplitudeManager.Instance.ScreenDisplay(AmplitudeContext.menu, screenToReuse, EScreen.IPStoreScreen, AmplitudeNavAction.shop);
            AmplitudeManager.Instance.ShopStart(AmplitudeShopEntryPoint.purchasable_item, m_ExpansionSelected);
            // Passed to the store screen as its attach arguments: the selected expansion followed
            // by true.
            object[] args = new object[2] {m_ExpansionSelected, true};
            // This screen and the main menu are removed before the store is attached, with the
            // main menu passed as the store's second screen argument.
            ScreenManager.Instance.RemoveScreen(EScreen.NewDLC);
            ScreenManager.Instance.RemoveScreen(EScreen.MainMenuScreen);
            ScreenManager.Instance.AttachScreen(EScreen.IPStoreScreen, EScreen.MainMenuScreen, args);
        });
    }



    /// <summary>
    /// Trigger when user want to display rules of the selected expansion
    /// </summary>
    public void OnRulesClick()
    {
        RuleScreenInfos ruleScreenInfos = new RuleScreenInfos();
        // Maps the expansion to its rules page; any value without its own case, Classic included,
        // opens the main rules.
        switch (m_ExpansionSelected)
        {
            case EGameVersion.Abbot:
                ruleScreenInfos.m_ExpansionOpen = ERulesType.AbbotRules;
                break;
            case EGameVersion.River:
                ruleScreenInfos.m_ExpansionOpen = ERulesType.RiverRules;
                break;
            case EGameVersion.InnsAndCathedrals:
                ruleScreenInfos.m_ExpansionOpen = ERulesType.InnsCathRules;
                break;
            case EGameVersion.TradersAndBuilders:
                ruleScreenInfos.m_ExpansionOpen = ERulesType.TradersBuildersRules;
                break;
            default:
                ruleScreenInfos.m_ExpansionOpen = ERulesType.MainRules;
                break;
        }
        // The close callback turns the cameras back on and clears the rules flag, undoing the last
        // two steps of this method.
        ruleScreenInfos.m_JustCloseScreen = true;
        ruleScreenInfos.m_CallbackClose = () => { EnableScreenCameras(); m_RulesIsDisplay = false; };
        // Every screen other than the background and top bar is removed before the rules screen is
        // attached.
        ScreenManager.Instance.RemoveAllScreen(new List<EScreen> {EScreen.BackGround, EScreen.TopBar});
        ScreenManager.Instance.AttachScreen(EScreen.RulesScreen, EScreen.MainMenuScreen, ruleScreenInfos);
        m_RulesIsDisplay = true;
        DisableScreenCameras();
    }

    public void OnTutorialClick()
    {
        OnSecureClick(() =>
        {
            // For any other expansion the secure-click action does nothing, and no popup opens.
            if (m_ExpansionSelected == EGameVersion.Classic || m_ExpansionSelected == EGameVersion.InnsAndCathedrals)
            {
                GenericPopup.Show(ELocalizationSections.UI_HUD.CARC_UI_GENERIC_TUTORIAL_POPUP_DESC.ToString(),
                ELocalizationSection.UI_HUD,
                ELocalizationSections.UI_HUD.CARC_UI_GENERIC_TUTORIAL_POPUP_TITLE.ToString(),
                ELocalizationSection.UI_HUD,
                GenericPopup.EPopupButtons.YesNo,
                (result) =>
                {
                    if (result == GenericPopup.EPopupResult.Yes)
                    {
                        AmplitudeManager.Instance.ScreenDisplay(AmplitudeContext.menu, AmplitudeScreen.TutorialConfirmationPopup, EScreen.QuickTutorial, AmplitudeNavAction.yes);
                        // Yes loads LoadTuto for Classic and LoadLHTuto for InnsAndCathedrals.
                        if (m_ExpansionSelected == EGameVersion.Classic)
                            GameManager.Instance.LoadTuto();
                        else
                            GameManager.Instance.LoadLHTuto();
                    }
                    else
                    {
                        AmplitudeManager.Instance.ScreenDisplay(AmplitudeContext.menu, AmplitudeScreen.TutorialConfirmationPopup, EScreen.ContentQuickAccess, AmplitudeNavAction.no);
                        // UnlockInputs is called only on the No branch; the Yes branch leaves the
                        // screen to load a tutorial.
                        UnlockInputs();
                    }
                });
            }
        });
    }
    public void OnDismissClick()
    {
        // This screen is removed even when no main menu exists to update.
        ScreenManager.Instance.RemoveScreen(EScreen.NewDLC);
        if (ScreenManager.Instance.ScreenExist(EScreen.MainMenuScreen))
        {
            MainMenuScreen menu = ScreenManager.Instance.GetScreen(EScreen.MainMenuScreen) as MainMenuScreen;
            // Example: with a loop list of [A, B], dismissing A leaves [B] and the loop is reset;
            // with [A] the list becomes empty and ResetLoop is skipped.
            menu.m_newDLCToLoopList.Remove(m_ExpansionSelected);
            if (menu.m_newDLCToLoopList.Count > 0)
            {
                menu.ResetLoop();
            }
                
        }
    }
}
