using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

#if UNITY_EDITOR 
using UnityEditor;
#endif



public class CarcaStoreDataManager : MonoSingleton<CarcaStoreDataManager>
{
    #region property

    [Header("_DEFAULT____________________________________________________________________________________________")]
    [Tooltip("selected by default on shop")]
    ///// <summary>
    ///// the product setted by default to the shop ( Store.prefab StoreFrame item )
    ///// </summary>
    public EGameVersion DefaultMobileItem;

    [Header("_FORCE  EXPANSION UNLOCK______________________________________________________________________________")]
    ///// <summary>
    ///// off is default
    ///// </summary>
    public bool UseForceExpansionUnlock;
    public List<EGameVersion> ForceExpansionUnlock;

    [Header("_UNLOCK____________________________________________________________________________________________")]
    ///// <summary>
    ///// item that is give to player when he is connected to an account
    ///// example :Traders and builder  Princess and dragon
    ///// </summary>
    public List<EGameVersion> IsUnlockWithAccount;

    [Header("_MOBILE____________________________________________________________________________________________")]
    // IOS / Android
    /// <summary>
    /// all allowed store item configuration
    /// </summary>
    [SerializeField]
    private List<StoreItem_Mobile> MobileStoreItems;


    [Header("_STEAM____________________________________________________________________________________________")]
    /// <summary>
    /// all allowed store item configuration
    /// </summary>
    [SerializeField]
    private List<StoreItem_Steam> SteamStoreItems;

    /// <summary>
    /// the cache store items
    /// </summary>
    List<StoreItem> m_StoreItems;

    public List<StoreItem> StoreItems
    {
        get
        {
            if (m_StoreItems.Count <= 0)
            {
                InitCacheStoreItems();
            }

            return m_StoreItems;
        }
    }

    #endregion property


    #region mb include

    /// <summary>
    /// initialize gui label list
    /// </summary>
    protected override void Init()
    {
        m_StoreItems = new List<StoreItem>();
        InitCacheStoreItems();
    }

    /// <summary>
    /// Raises the destroy event.
    /// clean lists
    /// </summary>
    protected override void OnDestroy()
    {
        base.OnDestroy();
        m_StoreItems.Clear();
    }

    /// <summary>
    /// WaitAllManagerIsReady.
    /// <returns>WaitAllManagerIsReady.</returns>
    /// </summary>
    protected override IEnumerator WaitAllManagerIsReady()
    {
        yield return base.WaitAllManagerIsReady();
    }

    #endregion mb include

    /// <summary>
    /// cache all store items to non double iteration
    /// </summary>
    private void InitCacheStoreItems()
    {
        if (m_StoreItems == null)
            m_StoreItems = new List<StoreItem>();

        if (m_StoreItems.Count <= 0)
        {
            for (int i = 0; i < MobileStoreItems.Count; i++) // Carca product
            {
                m_StoreItems.Add(MobileStoreItems[i]);
            }
        }
    }

    /// <summary>
    /// Gets the item.
    /// </summary>
    /// <returns>The item.</returns>
    /// <param name="aItem">Item.</param>
    public StoreItem GetStoreItem(EGameVersion aItem)
    {
        for (int i = 0; i < MobileStoreItems.Count; i++) // Carca product
        {
            if (MobileStoreItems[i].Item == aItem)
                return MobileStoreItems[i];
        }

        Debug.LogError("StoreConfiguration::GetStoreItem no found Store Item " + aItem.ToString());
        return null;
    }

    public StoreItem_Mobile GetItemMobile(EGameVersion aItem)
    {
        return (StoreItem_Mobile)GetStoreItem(aItem);
    }

    public StoreItem_Steam GetItemSteam(EGameVersion aItem)
    {
        return SteamStoreItems.Find(s => s.Item == aItem);
    }

    public string GetPriceCurrencyCode()
    {
        if (MobileStoreItems != null && MobileStoreItems.Count >= 1)
        {
            StoreItem_Mobile item = (StoreItem_Mobile)GetItemMobile(MobileStoreItems[0].Item);

            string product_name_unified = item.Product_Name_Unified.ToString();

            UnityEngine.Purchasing.Product product = InAppPurchase.InAppStore.Instance.GetProductFromUnifiedID(product_name_unified);

            if (product != null)
            {
                return product.metadata.isoCurrencyCode;
            }
        }

        return string.Empty;
    }

    /// <summary>
    /// convert the store eName to expansion game name
    /// </summary>
    /// <param name="aUnifiedName"></param>
    /// <returns></returns>
    public EGameVersion GetItemName(EIAP_Unified_Mobile aUnifiedName)
    {
        for (int i = 0; i < MobileStoreItems.Count; i++) // Carca product
        {
            if (MobileStoreItems[i].Product_Name_Unified == aUnifiedName)
                return MobileStoreItems[i].Item;
        }

        Debug.LogError("StoreConfiguration::GetItemName no found Item name " + aUnifiedName.ToString());
        return EGameVersion.Classic;
    }

    /// <summary>
    /// Determines whether this instance is visible on store the specified aItem.
    /// </summary>
    /// <returns><c>true</c> if this instance is visible on store the specified aItem; otherwise, <c>false</c>.</returns>
    /// <param name="aItem">A item.</param>
    public bool IsVisibleOnStore(EGameVersion aItem)
    {
        for (int i = 0; i < MobileStoreItems.Count; i++) // Carca product
        {
            if (MobileStoreItems[i].Item == aItem)
                return MobileStoreItems[i].VisibleOnStore;
        }
        return false;
    }
}
