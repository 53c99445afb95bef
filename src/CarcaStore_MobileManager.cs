#define USE_DEBUG

using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.Purchasing;

#if UNITY_EDITOR 
using UnityEditor;
#endif


/// <summary>
/// Carca store_ mobile manager
/// 
/// IAP require
/// product IDs -> linked to a specific version
/// create IAP store configuration asset  -> link with product ids
/// </summary>
public class CarcaStore_MobileManager : InAppPurchase.InAppStore
{
    Dictionary<string, SPackageInfo> mPackagesDict = new Dictionary<string, SPackageInfo>();

    public struct SPackageInfo
    {
        //Unity uses this value to define the relevant shop link for a specific package (defined by ShopItemTemplateId)
        //for Android google play
        public string mShopItemTemplateId;
        public int mCost;
        public bool mIsAvailableForPurchase;
        public int mQuantity;

        // unified product ID to find the well item in the store 
        public string mUnifiedProductID;
    }

    /// <summary>
    /// Waits all manager is ready.
    /// </summary>
    /// <returns>The all manager is ready.</returns>
    protected override IEnumerator WaitAllManagerIsReady()
    {
        yield return base.WaitAllManagerIsReady();

        // wait 2 frame
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();

        MonoSingleton<GenericEventManager>.Instance.AddListener(EGlobalEvent.OnUserIsConnected, OnUserIsConnected);

        CheckDefaultUnlock();
    }

    private void LoadCMSPackages()
    {
    }

    private void LoadPackages(List<UnityEngine.Object> tItemList)
    {
    }

    public bool GetPackageInfoFromUnifiedProductID(string aUnifiedProductID, ref SPackageInfo aPackage)
    {
#if USE_DEBUG
        if (ApplicationManager.useDebugLog)
            InAppLog("CarcaStore_Mobile::GetPackageInfoFromUnifiedProductID " + aUnifiedProductID);
#endif

        if (mPackagesDict.ContainsKey(aUnifiedProductID))
        {
            aPackage = mPackagesDict[aUnifiedProductID];
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// called when IAP is ready
    /// 
    /// register Items
    /// </summary>
    protected override void InitializeStoreProducts()
    {
#if USE_DEBUG
        if (ApplicationManager.useDebugLog)
            InAppLog("CarcaStore_Mobile::InitializeStoreProducts ");
#endif

        if (!IsReady)
        {
            // Carca product
            for (int i = 0; i < MonoSingleton<CarcaStoreDataManager>.Instance.StoreItems.Count; ++i)
            {
                if (!MonoSingleton<CarcaStoreDataManager>.Instance.StoreItems[i].VisibleOnStore)
                    continue;

                // cast to mobile obj
                StoreItem_Mobile item = (StoreItem_Mobile)MonoSingleton<CarcaStoreDataManager>.Instance.StoreItems[i];

                // Create Carca defined products
                //  -> the product type is fetched from the saved configuration
                //  -> Product can be of type:
                //          Defines a game product that must be individually purchased.
                //          Defines a game product that can be unlocked only after some other content is first unlocked.
                //          Defines a game product that can be purchased any number of times.

                string product_name_unified = item.Product_Name_Unified.ToString();
                ProductType type = item.Product_Type;

                //android
                IDs ids = new IDs();
                ids.Add(item.Product_Name_Android.ToString(), new string[] { GooglePlay.Name });

                //IOS
                ids.Add(item.Product_Name_IOS.ToString(), new string[] { AppleAppStore.Name });


                AddProduct(product_name_unified, type, ids);

            }
        }
    }

    /// <summary>
    /// 
    /// </summary>
    protected override void LaunchStore()
    {
#if USE_DEBUG
        if (ApplicationManager.useDebugLog)
            InAppLog("CarcaStore_Mobile::LaunchStore ");
#endif


        // We can enable ou disable the receipt validation 
        // if you want to check Android/iOS receipt set to true
        // if you just test IAP process set to false.
        ActivateReceiptValidation(true);
    }

    #region callbacks

    /// <summary>
    /// callback when Iap success
    /// </summary>
    protected override void UnlockContent(Product aProduct)
    {
#if USE_DEBUG
        if (ApplicationManager.useDebugLog)
            InAppLog("CarcaStore_Mobile::UnlockContent = " + aProduct.definition.id);
#endif
        EGameVersion version = MonoSingleton<CarcaStoreDataManager>.Instance.GetItemName((EIAP_Unified_Mobile)System.Enum.Parse(typeof(EIAP_Unified_Mobile), aProduct.definition.id, true));
        MonoSingleton<GameManager>.Instance.BuyNewContentSucess(version, true);
    }

    /// <summary>
    /// callback when Iap failed
    /// </summary>
    protected override void NoUnlockContent(Product aProduct)
    {
#if USE_DEBUG
        if (ApplicationManager.useDebugLog)
            InAppLog("CarcaStore_Mobile::NoUnlockContent = " + aProduct.definition.id);
#endif

        EGameVersion version = MonoSingleton<CarcaStoreDataManager>.Instance.GetItemName((EIAP_Unified_Mobile)System.Enum.Parse(typeof(EIAP_Unified_Mobile), aProduct.definition.id, true));
        MonoSingleton<GameManager>.Instance.BuyNewContentFail(version, true);
    }

    /// <summary>
    /// unlock items given with an account when a player is connected
    /// </summary>
    public override void CheckDefaultUnlock()
    {
#if USE_DEBUG
        if (ApplicationManager.useDebugLog)
            InAppLog("CarcaStore_Mobile::CheckDefaultUnlock");
#endif

        if (MonoSingleton<NordadexManager>.Instance.VelsavikManager.Persistence.ConnectedPlayer != null)
        {
            for (int i = 0; i < MonoSingleton<CarcaStoreDataManager>.Instance.StoreItems.Count; ++i)
            {
                if (MonoSingleton<CarcaStoreDataManager>.Instance.StoreItems[i].GiveWithVELSAVIKAccount)
                {
#if USE_DEBUG
                    if (ApplicationManager.useDebugLog)
                        InAppLog("CarcaStore_Mobile::CheckDefaultUnlock unlock " + MonoSingleton<CarcaStoreDataManager>.Instance.StoreItems[i].Item.ToString());
#endif
                    // the sucess callback not called when buy from store
                    MonoSingleton<GameManager>.Instance.BuyNewContentSucess(MonoSingleton<CarcaStoreDataManager>.Instance.StoreItems[i].Item, false);
                }
            }
        }
    }

    #endregion callbacks

    private void OnUserIsConnected()
    {
        for (int i = 0; i < MonoSingleton<CarcaStoreDataManager>.Instance.IsUnlockWithAccount.Count; ++i)
        {
            // unlock if not buy
            if (!MonoSingleton<IglooSaveGameManager>.Instance.DataIAPStore.IsBuy(MonoSingleton<CarcaStoreDataManager>.Instance.IsUnlockWithAccount[i]))
            {
                StoreItem_Mobile item = MonoSingleton<CarcaStoreDataManager>.Instance.GetItemMobile(MonoSingleton<CarcaStoreDataManager>.Instance.IsUnlockWithAccount[i]);
                UnlockContent(GetProductFromUnifiedID(item.Product_Name_Unified.ToString()));
            }
        }
    }

}
