/*
 * Rotates random loading tips. Each tip is a localization key made from m_RootOfKey and a number.
 * The first tip appears once localization is ready, and a new one is picked each time the timer
 * passes m_TipDuration.
 */
using TMPro;
using UnityEngine;
using UnityEngine.Serialization;
using allalor.screenmanager;
using Random = UnityEngine.Random;

public class LoadingScreen : BaseScreen
{
    [SerializeField] private AutoLocalizationTMP m_Tip;
    [SerializeField] private float m_TipDuration;
    [SerializeField] private int m_NbTips;
    /// <summary>
    /// Starts at -1, so the first pick is never turned down as a repeat.
    /// </summary>
    private int m_CurrentTipIndex = -1;
    private float m_TipChangeTimer = 0f;
    private bool m_IsTipDisplayed = false;
    [SerializeField] private string m_RootOfKey = "CARC_HUD_LOADING_SCREEN_TIP";

    protected override void Awake()
    {
        base.Awake();
        m_CurrentTipIndex = -1;
    }

    private void Start()
    {
        if (MonoSingleton<ApplicationManager>.Instance.IsLocalizationReady)
        {
            ChangeTip();
            m_IsTipDisplayed = true;
        }
        else
        {
            // The tip stays blank until localization is ready; Update then shows the first tip on
            // the first frame that it is ready.
            m_Tip.SetNewKey(string.Empty);
        }
    }

    protected override void Update()
    {
        base.Update();

        if (MonoSingleton<ApplicationManager>.Instance.IsLocalizationReady == false)
        {
            return;
        }

        if (m_IsTipDisplayed == false)
        {
            ChangeTip();
            m_IsTipDisplayed = true;
        }

        m_TipChangeTimer += Time.deltaTime;
        // ChangeTip resets the timer to zero, so tips change about once per m_TipDuration seconds.
        if (m_TipChangeTimer > m_TipDuration)
        {
            ChangeTip();
        }
    }

    private void ChangeTip()
    {
        int index = m_CurrentTipIndex;
        bool ok = false;

        do
        {
            ok = true;
            // The integer Random.Range excludes its maximum, so m_NbTips of 30 gives indices 1 to
            // 29. The loop picks again until an index passes every check.
            index = Random.Range(1, m_NbTips);
            if (index == m_CurrentTipIndex)
            {
                ok = false;
            }
            // Tip 16 is offered only when the InnsAndCathedrals purchase is owned, and tip 22 is
            // never offered on mobile.
            if (index == 16 && !MonoSingleton<IglooSaveGameManager>.Instance.DataIAPStore.IsBuy(EGameVersion.InnsAndCathedrals))
            {
                ok = false;
            }
            if (Application.isMobilePlatform && index == 22)
            {
                ok = false;
            }
        } while (!ok);

        m_CurrentTipIndex = index;
        // Index 7 gives the key m_RootOfKey followed by "7".
        m_Tip.SetNewKey(m_RootOfKey + m_CurrentTipIndex, ELocalizationSections.ESections.UI_HUD);
        m_TipChangeTimer = 0f;
    }
}
