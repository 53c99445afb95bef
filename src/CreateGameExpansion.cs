/*
 * Drives one expansion entry on the game setup screen. The entry has an info toggle in a shared
 * group, which tells the parent screen which expansion to describe, and an activation slider whose
 * state shows through the "Active" and "Locked" animator flags. SetScreenInfo fills the entry and
 * must run first, because the other methods use the expansion id and parent it stores. Selecting
 * or deselecting adds or removes the expansion on the game filter screen when that screen exists,
 * and otherwise on the current game info.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class CreateGameExpansion : MonoBehaviour
{
    #region Show In Inspector Elements

    [Header("ExpansionInfo")]
    [SerializeField]
    private Toggle m_InfoToggle;
    [Header("ExpansionActivation")]
    [SerializeField]
    private Slider m_ActivationSlider;
    [SerializeField]
    private Animator m_ActivationAnimator;

    #endregion
    #region Attributes
    public TextMeshProUGUI m_ExpNameText;
    public Image m_ShieldImage;

    private bool m_Selected = false;

    private EGameVersion m_GameVersion;

    private CreateGameScreen2 m_ParentScreen2;

    #endregion
    #region Accessors

    public EGameVersion Expansion
    {
        get { return m_GameVersion; }
    }
    #endregion
    #region functions

    /// <summary>
    /// Expansions not yet bought are locked and cannot be toggled. Bought ones saved as selected in
    /// the game preferences are selected through OnSelectClick, which also registers them and plays
    /// the click sound. The rest show as inactive.
    /// </summary>
    public void SetScreenInfo(CreateGameScreen2 aParent, StoreItem aExpData, ToggleGroup aToggleGroup)
    {
        m_ParentScreen2 = aParent;

        m_GameVersion = aExpData.Item;

        m_ExpNameText.gameObject.GetComponent<AutoLocalizationTMP>().SetNewKey(aExpData.TitleKey, ELocalizationSections.ESections.UI_HUD);

        m_ShieldImage.sprite = aExpData.Logo;

        m_Selected = false;

        IAPStoreData shopData = MonoSingleton<IglooSaveGameManager>.Instance.DataIAPStore;

        m_InfoToggle.group = aToggleGroup;

        if (!shopData.IsBuy(m_GameVersion))
        {
            m_ActivationSlider.interactable = false;
            m_ActivationAnimator.SetBool("Locked", true);
        }
        else if (MonoSingleton<IglooSaveGameManager>.Instance.DataGamePrefs.m_ExpansionsSelected.Contains((int)m_GameVersion))
        {
            OnSelectClick();
        }
        else
        {
            m_ActivationAnimator.SetBool("Active", false);
        }

        // Turns on the info toggle for the expansion the parent currently has chosen.
        if ( m_GameVersion == aParent.m_ExpansionSelected)
        {
            m_InfoToggle.isOn = true;
        }
    }

    public void OnSelectClick()
    {
        SetSelectClick(!m_Selected);
    }

    /// <summary>
    /// Sets the state, plays the click sound and pushes the change to the game filter screen if it
    /// exists, otherwise to the game info.
    /// </summary>
    public void SetSelectClick(bool aSelected)
    {
        m_Selected = aSelected;

        MonoSingleton<SoundManager>.Instance.PlaySound(ESFXs.Click);

        if (!aSelected)
        {
            m_ActivationAnimator.SetBool("Active", false);
            if( MonoSingleton<allalor.screenmanager.ScreenManager>.Instance.ScreenExist(EScreen.GameFilterScreen))
            {
                ((GameFilterScreen)MonoSingleton<allalor.screenmanager.ScreenManager>.Instance.GetScreen(EScreen.GameFilterScreen)).OnSelectExpansion( m_GameVersion, false);
            }
            else
            {
                MonoSingleton<GameManager>.Instance.GameInfo.RemoveExpansion(m_GameVersion);
            }
        }
        else
        {
            m_ActivationAnimator.SetBool("Active", true);
            if (MonoSingleton<allalor.screenmanager.ScreenManager>.Instance.ScreenExist(EScreen.GameFilterScreen))
            {
                ((GameFilterScreen)MonoSingleton<allalor.screenmanager.ScreenManager>.Instance.GetScreen(EScreen.GameFilterScreen)).OnSelectExpansion(m_GameVersion, true);
            }
            else
            {
                MonoSingleton<GameManager>.Instance.GameInfo.AddExpansion(m_GameVersion);
            }
        }
    }

    public void OnInfoClick(bool aValue)
    {
        if(m_ParentScreen2 != null)
        {
            m_ParentScreen2.OnSelectExpansionInfo(m_GameVersion);
        }

        MonoSingleton<SoundManager>.Instance.PlaySound(ESFXs.Click);
    }

    /// <summary>
    /// Syncs only the animator with m_Selected; ResetStatus clears the flag the same way without
    /// removing the expansion from the game info or the filter screen.
    /// </summary>
    public void RefreshActiveStatus()
    {
        m_ActivationAnimator.SetBool("Active", m_Selected);
    }

    public void ResetStatus()
    {
        m_Selected = false;
        RefreshActiveStatus();
    }
    #endregion
}
