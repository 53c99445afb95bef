using System;
using System.Collections;
using System.Globalization;
using System.Text;


using UnityEngine;

#if USE_NEW_JSON
#else
using System.Collections.Generic;
#endif


public class CurrencyRateManager : MonoSingleton<CurrencyRateManager> 
{
    private double? m_LatestCurrencyRate;

    private const double DEFAULT_VALUE = 1;

    public static bool IsCurrencyRateValid
    {
        get
        {
            if (!IsInstantiated) return false;
            return (Instance.m_LatestCurrencyRate != null);
        }
    }

    

    public static double CurrencyRate
    {
        get
        {
            if (!IsInstantiated) return DEFAULT_VALUE;

            if (Instance.m_LatestCurrencyRate == null) return DEFAULT_VALUE;
            return Instance.m_LatestCurrencyRate.Value;
        }
    }



    protected override void Init()
    {
        m_LatestCurrencyRate = MonoSingleton<IglooSaveGameManager>.Instance.DataIAPStore.m_USD_CurrencyRate;
        StartCoroutine(StartFetchCurrencyRate());
    }

    protected void OnDestroy()
    {
        StopAllCoroutines();
        base.OnDestroy();
    }

    
    private IEnumerator StartFetchCurrencyRate()
    {
        yield return StartCoroutine(WaitForManagers());

        // fetch web rate if it required 
        // not if the user is connected in local (save value)
        if (MonoSingleton<ConnectionManager>.Instance.Connected)
        {
            StartCoroutine(FetchCurrencyRate());
        }
        else
        {
            MonoSingleton<GenericEventManager>.Instance.AddListener(EGlobalEvent.OnUserIsConnected, NordadexManager_OnUserIsConnected);
        }
    }

    /// <summary>
    /// Nordadexs the manager on user is connected.
    /// </summary>
    private void NordadexManager_OnUserIsConnected()
    {
        MonoSingleton<GenericEventManager>.Instance.RemoveListener(EGlobalEvent.OnUserIsConnected, NordadexManager_OnUserIsConnected);
        StartCoroutine(FetchCurrencyRate());
    }

    private IEnumerator WaitForManagers()
    {
        while (true)
        {
            // wait the app is ready ( no in boot ) and if the user is connected
            if (MonoSingleton<ApplicationManager>.Instance.IsAppBoot || !MonoSingleton<ConnectionManager>.Instance.Connected)
                yield return new WaitForSeconds(.5f);
            else
                break;
        }
    }

    private IEnumerator FetchCurrencyRate()
    {
        while (MonoSingleton<ApplicationManager>.Instance.IsAppBoot)
            yield return null;

        string currencySymbol = GetCurrencySymbol();

        if(string.IsNullOrEmpty(currencySymbol))
        {
            Debug.LogWarning("CurrencyRateManager :: FetchCurrencyRate : Cannot get currency with empty symbol");
            yield break;
        }
        if(currencySymbol == "USD")
        {
            m_LatestCurrencyRate = DEFAULT_VALUE;
            yield break;
        }

        string requestUrl = CreateRequestUrl(currencySymbol);

        WWW request = new WWW(requestUrl);
        yield return request;

        ConvertRequestToRate(request);
    }

    private string CreateRequestUrl( string currencySymbol)
    {
        StringBuilder stringBuilder = new StringBuilder();
        stringBuilder.Append("http://finance.yahoo.com/d/quotes.csv?e=.csv&f=c4l1&s=").Append(currencySymbol).Append("USD=X");

        return stringBuilder.ToString();
    }

    private void ConvertRequestToRate(WWW request)
    {
        double? rate = ConvertRequestTextToRate(request.text);

        if (rate != null)
        {
            m_LatestCurrencyRate = rate.Value;
            MonoSingleton<IglooSaveGameManager>.Instance.DataIAPStore.m_USD_CurrencyRate = m_LatestCurrencyRate.Value;
            MonoSingleton<IglooSaveGameManager>.Instance.SaveIAPStore();
        }
        else
            Debug.LogWarning("Could not fetch currency rate from Yahoo correctly");
    }

    private static string GetCurrencySymbol()
    {
        if (CarcaStoreDataManager.Instance == null)
        {
            Debug.Log("IAP manager must be instantiated to get the currency symbol");
            return null;
        }
        return CarcaStoreDataManager.Instance.GetPriceCurrencyCode();
    }

    private double? ConvertRequestTextToRate(string requestText)
    {
        if (string.IsNullOrEmpty(requestText))
            return null;

        // csv content: currency code, rate
        string[] lines = requestText.Split(',');

        if (lines == null || lines.Length < 2) return null;

        float rate;
        if (float.TryParse(lines[1], NumberStyles.Float, CultureInfo.InvariantCulture, out rate))
        {
            return (double)rate;
        }
        else
            return null;
    }




}
