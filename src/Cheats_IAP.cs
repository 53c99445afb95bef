/*
 * Cheat-menu entries for testing expansion purchases. Each grant entry calls
 * GameManager.BuyNewContentSucess with one EGameVersion and true. The reset entry clears the
 * stored Android, iOS and Steam purchase flags in the IAP store data. It then saves that data.
 */
using Allalor.Igloo.CheatManager;
using UnityEngine;

public class Cheats_IAP
{
    [Cheat("InApp Purchase", "Abbot", false)]
    public static void TriggerIAPAbbot()
    {
        GameManager.Instance.BuyNewContentSucess(EGameVersion.Abbot, true);
    }

    [Cheat("InApp Purchase", "River", false)]
    public static void TriggerIAPRiver()
    {
        GameManager.Instance.BuyNewContentSucess(EGameVersion.River, true);
    }

    [Cheat("InApp Purchase", "Inns N Cath", false)]
    public static void TriggerIAPInnsNCath()
    {
        GameManager.Instance.BuyNewContentSucess(EGameVersion.InnsAndCathedrals, true);
    }

    /// <summary>
    /// Assigns flags on the in-memory DataIAPStore object only. Nothing is persisted until
    /// SaveIAPStore runs, so that call must stay after the assignments.
    /// </summary>
    [Cheat("InApp Purchase", "Delete IAP", false)]
    public static void TriggerIAPReset()
    {
        IglooSaveGameManager.Instance.DataIAPStore.m_Android_Buy_Abbot = false;
        IglooSaveGameManager.Instance.DataIAPStore.m_IOS_Buy_Abbot = false;
        IglooSaveGameManager.Instance.DataIAPStore.m_Android_Buy_River = false;
        IglooSaveGameManager.Instance.DataIAPStore.m_IOS_Buy_River = false;
        IglooSaveGameManager.Instance.DataIAPStore.m_Android_Buy_InnsNCath = false;
        IglooSaveGameManager.Instance.DataIAPStore.m_IOS_Buy_InnsNCath = false;
        IglooSaveGameManager.Instance.DataIAPStore.m_Android_Buy_TradersNBuilders = false;
        IglooSaveGameManager.Instance.DataIAPStore.m_IOS_Buy_TradersNBuilders = false;
        IglooSaveGameManager.Instance.DataIAPStore.m_Android_Buy_PrincessNDrangon = false;
        IglooSaveGameManager.Instance.DataIAPStore.m_IOS_Buy_PrincessNDrangon = false;
        IglooSaveGameManager.Instance.DataIAPStore.m_Steam_Buy_Abbot = false;
        IglooSaveGameManager.Instance.DataIAPStore.m_Steam_Buy_River = false;
        IglooSaveGameManager.Instance.DataIAPStore.m_Steam_Buy_InnsNCath = false;
        IglooSaveGameManager.Instance.DataIAPStore.m_IOS_Buy_TradersNBuilders = false;
        IglooSaveGameManager.Instance.DataIAPStore.m_Steam_Buy_PrincessNDrangon = false;
        IglooSaveGameManager.Instance.SaveIAPStore();
    }
}
