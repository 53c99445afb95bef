using System.Collections;

using UnityEngine;

using Steamworks;


//http://store.steampowered.com/app/648720/?beta=1
//http://store.steampowered.com/app/648730/?beta=1
//http://store.steampowered.com/app/622030/?beta=1
//http://store.steampowered.com/app/622031/?beta=1
//http://store.steampowered.com/app/622032/?beta=1
//http://store.steampowered.com/app/457110/?beta=1


public class CarcaStore_SteamManager : MonoSingleton<CarcaStore_SteamManager>
{
    private const string WEB_PATH = "http://store.steampowered.com/app/";
    private const string WEB_BETA = "/?beta=1";

    // steam callback
    protected Callback<GameOverlayActivated_t> m_GameOverlayActivated;
    protected Callback<DlcInstalled_t> m_DlcInstalled;

    /// <summary>
    /// init store
    /// </summary>
    protected override void Init()
    {
        StartCoroutine(WaitAllManagerIsReady());
    }

    /// <summary>
    /// on destroy remove steam listener
    /// </summary>
    protected override void OnDestroy()
    {
        base.OnDestroy();

        m_GameOverlayActivated = null;
        m_DlcInstalled = null;
    }

    /// <summary>
    /// Steams the manager init.
    /// </summary>
    protected override IEnumerator WaitAllManagerIsReady()
    {
        yield return base.WaitAllManagerIsReady();

        MonoSingleton<GenericEventManager>.Instance.AddListener(EGlobalEvent.OnUserIsConnected, OnUserIsConnected);

        // steam object must be initialize
        while (!SteamManager.Initialized)
        {
            yield return new WaitForEndOfFrame();
            yield return new WaitForEndOfFrame();
        }

        // create steam callback
        m_GameOverlayActivated = Callback<GameOverlayActivated_t>.Create(OnGameOverlayActivated);
        m_DlcInstalled = Callback<DlcInstalled_t>.Create(OnDlcInstalled);

        // on store save game initialization
        // must be done when steam manager is ready
        InitStoreSteamSaveGame();
    }

    #region IStoreManager

    /// <summary>
    /// on store save game initialization
    /// </summary>
    private void InitStoreSteamSaveGame()
    {
#if USE_DEBUG
         if ( ApplicationManager.useDebugLog )
            Debug.Log( "CarcaStore_SteamManager::InitStoreSteamSaveGame" );
#endif

        // when software start, check the installed dlc, and update the saved game
        // if a download has been open outside App
        // must be checked
        System.Collections.Generic.List<StoreItem> storeItems = MonoSingleton<CarcaStoreDataManager>.Instance.StoreItems;
        for (int i = 0; i < storeItems.Count; ++i)
        {
#if USE_DEBUG
            if ( ApplicationManager.useDebugLog )
                Debug.Log( "CarcaStore_SteamManager::InitStoreSteamSaveGame " + storeItems[i].Item + " is buy:" + MonoSingleton<IglooSaveGameManager>.Instance.DataIAPStore.IsBuy(storeItems[i].Item) );
#endif

            if (IsDlcInstalled( storeItems[i].Item))
            {
#if USE_DEBUG
                if (ApplicationManager.useDebugLog)
                    Debug.Log("CarcaStore_SteamManager::InitStoreSteamSaveGame " + storeItems[i].Item + " installed");
#endif
                MonoSingleton<IglooSaveGameManager>.Instance.DataIAPStore.BuyItem(storeItems[i].Item);
            }
            else
            {
#if USE_DEBUG
                if (ApplicationManager.useDebugLog)
                    Debug.Log("CarcaStore_SteamManager::InitStoreSteamSaveGame " + storeItems[i].Item + " not installed");
#endif
            }
        }
    }

    /// <summary>
    ///  unlock non-consumable item link with account when account has been set
    /// </summary>
    public void CheckDefaultUnlock()
    {
#if USE_DEBUG
         if ( ApplicationManager.useDebugLog )
            Debug.Log( "CarcaStore_SteamManager::CheckDefaultUnlock" );
#endif
        if (MonoSingleton<NordadexManager>.Instance.VelsavikManager.Persistence.ConnectedPlayer != null)
        {
            for (int i = 0; i < MonoSingleton<CarcaStoreDataManager>.Instance.StoreItems.Count; ++i)
            {
                if (MonoSingleton<CarcaStoreDataManager>.Instance.StoreItems[i].GiveWithVELSAVIKAccount)
                {
#if USE_DEBUG
                    if (ApplicationManager.useDebugLog)
                        Debug.Log("CarcaStore_SteamManager::CheckDefaultUnlock unlock " + MonoSingleton<CarcaStoreDataManager>.Instance.StoreItems[i].Item.ToString());
#endif
                    MonoSingleton<GameManager>.Instance.BuyNewContentSucess(MonoSingleton<CarcaStoreDataManager>.Instance.StoreItems[i].Item, false);
                }
            }
        }
    }

    /// <summary>
    /// Buys the product.
    /// </summary>
    /// <returns><c>true</c>, if product was bought, <c>false</c> otherwise.</returns>
    /// <param name="aItem">A product identifier.</param>
    public bool BuyProduct(EGameVersion aItem)
    {
#if USE_DEBUG
        if (ApplicationManager.useDebugLog)
            Debug.Log("CarcaStore_SteamManager::BuyProduct " + aItem.ToString());
#endif

        if (MonoSingleton<CarcaStoreDataManager>.Instance.IsVisibleOnStore(aItem))
        {
            StoreItem_Steam item = MonoSingleton<CarcaStoreDataManager>.Instance.GetItemSteam(aItem);
            if (item == null)
            {
                Debug.LogError("CarcaStore_SteamManager::BuyProduct item " + aItem.ToString() + " not found");
                return false;
            }


            bool useSteamStore = MonoSingleton<ApplicationManager>.Instance.Configuration.StoreConfig.UseSteamShop;
            if (useSteamStore)
            {
                if (MonoSingleton<ApplicationManager>.Instance.Configuration.StoreConfig.UseSteamLiveShop)
                {
#if USE_DEBUG
                    if (ApplicationManager.useDebugLog)
                        Debug.Log("CarcaStore_SteamManager::BuyProduct: Store shop");
#endif
                    // overlay on Steam store
                    AppId_t appID = new AppId_t((uint)item.Steam_AppID);
                    SteamFriends.ActivateGameOverlayToStore(appID, EOverlayToStoreFlag.k_EOverlayToStoreFlag_AddToCartAndShow);
                }
                else
                {
                    // overlay on web page
#if USE_DEBUG
                    if (ApplicationManager.useDebugLog)
                        Debug.Log("CarcaStore_SteamManager::BuyProduct:WebPage http://store.steampowered.com/app/" + (int)item.Steam_AppID + WEB_BETA);
#endif

                    SteamFriends.ActivateGameOverlayToWebPage(WEB_PATH + (int)item.Steam_AppID + WEB_BETA);
                }
            }
            else
            {
                UnlockContent(aItem);
            }

            return true;
        }
        else
        {
            NoUnlockContent(aItem);
            return false;
        }
    }

    /// <summary>
    /// Unlocks the content.
    /// </summary>
    /// <param name="aItem">A product.</param>
    protected void UnlockContent(EGameVersion aItem)
    {
#if USE_DEBUG
        if (ApplicationManager.useDebugLog)
            Debug.Log("CarcaStore_SteamManager::UnlockContent " + aItem.ToString());
#endif
        MonoSingleton<GameManager>.Instance.BuyNewContentSucess(aItem, true);
    }

    protected void NoUnlockContent(EGameVersion aItem)
    {
#if USE_DEBUG
        if (ApplicationManager.useDebugLog)
            Debug.Log("CarcaStore_SteamManager::UnlockContent " + aItem.ToString());
#endif
        MonoSingleton<GameManager>.Instance.BuyNewContentFail(aItem, true);
    }

    ///// <summary>
    ///// Determines whether this instance is dlc installed.
    ///// </summary>
    ///// <returns><c>true</c> if this instance is dlc installed; otherwise, <c>false</c>.</returns>
    ///// <param name="aItem">A application identifier.</param>
    public bool IsDlcInstalled(EGameVersion aItem)
    {
        AppId_t appId = new AppId_t((uint)MonoSingleton<CarcaStoreDataManager>.Instance.GetItemSteam(aItem).Steam_AppID);
        if (appId.m_AppId != 0)
            return SteamApps.BIsDlcInstalled(appId);

        return false;
    }

    ///// <summary>
    ///// Determines whether this instance is subscribed to application.
    ///// </summary>
    ///// <returns><c>true</c> if this instance is subscribed application; otherwise, <c>false</c>.</returns>
    ///// <param name="aItem">A application identifier.</param>
    public bool IsSubscribedApp(EGameVersion aItem)
    {
        AppId_t appId = new AppId_t((uint)MonoSingleton<CarcaStoreDataManager>.Instance.GetItemSteam(aItem).Steam_AppID);
        if (appId.m_AppId != 0)
            return SteamApps.BIsSubscribedApp(appId);

        return false;
    }

    #endregion IStoreManager


    #region steam callback functions

    /// <summary>
    /// Raises the game overlay activated event.
    /// </summary>
    /// <param name="pCallback">P callback.</param>
    private void OnGameOverlayActivated(GameOverlayActivated_t pCallback)
    {
#if USE_DEBUG
         if ( ApplicationManager.useDebugLog )
            Debug.Log("DEBUG CarcaStore_SteamManager::OnGameOverlayActivated Callback:" + (int)ESteamCallback.GameOverlayActivated + " Activate:" + pCallback.m_bActive);
#endif
    }

    /// <summary>
    /// Raises the dlc installed event.
    /// </summary>
    /// <param name="pCallback">P callback.</param>
    private void OnDlcInstalled(DlcInstalled_t pCallback)
    {
#if USE_DEBUG
         if ( ApplicationManager.useDebugLog )
        {
            Debug.Log( "DEBUG CarcaStore_SteamManager::OnDlcInstalled Callback:" + (int)ESteamCallback.DlcInstalled + " for DLC:" + pCallback.m_nAppID );
            Debug.Log( "DEBUG CarcaStore_SteamManager::OnDlcInstalled installed:" +  SteamApps.BIsDlcInstalled( pCallback.m_nAppID ));
        }
#endif

        if (pCallback.m_nAppID.m_AppId == 648720)
        {
            UnlockContent(EGameVersion.Abbot);
        }
        if (pCallback.m_nAppID.m_AppId == 648730)
        {
            UnlockContent(EGameVersion.River);
        }
        if (pCallback.m_nAppID.m_AppId == 622030)
        {
            UnlockContent(EGameVersion.InnsAndCathedrals);
        }
        if (pCallback.m_nAppID.m_AppId == 622031)
        {
            UnlockContent(EGameVersion.TradersAndBuilders);
        }
        if (pCallback.m_nAppID.m_AppId == 622032)
        {
            UnlockContent(EGameVersion.PrincessNDrangon);
        }
    }

    #endregion steam callback functions

    private void OnUserIsConnected()
    {
        for (int i = 0; i < MonoSingleton<CarcaStoreDataManager>.Instance.IsUnlockWithAccount.Count; ++i)
        {
            // unlock if not buy
            if (!MonoSingleton<IglooSaveGameManager>.Instance.DataIAPStore.IsBuy(MonoSingleton<CarcaStoreDataManager>.Instance.IsUnlockWithAccount[i]))
            {
                UnlockContent(MonoSingleton<CarcaStoreDataManager>.Instance.IsUnlockWithAccount[i]);
            }
        }
    }
}
