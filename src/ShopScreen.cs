/*
 * Runs the shop screen: it builds a scrollable list of store items, keeps one expansion selected
 * and shows its picture, logo, text, price and buy state, and runs the purchase flow. OnAwake
 * fills the list and picks a first item, SetInfos can override that choice, and each ShopItem
 * reports clicks back through SelectShopItem, which refreshes the detail panel. A buy pings the
 * connection first, may ask for a login, then BuyMobile either grants the content directly or asks
 * InAppStore to buy it. The purchase outcome arrives through global events handled by
 * OnTryToBuyNewContent. Update polls flags set by the ping callbacks to show or hide the loading
 * overlay.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using allalor.screenmanager;
using InAppPurchase;

public class ShopScreen : BaseScreen
{
    /// <summary>
    /// Seconds left before the loading overlay appears while a ping is pending; Update counts it
    /// down only while m_BuyBtnPress is set.
    /// </summary>
    private float m_DelayDisplayLoadingConnection = DELAY_LOADING_CONNECTION;

    [SerializeField]
    private GameObject m_ShopItemObj;

    [SerializeField]
    private ScrollRect m_ScollList;

    [Header("Info Item")]
    [SerializeField]
    private TMPro.TextMeshProUGUI m_TitleExpansion;

    [SerializeField]
    private TMPro.TextMeshProUGUI m_DescExpansion;

    [SerializeField]
    private TMPro.TextMeshProUGUI m_PriceExpansion;

    [SerializeField]
    private Image m_ImgExpansion;

    [SerializeField]
    private Image m_LogoExpansion;

    [Header("Btn")]
    [SerializeField]
    private Button m_BtnBuy;

    [SerializeField]
    private Button m_BtnRestore;

    [SerializeField]
    private Button m_BtnTutorial;

    /// <summary>
    /// Expansion shown in the detail panel; every buy, rules and tutorial action acts on this
    /// value.
    /// </summary>
    private EGameVersion m_SelectedExpansion;
    /// <summary>
    /// Second element of the SetInfos array, handed back unchanged when the screen closes through
    /// OnBackClick.
    /// </summary>
    private object m_ScreenInfoForBack;
    /// <summary>
    /// True from a buy click until its ping answers; Update uses it to start the overlay countdown.
    /// </summary>
    private bool m_BuyBtnPress = false;
    private bool m_LoadingConnectionIsDisplay = false;
    /// <summary>
    /// Set by the ping callbacks and read in Update, which removes the overlay only if it is
    /// showing.
    /// </summary>
    private bool m_NeedToHideLoadingConnection = false;
    private bool m_WarningStoreIsAlreadyDisplayed = false;
    /// <summary>
    /// True while the store-not-ready popup is open, so repeated UpdateItemInfos calls don't stack
    /// copies of it.
    /// </summary>
    private bool m_WarningStoreIsDisplay = false;

    private const float DELAY_LOADING_CONNECTION = 0.5f;
    /// <summary>
    /// The list is built before base.OnAwake runs, so a selection already exists when the base
    /// screen finishes waking.
    /// </summary>
    protected override void OnAwake()
    {
        if (ApplicationManager.useDebugLog)
            Debug.Log("ShopScreen::OnAwake ");

        // The restore button is hidden here and OnRestorePurchaseClick only logs.
        m_BtnRestore.gameObject.SetActive(false);

        InitStoreList();
        base.OnAwake();

        // Called only after InitStoreList has built the list and picked an item.
        MonoSingleton<InAppStore>.Instance.CheckDefaultUnlock();
    }

    private void Start()
    {
        StartCoroutine(Wait_CleanScreen());
    }

    protected override void CleanScreen()
    {
        base.CleanScreen();

        // Attaches the background screen under Global if it is missing, before RemoveAllScreen
        // runs with the listed screens.
        if (!MonoSingleton<ScreenManager>.Instance.ScreenExist(EScreen.BackGround))
            MonoSingleton<ScreenManager>.Instance.AttachScreen(EScreen.BackGround, EScreen.Global, null, true);

        MonoSingleton<ScreenManager>.Instance.RemoveAllScreen(new List<EScreen>() { EScreen.BackGround, EScreen.MainMenuScreen, EScreen.ShopScreen, EScreen.MenuScreen });
    }

    protected override void OnDestroy() 
    {
        // Clears the static flag that SelectShopItem reads to choose the analytics entry point, so
        // it doesn't carry over to the next shop opening.
        MainMenuScreen.m_OpenShopFromMainMenu = false;

        if (ApplicationManager.useDebugLog)
            Debug.Log("ShopScreen::OnDestroy ");

        base.OnDestroy();

        // Drops the purchase listeners BuyMobile or BuySteam may have left if no success or fail
        // event came before destruction.
        if (MonoSingleton<GenericEventManager>.Instance != null)
        {
            MonoSingleton<GenericEventManager>.Instance.RemoveListener<EGameVersion>(EGlobalEvent.OnBuyNewContentSucess, OnTryToBuyNewContent);
            MonoSingleton<GenericEventManager>.Instance.RemoveListener<EGameVersion>(EGlobalEvent.OnBuyNewContentFail, OnTryToBuyNewContent);
        }

        m_ImgExpansion = null;
        m_LogoExpansion = null;

        // DestroyImmediate removes the child at once, so childCount drops each pass; with the
        // deferred Destroy, child 0 would stay and the loop would never end.
        while (m_ScollList.content.childCount > 0)
            DestroyImmediate(m_ScollList.content.transform.GetChild(0).gameObject);
    }

    protected override void RegisterEvents()
    {
        base.RegisterEvents();
    }

    protected override void UnregisterEvents()
    {
        base.UnregisterEvents();
    }

    public override void LostConnection()
    {
        base.LostConnection();
        if (ApplicationManager.useDebugLog)
            Debug.Log("ShopScreen::LostConnection ");

        // On closing the no-connection popup, the shop goes back through OnBackClick only when no
        // main menu screen exists.
        GenericPopup.Show("CARC_ERROR_MAIN_MENU_POPUP_NO_CONNECTION", ELocalizationSection.Error_msg, GenericPopup.EPopupButtons.Ok, (GenericPopup.EPopupResult btnPressed) =>
            {
                if (!MonoSingleton<ScreenManager>.Instance.ScreenExist(EScreen.MainMenuScreen))
                    OnBackClick();
            });
    }
    /// <summary>
    /// aInfos must be an object[] whose element 0 is an EGameVersion and element 1 the info for
    /// going back; any other shape fails the casts. With null, the selection from InitStoreList
    /// stays.
    /// </summary>
    public override void SetInfos(object aInfos)
    {
        base.SetInfos(aInfos);

        if (aInfos != null)
        {
            if (ApplicationManager.useDebugLog)
                Debug.Log("ShopScreen::SetInfos " + aInfos.ToString());
            // The field is set before SelectShopItem, so SelectShopItem sees no change and sends
            // no ShopItemFocus event for this preset selection.
            m_SelectedExpansion = (EGameVersion)((object[])aInfos)[0];
            SelectShopItem((EGameVersion)((object[])aInfos)[0]);
            m_ScreenInfoForBack = ((object[])aInfos)[1];
        }
    }

    protected override void Update()
    {
        base.Update();

        // Removing the overlay also clears m_BuyBtnPress, so the countdown branch below doesn't
        // start again in this frame.
        if (m_NeedToHideLoadingConnection && m_LoadingConnectionIsDisplay)
        {
            MonoSingleton<ScreenManager>.Instance.RemoveScreen(EScreen.LoadingConnection);
            m_NeedToHideLoadingConnection = false;
            m_LoadingConnectionIsDisplay = false;
            m_BuyBtnPress = false;
        }
        // At 60 frames per second deltaTime is about 0.0167, so the 0.5 second delay runs out
        // after roughly 30 frames; a ping that answers sooner clears m_BuyBtnPress and no overlay
        // is shown.
        if(m_BuyBtnPress && m_LoadingConnectionIsDisplay == false)
        {
            if (m_DelayDisplayLoadingConnection < 0)
            {
                m_LoadingConnectionIsDisplay = true;
                MonoSingleton<ScreenManager>.Instance.AttachScreen(EScreen.LoadingConnection, EScreen.Global, null, true);
            }
            else
            {
                m_DelayDisplayLoadingConnection -= Time.deltaTime;
            }
        }
    }

    public void OnBackClick()
    {
        if (ApplicationManager.useDebugLog)
            Debug.Log("ShopScreen::OnBackClick " + name);

        // Resetting the selection to Last sends every list item whose expansion isn't Last to
        // OnClickOtherItem, then the stop and back-navigation analytics are sent before the
        // previous screen is shown.
        OnSecureClick(delegate
        {
            SelectShopItem(EGameVersion.Last);
            MonoSingleton<AmplitudeManager>.Instance.ShopStop();
            MonoSingleton<AmplitudeManager>.Instance.ScreenDisplay(AmplitudeContext.menu, EScreen.ShopScreen, GetLastScreen(), AmplitudeNavAction.back, AmplitudeOtherAction.not_applicable);
            ShowLastScreenAndCloseCurrent(m_ScreenInfoForBack);
        });
    }

    /// <summary>
    /// Three outcomes: an item granted with an account while the user isn't logged in needs a ping
    /// and then a login before buying; an item not yet owned needs only a ping; an owned item does
    /// nothing beyond a debug log.
    /// </summary>
    public void OnBuyClick()
    {
        if (ApplicationManager.useDebugLog)
            Debug.Log("ShopScreen::OnBuyClick " + name);

        StoreItem storeItemToBuy = MonoSingleton<CarcaStoreDataManager>.Instance.GetStoreItem(m_SelectedExpansion);

        if (storeItemToBuy.GiveWithVELSAVIKAccount && MonoSingleton<NordadexManager>.Instance.VelsavikManager.IsLoggedIn == false)
        {
            m_BuyBtnPress = true;
            MonoSingleton<ConnectionManager>.Instance.Ping((resultPing) =>
            {
                // Both ping callbacks hand overlay removal to Update through this flag instead of
                // removing the screen here.
                m_NeedToHideLoadingConnection = true;
                m_BuyBtnPress = false;
                if (resultPing == EInternetError.OK)
                {
                    LoginPopup.ShowLoginPopup((success) =>
                    {
                        // ShopItemPurchase is set whichever way the login ends; only
                        // ShopItemPurchaseConfirmedUser reflects success, and a failed login
                        // unlocks inputs instead of buying.
                        MonoSingleton<AmplitudeManager>.Instance.ShopItemPurchase = true;

                        if (success)
                        {
                            MonoSingleton<AmplitudeManager>.Instance.ShopItemPurchaseConfirmedUser = true;
                            BuyMobile();
                        }
                        else
                        {
                            MonoSingleton<AmplitudeManager>.Instance.ShopItemPurchaseConfirmedUser = false;
                            UnlockInputs();
                            Debug.LogError("Login failed or canceled");
                        }
                    });
                }
                else
                {
                    MonoSingleton<AmplitudeManager>.Instance.ShopItemPurchase = false;
                    LostConnection();
                }
            });
        }
        else
        {
            // Owned expansions are filtered here and again inside BuyMobile.
            if (MonoSingleton<IglooSaveGameManager>.Instance.DataIAPStore.IsBuy(m_SelectedExpansion) == false)
            {
                m_BuyBtnPress = true;
                MonoSingleton<ConnectionManager>.Instance.Ping((resultPing) =>
                {
                    m_NeedToHideLoadingConnection = true;
                    m_BuyBtnPress = false;
                    if (resultPing == EInternetError.OK)
                    {
                        MonoSingleton<AmplitudeManager>.Instance.ShopItemPurchase = true;
                        MonoSingleton<AmplitudeManager>.Instance.ShopItemPurchaseConfirmedUser = true;
                        BuyMobile();

                    }
                    else
                    {
                        MonoSingleton<AmplitudeManager>.Instance.ShopItemPurchase = false;
                        MonoSingleton<AmplitudeManager>.Instance.ShopItemPurchaseConfirmedUser = false;
                        LostConnection();
                    }
                });
            }
            else if (ApplicationManager.useDebugLog)
                Debug.Log("ShopScreen::OnBuyClick alreday has expansion " + name);
        }
    }

    public void OnRulesClick()
    {
        if (ApplicationManager.useDebugLog)
            Debug.Log("ShopScreen::OnRulesClick " + name);

        OnSecureClick(delegate
        {
            RuleScreenInfos infos = new RuleScreenInfos();
            // Expansions without their own rules page open the main rules.
            switch (m_SelectedExpansion)
            {
                case EGameVersion.Abbot:
                    infos.m_ExpansionOpen = ERulesType.AbbotRules;
                    break;
                case EGameVersion.River:
                    infos.m_ExpansionOpen = ERulesType.RiverRules;
                    break;
                case EGameVersion.InnsAndCathedrals:
                    infos.m_ExpansionOpen = ERulesType.InnsCathRules;
                    break;
                case EGameVersion.TradersAndBuilders:
                    infos.m_ExpansionOpen = ERulesType.TradersBuildersRules;
                    break;
                default:
                    infos.m_ExpansionOpen = ERulesType.MainRules;
                    break;
            }

            infos.m_JustCloseScreen = true;
            // The screen cameras are turned off once the rules screen is attached, and this close
            // callback turns them back on.
            infos.m_CallbackClose = delegate ()
            {
                EnableScreenCameras();
            };
            MonoSingleton<ScreenManager>.Instance.RemoveAllScreen(new List<EScreen>() { EScreen.BackGround, EScreen.MainMenuScreen });
            MonoSingleton<ScreenManager>.Instance.AttachScreen(EScreen.ScreenRules_Outgame, EScreen.ShopScreen, infos, true);
            DisableScreenCameras();
        });
    }

    public void OnRestorePurchaseClick()
    {
        if (ApplicationManager.useDebugLog)
            Debug.Log("ShopScreen::OnRestorePurchaseClick " + name);
        
        if (ApplicationManager.useDebugLog)
            Debug.LogError("ShopScreen::OnRestorePurchaseClick IOS only");
    }

    public void OnClickTuto()
    {
        OnSecureClick(delegate
        {
            // Yes loads the tutorial only for InnsAndCathedrals, the only expansion for which
            // UpdateItemInfos shows the tutorial button; for others the popup answer only sends
            // analytics.
            GenericPopup.Show("CARC_UI_GENERIC_TUTORIAL_POPUP_DESC", ELocalizationSection.UI_HUD, "CARC_UI_GENERIC_TUTORIAL_POPUP_TITLE", ELocalizationSection.UI_HUD, GenericPopup.EPopupButtons.YesNo, (GenericPopup.EPopupResult result) =>
            {
                if (result == GenericPopup.EPopupResult.Yes)
                {
                    MonoSingleton<AmplitudeManager>.Instance.ScreenDisplay(AmplitudeContext.menu, AmplitudeScreen.TutorialConfirmationPopup, EScreen.OptionsScreen, AmplitudeNavAction.yes, AmplitudeOtherAction.not_applicable);

                    switch (m_SelectedExpansion)
                    {
                        case EGameVersion.InnsAndCathedrals:
                            MonoSingleton<GameManager>.Instance.LoadLHTuto();
                            break;
                    }
                }
                else
                {
                    MonoSingleton<AmplitudeManager>.Instance.ScreenDisplay(AmplitudeContext.menu, AmplitudeScreen.TutorialConfirmationPopup, EScreen.LicencesScreen, AmplitudeNavAction.no, AmplitudeOtherAction.not_applicable);
                }
            });
        });
    }

    private void BuyMobile()
    {
        // Rechecks ownership, so a purchase completed between the click and the ping answer isn't
        // started twice.
        OnSecureClick(delegate
        {
            if (ApplicationManager.useDebugLog)
                Debug.Log("ShopScreen::BuyMobile");

            if (MonoSingleton<IglooSaveGameManager>.Instance.DataIAPStore.IsBuy(m_SelectedExpansion) == false)
            {
                // Success and fail both lead to OnTryToBuyNewContent, which removes both listeners
                // on the first outcome, so each attempt gets one refresh.
                MonoSingleton<GenericEventManager>.Instance.AddListener<EGameVersion>(EGlobalEvent.OnBuyNewContentSucess, OnTryToBuyNewContent);
                MonoSingleton<GenericEventManager>.Instance.AddListener<EGameVersion>(EGlobalEvent.OnBuyNewContentFail, OnTryToBuyNewContent);

                string productId = MonoSingleton<CarcaStoreDataManager>.Instance.GetItemMobile(m_SelectedExpansion).Product_Name_Unified.ToString();
                if (string.IsNullOrEmpty(productId) == false)
                {
                    // Expansions listed in IsUnlockWithAccount skip the store: GameManager is told
                    // directly that the content was bought, which is expected to raise the success
                    // event registered above.
                    if(MonoSingleton<CarcaStoreDataManager>.Instance.IsUnlockWithAccount.Contains(m_SelectedExpansion))
                    {
                        MonoSingleton<GameManager>.Instance.BuyNewContentSucess(m_SelectedExpansion, true);
                    }
                    else
                    {
                        MonoSingleton<InAppStore>.Instance.BuyProduct(productId);
                    }
                }
                else
                {
                    Debug.LogError("ShopScreen::BuyMobile no found item to purchase");
                }
            }
        });
    }

    private void BuySteam()
    {
        // Same listener pairing as BuyMobile, with the purchase passed to the Steam store manager
        // by expansion value instead of product id.
        OnSecureClick(delegate
        {
            if (ApplicationManager.useDebugLog)
                Debug.Log("ShopScreen::BuySteam");

            MonoSingleton<GenericEventManager>.Instance.AddListener<EGameVersion>(EGlobalEvent.OnBuyNewContentSucess, OnTryToBuyNewContent);
            MonoSingleton<GenericEventManager>.Instance.AddListener<EGameVersion>(EGlobalEvent.OnBuyNewContentFail, OnTryToBuyNewContent);

            MonoSingleton<CarcaStore_SteamManager>.Instance.BuyProduct(m_SelectedExpansion);
        });
    }

    /// <summary>
    /// Price text is written in layers, and the last one that applies wins: the store price from
    /// UpdateItemInfos_Mobile, then the login label, then the acquired label, then the generic buy
    /// label when the mobile store isn't ready. Example: an owned expansion makes the button
    /// non-interactable, so the acquired label replaces its price.
    /// </summary>
    private void UpdateItemInfos()
    {
        if (ApplicationManager.useDebugLog)
            Debug.Log("ShopScreen::UpdateItemInfos ");
        if (m_SelectedExpansion != EGameVersion.null_value && m_SelectedExpansion != EGameVersion.Last)
        {
            if (ApplicationManager.useDebugLog)
                Debug.Log("ShopScreen::UpdateItemInfos " + m_SelectedExpansion.ToString());

            StoreItem selectedPackage = MonoSingleton<CarcaStoreDataManager>.Instance.GetStoreItem(m_SelectedExpansion);
            IAPStoreData data = MonoSingleton<IglooSaveGameManager>.Instance.DataIAPStore;

            // The buy button is live only for an expansion that isn't owned and whose store item
            // allows purchase.
            m_BtnBuy.interactable = !data.IsBuy(selectedPackage.Item) && selectedPackage.CanBePurchased;

            m_ImgExpansion.sprite = selectedPackage.Img;
            m_LogoExpansion.sprite = selectedPackage.Logo;
            m_TitleExpansion.text = LocalizationUtil.LocalizeString(ELocalizationSection.UI_HUD, selectedPackage.TitleKey);
            m_DescExpansion.text = LocalizationUtil.LocalizeString(ELocalizationSection.UI_HUD, selectedPackage.DescKey);

            UpdateItemInfos_Mobile();

            // The login label goes only on account-granted items that can still be bought.
            if(selectedPackage.GiveWithVELSAVIKAccount && m_BtnBuy.interactable)
            {
                m_PriceExpansion.text = LocalizationUtil.LocalizeString(ELocalizationSection.UI_HUD, "CARC_UI_PROFILE_SCREEN_LOGIN_BUTTON");
            }

            if(!m_BtnBuy.interactable)
            {
                m_PriceExpansion.text = LocalizationUtil.LocalizeString(ELocalizationSection.UI_HUD, "CARC_UI_EXPANSION_ACQUIRED");
            }

            // On mobile, a store that isn't ready blocks buying except for account-granted items,
            // which don't go through the store.
            if (Application.isMobilePlatform && !MonoSingleton<InAppStore>.Instance.IsReady && !selectedPackage.GiveWithVELSAVIKAccount)
            {
                m_BtnBuy.interactable = false;
                m_PriceExpansion.text = LocalizationUtil.LocalizeString(ELocalizationSection.UI_HUD, "CARC_UI_GENERIC_BUY_BUTTON");

                // m_WarningStoreIsDisplay is cleared when the popup closes, so the warning can
                // appear again on a later refresh.
                if (!m_WarningStoreIsAlreadyDisplayed && !m_WarningStoreIsDisplay)
                {
                    m_WarningStoreIsDisplay = true;
                    GenericPopup.Show("CARC_ERROR_IN_APP_PURCHASES_NOT_ALLOWED", ELocalizationSection.Error_msg, GenericPopup.EPopupButtons.Ok, (GenericPopup.EPopupResult result) =>
                       {
                           m_WarningStoreIsDisplay = false;
                       });
                }
            }

            // Tutorial button visibility follows the expansion; only InnsAndCathedrals has a
            // tutorial here.
            switch (m_SelectedExpansion)
            {
                case EGameVersion.InnsAndCathedrals:
                    m_BtnTutorial.gameObject.SetActive(true);
                    break;
                default:
                    m_BtnTutorial.gameObject.SetActive(false);
                    break;
            }

        }
        else
        {
            if (ApplicationManager.useDebugLog)
                Debug.LogError("ShopScreen::UpdateItemInfos package null");

            // null_value or Last leaves no item to show, so the panel is emptied and buying
            // disabled.
            m_TitleExpansion.text = string.Empty;
            m_DescExpansion.text = string.Empty;
            m_PriceExpansion.text = string.Empty;
            m_BtnBuy.interactable = false;
            m_ImgExpansion.sprite = null;
            m_LogoExpansion.sprite = null;
        }
    }

    /// <summary>
    /// The product is looked up by the unified name only once the in-app store is ready; otherwise
    /// the price text is left as it was.
    /// </summary>
    private void UpdateItemInfos_Mobile()
    {
        if (MonoSingleton<InAppStore>.Instance.IsReady)
        {
            StoreItem_Mobile product = MonoSingleton<CarcaStoreDataManager>.Instance.GetItemMobile(m_SelectedExpansion);
            string productId = product.Product_Name_Unified.ToString();
            UnityEngine.Purchasing.Product item = MonoSingleton<InAppStore>.Instance.GetProductFromUnifiedID(productId);

            if (item != null)
            {
                // Uses the store's own localized price string instead of a price from
                // CarcaStoreDataManager.
                m_PriceExpansion.text = item.metadata.localizedPriceString;
            }
            else
            {
                Debug.LogError("ShopScreen::UpdateItemInfos no found item to purchase");
            }
        }
    }

    private void UpdateItemInfos_Steam()
    {
        // Writes a fixed localized buy label rather than a store price.
        m_PriceExpansion.text = LocalizationUtil.LocalizeString(ELocalizationSection.UI_HUD, "CARC_UI_BUY_BUTTON");
    }

    private void InitStoreList()
    {
        if (ApplicationManager.useDebugLog)
            Debug.Log("ShopScreen::InitStoreList ");

        // Only the mobile variant is used to build the list.
        InitStoreList_Mobile();
    }

    /// <summary>
    /// Same list building as InitStoreList_Mobile, except the chosen item is selected without first
    /// storing it in m_SelectedExpansion.
    /// </summary>
    private void InitStoreList_Steam()
    {
        if (ApplicationManager.useDebugLog)
            Debug.Log("ShopScreen::InitStoreList_Steam");

        int indexFirstStoreItemNotBuy = -1;
        for (int i = 0; i < MonoSingleton<CarcaStoreDataManager>.Instance.StoreItems.Count; i++)
        {
            if (!MonoSingleton<CarcaStoreDataManager>.Instance.StoreItems[i].VisibleOnStore)
                continue;
            
            if (ApplicationManager.useDebugLog)
                Debug.Log("ShopScreen::InitStoreList_Steam add " + MonoSingleton<CarcaStoreDataManager>.Instance.StoreItems[i].Item);

            StoreItem storeItem = MonoSingleton<CarcaStoreDataManager>.Instance.StoreItems[i];
            GameObject shopObj = Object.Instantiate(m_ShopItemObj);
            ShopItem shopItem = shopObj.GetComponent<ShopItem>();
            shopItem.SetInfos(storeItem, SelectShopItem);
            shopObj.transform.SetParent(m_ScollList.content);
            shopObj.transform.localScale = Vector3.one;
            shopObj.transform.localPosition = Vector3.zero;

            // Keeps only the first visible item not yet owned; the index points into StoreItems,
            // not into the list's children.
            if (!MonoSingleton<IglooSaveGameManager>.Instance.DataIAPStore.IsBuy(storeItem.Item) && indexFirstStoreItemNotBuy == -1)
            {
                indexFirstStoreItemNotBuy = i;
            }
        }

        if (MonoSingleton<CarcaStoreDataManager>.Instance.DefaultMobileItem != EGameVersion.null_value || MonoSingleton<CarcaStoreDataManager>.Instance.DefaultMobileItem != EGameVersion.Last)
        {
            IAPStoreData data = MonoSingleton<IglooSaveGameManager>.Instance.DataIAPStore;
            EGameVersion itemToCheck = MonoSingleton<CarcaStoreDataManager>.Instance.DefaultMobileItem;
            // If the default item is already owned and some visible item isn't, that item is
            // selected instead.
            if (MonoSingleton<IglooSaveGameManager>.Instance.DataIAPStore.IsBuy(MonoSingleton<CarcaStoreDataManager>.Instance.DefaultMobileItem) && indexFirstStoreItemNotBuy != -1)
            {
                itemToCheck = MonoSingleton<CarcaStoreDataManager>.Instance.StoreItems[indexFirstStoreItemNotBuy].Item;
            }

            ShopItem sItem = null;
            for (int i = 0; i < m_ScollList.content.childCount; ++i)
            {
                sItem = m_ScollList.content.GetChild(i).GetComponent<ShopItem>();
                if (sItem != null && sItem.GameExpansion == itemToCheck)
                {
                    sItem.OnSelectItemClick();
                }
            }
        }
    }

    /// <summary>
    /// Creates one ShopItem per visible store item, each calling SelectShopItem when clicked, then
    /// selects the default item or the first unowned one.
    /// </summary>
    private void InitStoreList_Mobile()
    {
        if (ApplicationManager.useDebugLog)
            Debug.Log("ShopScreen::InitStoreList_Mobile ");

        // Example: StoreItems [A hidden and not owned, B owned, C not owned] gives index 2,
        // because hidden items are skipped before this check.
        int indexFirstStoreItemNotBuy = -1;
        for (int i = 0; i < MonoSingleton<CarcaStoreDataManager>.Instance.StoreItems.Count; i++)
        {
            if (!MonoSingleton<CarcaStoreDataManager>.Instance.StoreItems[i].VisibleOnStore)
                continue;

            if (ApplicationManager.useDebugLog)
                Debug.Log("ShopScreen::InitStoreList_Mobile add " + (MonoSingleton<CarcaStoreDataManager>.Instance.StoreItems[i] as StoreItem_Mobile).Product_Name_Unified);

            StoreItem storeItem = MonoSingleton<CarcaStoreDataManager>.Instance.StoreItems[i];
            GameObject shopObj = Object.Instantiate(m_ShopItemObj);
            ShopItem shopItem = shopObj.GetComponent<ShopItem>();
            shopItem.SetInfos(storeItem, SelectShopItem);
            // SetParent keeps the world transform by default, so local scale and position are
            // reset to place the new entry cleanly in the list layout.
            shopObj.transform.SetParent(m_ScollList.content);
            shopObj.transform.localScale = Vector3.one;
            shopObj.transform.localPosition = Vector3.zero;

            if (!MonoSingleton<IglooSaveGameManager>.Instance.DataIAPStore.IsBuy(storeItem.Item) && indexFirstStoreItemNotBuy == -1)
            {
                indexFirstStoreItemNotBuy = i;
            }
        }

        if (MonoSingleton<CarcaStoreDataManager>.Instance.DefaultMobileItem != EGameVersion.null_value || MonoSingleton<CarcaStoreDataManager>.Instance.DefaultMobileItem != EGameVersion.Last)
        {
            IAPStoreData data = MonoSingleton<IglooSaveGameManager>.Instance.DataIAPStore;
            EGameVersion itemToCheck = MonoSingleton<CarcaStoreDataManager>.Instance.DefaultMobileItem;
            if (MonoSingleton<IglooSaveGameManager>.Instance.DataIAPStore.IsBuy(MonoSingleton<CarcaStoreDataManager>.Instance.DefaultMobileItem) && indexFirstStoreItemNotBuy != -1)
            {
                itemToCheck = MonoSingleton<CarcaStoreDataManager>.Instance.StoreItems[indexFirstStoreItemNotBuy].Item;
            }

            ShopItem sItem = null;
            for (int i = 0; i < m_ScollList.content.childCount; ++i)
            {
                sItem = m_ScollList.content.GetChild(i).GetComponent<ShopItem>();
                if (sItem != null && sItem.GameExpansion == itemToCheck)
                {
                    // Storing the expansion before OnSelectItemClick means a SelectShopItem call
                    // for the same value sees no change and sends no focus event.
                    m_SelectedExpansion = sItem.GameExpansion;
                    sItem.OnSelectItemClick();
                }
            }
        }
    }

    /// <summary>
    /// Reports focus only when the expansion really changes and isn't null_value; the event carries
    /// m_SelectedExpansion as it was before the assignment below.
    /// </summary>
    private void SelectShopItem(EGameVersion aExpansion)
    {
        if (ApplicationManager.useDebugLog)
            Debug.Log("ShopScreen::SelectShopItem " + aExpansion.ToString());

        if(m_SelectedExpansion != aExpansion && aExpansion != EGameVersion.null_value)
        {
            if(MainMenuScreen.m_OpenShopFromMainMenu)
            {
                MonoSingleton<AmplitudeManager>.Instance.ShopItemFocus(AmplitudeShopEntryPoint.shop_button, m_SelectedExpansion);
            }
            else
            {
                MonoSingleton<AmplitudeManager>.Instance.ShopItemFocus(AmplitudeShopEntryPoint.purchasable_item, m_SelectedExpansion);
            }
        }

        m_SelectedExpansion = aExpansion;

        // null_value or Last falls back to the store's default item, which is why OnBackClick
        // passing Last still leaves an item in the panel.
        if (m_SelectedExpansion == EGameVersion.null_value || m_SelectedExpansion == EGameVersion.Last)
        {
            if (ApplicationManager.useDebugLog)
                Debug.Log("ShopScreen::SelectShopItem product is not found");

            if (MonoSingleton<CarcaStoreDataManager>.Instance.DefaultMobileItem != EGameVersion.null_value || MonoSingleton<CarcaStoreDataManager>.Instance.DefaultMobileItem != EGameVersion.Last)
            {
                m_SelectedExpansion = MonoSingleton<CarcaStoreDataManager>.Instance.DefaultMobileItem;
            }
        }

        UpdateItemInfos();

        // Compares against the argument, not the fallback, so after a fallback the default item
        // also receives OnClickOtherItem.
        ShopItem sItem = null;
        for (int i = 0; i < m_ScollList.content.childCount; ++i)
        {
            sItem = m_ScollList.content.GetChild(i).GetComponent<ShopItem>();
            if (sItem != null && sItem.GameExpansion != aExpansion)
            {
                sItem.OnClickOtherItem();
            }
        }
    }

    /// <summary>
    /// Handles both the success and the fail event; the expansion argument is only logged.
    /// </summary>
    private void OnTryToBuyNewContent(EGameVersion aNewContent)
    {
        if (ApplicationManager.useDebugLog)
            Debug.Log("ShopScreen::OnTryToBuyNewContent " + aNewContent.ToString());

        // Removing both listeners on the first outcome keeps later purchases from calling this
        // twice.
        MonoSingleton<GenericEventManager>.Instance.RemoveListener<EGameVersion>(EGlobalEvent.OnBuyNewContentSucess, OnTryToBuyNewContent);
        MonoSingleton<GenericEventManager>.Instance.RemoveListener<EGameVersion>(EGlobalEvent.OnBuyNewContentFail, OnTryToBuyNewContent);
        ShopItem sItem = null;
        // Every list item refreshes its own status before the detail panel is redrawn with the new
        // ownership data.
        for (int i = 0; i < m_ScollList.content.childCount; ++i)
        {
            sItem = m_ScollList.content.GetChild(i).GetComponent<ShopItem>();
            if (sItem != null)
            {
                sItem.UpdateStatus();
            }
        }

        UpdateItemInfos();
    }
}
