/*
 * Shows and edits the game settings. Start copies the saved settings from the save manager
 * singleton into private fields, then pushes them into the sliders, the language buttons and the
 * quality label. The UI callbacks then change those fields and sliders: volume goes straight to
 * SoundManager and language goes to the localization interface. OnBackClick hands the slider
 * values and the fields to SettingChange and SaveSettings, then returns to the main screen. Two
 * flags guard the flow: m_IsInit stops the toggle handlers from reacting while Start sets up the
 * sliders, and m_IsChangingQuality blocks leaving while the quality coroutine runs.
 */
using System.Collections;
using allalor.screenmanager;
using UnityEngine;
using UnityEngine.UI;

public class SettingScreen : BaseScreen
{
	/// <summary>
	/// The order matches the integer cases that OnSelectLanguage maps to language names.
	/// </summary>
	public enum ELanguage
	{
		English,
		French,
		Italian,
		German,
		Spanish
	}

	/// <summary>
	/// The order matches the labels SetQualityText chooses for levels 0, 1 and 2.
	/// </summary>
	public enum EQuality
	{
		LOW,
		MEDIUM,
		HIGH
	}

	public GameObject m_NotifTooltipObj;

	public GameObject m_SpeedUpAnimTooltipObj;

	public GameObject m_QualityButton;

	public Vector3 m_NotifOffset;

	public Vector3 m_SpeedUpAnimOffset;

	public Slider m_MeepleBounceSlider;

	public Slider m_SpeedUpAnim;

	public Slider m_MusicSlider;

	public Slider m_SFXSlider;

	public ButtonAnimator[] m_LanguageAnimator;

	public ButtonAnimator[] m_LanguageAnimatorMobile;

	public AutoLocalizationTMP m_QualityTextBtn;
	
	public GameObject m_LanguagesPC;
	public GameObject m_LanguagesMobiles;

	private float m_MusicVolume;

	private float m_SFXVolume;

	private int m_Language;

	private bool m_Notification;

	private bool m_FullInGameAnimation;

	private int m_Quality;

	private bool m_ShowQualitySettingButton = true;

	/// <summary>
	/// Stays false while Start runs, so any toggle callbacks fired by setting slider values there
	/// do not invert the loaded flags.
	/// </summary>
	private bool m_IsInit;

	private bool m_MeepleBounce;

	/// <summary>
	/// Set by a quality click and cleared at the end of DoChangeQuality; while it is set,
	/// OnBackClick returns without doing anything.
	/// </summary>
	private bool m_IsChangingQuality;

	private void Start()
	{
		m_ShowQualitySettingButton = true;
		
		// Only one of the two language button groups is shown, chosen by the same flag
		// OnSelectLanguage uses to pick its animator array.
		m_LanguagesPC.SetActive(m_ShowQualitySettingButton);
		m_LanguagesMobiles.SetActive(!m_ShowQualitySettingButton);

		m_IsInit = false;
		m_MusicVolume = MonoSingleton<IglooSaveGameManager>.Instance.DataSettings.m_MusicVolume;
		m_SFXVolume = MonoSingleton<IglooSaveGameManager>.Instance.DataSettings.m_SFXVolume;
		m_Language = MonoSingleton<IglooSaveGameManager>.Instance.DataSettings.m_Language;
		m_Notification = MonoSingleton<IglooSaveGameManager>.Instance.DataSettings.m_Notification;
		m_FullInGameAnimation = MonoSingleton<IglooSaveGameManager>.Instance.DataSettings.m_FullInGameAnim;
		m_MeepleBounce = MonoSingleton<IglooSaveGameManager>.Instance.DataSettings.m_MeepleBounce;
		m_Quality = QualitySettings.GetQualityLevel();
		OnSelectLanguage(m_Language);
		// Stored volumes are fractions, which are rounded to whole percent: 0.734 becomes 73, so
		// the slider and SoundManager both get 0.73.
		SetVolume(m_MusicSlider, Mathf.RoundToInt(m_MusicVolume * 100f), aMusic: true);
		SetVolume(m_SFXSlider, Mathf.RoundToInt(m_SFXVolume * 100f), aMusic: false);
		// The boolean settings are shown as sliders set to 0 or 1.
		m_MeepleBounceSlider.value = ((!m_MeepleBounce) ? 0f : 1f);
		m_SpeedUpAnim.value = ((!m_FullInGameAnimation) ? 0f : 1f);
		SetQualityText();
		m_IsInit = true;
	}

	public void OnBackClick()
	{
		if (m_IsChangingQuality)
		{
			return;
		}
		// Volumes are saved from the sliders, not from m_MusicVolume or m_SFXVolume, which are
		// only read in Start.
		OnSecureClick(delegate
		{
			MonoSingleton<AmplitudeManager>.Instance.ScreenDisplay(AmplitudeContext.menu, EScreen.SettingScreen, EScreen.Main, AmplitudeNavAction.back, AmplitudeOtherAction.not_applicable);
			MonoSingleton<AmplitudeManager>.Instance.SettingChange(m_MusicSlider.value, m_SFXSlider.value, m_FullInGameAnimation, m_Notification, m_Language, m_Quality, m_MeepleBounce);
			MonoSingleton<IglooSaveGameManager>.Instance.SaveSettings(m_MusicSlider.value, m_SFXSlider.value, m_FullInGameAnimation, m_Notification, m_Language, m_Quality, m_MeepleBounce);
			ShowScreenAndCloseCurrent(EScreen.Main, EScreen.GameSelectionScreen);
		});
	}

	public void OnSelectLanguage(int aLanguage)
	{
		if (m_ShowQualitySettingButton)
		{
			// Only the button whose index equals aLanguage ends up selected, and an out-of-range
			// index selects none.
			for (int i = 0; i < m_LanguageAnimator.Length; i++)
			{
				m_LanguageAnimator[i].Selected = aLanguage == i;
			}
		}
		else
		{
			for (int j = 0; j < m_LanguageAnimatorMobile.Length; j++)
			{
				m_LanguageAnimatorMobile[j].Selected = aLanguage == j;
			}
		}
		// An index outside 0 to 4 matches no case and leaves aLanguage2 as it was initialised.
		string aLanguage2 = string.Empty;
		switch (aLanguage)
		{
		case 0:
			aLanguage2 = "English";
			break;
		case 1:
			aLanguage2 = "French";
			break;
		case 2:
			aLanguage2 = "Italian";
			break;
		case 3:
			aLanguage2 = "German";
			break;
		case 4:
			aLanguage2 = "Spanish";
			break;
		}
		LorvaTor.Localization.LocalizationInterface.Language = aLanguage2;
		m_Language = aLanguage;
	}

	public void OnMusicVolumePlusClick()
	{
		// Steps by a tenth, and the Slider clamps the result to its own range.
		m_MusicSlider.value += 0.1f;
	}

	public void OnMusicVolumeMinusClick()
	{
		m_MusicSlider.value -= 0.1f;
	}

	public void OnMusicVolumeSliderChanged()
	{
		// Snaps the slider to a whole percent before it is applied, so 0.456 becomes 46 and then
		// 0.46.
		SetVolume(m_MusicSlider, Mathf.RoundToInt(Mathf.RoundToInt(m_MusicSlider.value * 100f)), aMusic: true);
	}

	public void OnSFXVolumePlusClick()
	{
		m_SFXSlider.value += 0.1f;
	}

	public void OnSFXVolumeMinusClick()
	{
		m_SFXSlider.value -= 0.1f;
	}

	public void OnSFXVolumeSliderChanged()
	{
		SetVolume(m_SFXSlider, Mathf.RoundToInt(Mathf.RoundToInt(m_SFXSlider.value * 100f)), aMusic: false);
	}

	public void OnNotifSliderChanged()
	{
		if (m_IsInit)
		{
			// The flag is flipped rather than read from the slider, so each call after init counts
			// as one toggle.
			m_Notification = !m_Notification;
		}
	}

	public void OnSpeedUpChanged()
	{
		if (m_IsInit)
		{
			m_FullInGameAnimation = !m_FullInGameAnimation;
		}
	}

	public void OnNotifTooltipClick()
	{
		(MonoSingleton<ScreenManager>.Instance.AttachScreen(EScreen.TooltipScreen) as TooltipScreen).SetInfo(this, m_NotifTooltipObj.transform, m_NotifOffset, LocalizationUtil.LocalizeString(ELocalizationSection.UI_HUD, "CARC_UI_OPTIONS_SCREEN_NOTIFICATION_LABEL"), LocalizationUtil.LocalizeString(ELocalizationSection.UI_HUD, "CARC_UI_OPTIONS_SCREEN_NOTIFICATION_MESSAGE"));
	}

	public void OnMeepleBounceSliderChanged()
	{
		if (m_IsInit)
		{
			m_MeepleBounce = !m_MeepleBounce;
		}
	}

	public void OnMeepleBounceTooltipClick()
	{
		(MonoSingleton<ScreenManager>.Instance.AttachScreen(EScreen.TooltipScreen) as TooltipScreen).SetInfo(this, m_NotifTooltipObj.transform, m_NotifOffset, LocalizationUtil.LocalizeString(ELocalizationSection.UI_HUD, "CARC_UI_OPTION_SCREEN_MEEPLE_HIGHLIGHT_TITLE"), LocalizationUtil.LocalizeString(ELocalizationSection.UI_HUD, "CARC_UI_OPTION_SCREEN_MEEPLE_HIGHLIGHT_DESC"));
	}

	public void OnSpeedUpTooltipClick()
	{
		(MonoSingleton<ScreenManager>.Instance.AttachScreen(EScreen.TooltipScreen) as TooltipScreen).SetInfo(this, m_SpeedUpAnimTooltipObj.transform, m_SpeedUpAnimOffset, LocalizationUtil.LocalizeString(ELocalizationSection.UI_HUD, "CARC_UI_OPTIONS_SCREEN_ANIMATIONSPEED_LABEL"), LocalizationUtil.LocalizeString(ELocalizationSection.UI_HUD, "CARC_UI_OPTIONS_ANIMATIONSPSEED_MESSAGE"));
	}

	public void OnQualityClick()
	{
		if (!m_IsChangingQuality)
		{
			m_IsChangingQuality = true;
		}
		StartCoroutine(DoChangeQuality());
	}

	private IEnumerator DoChangeQuality()
	{
		// The button stays disabled for the whole cycle. The level goes up by one and wraps past
		// the platform maximum: on desktop 0, 1, 2, 0; on mobile 0, 1, 0.
		m_QualityButton.GetComponent<Button>().interactable = false;
		yield return null;
		int quality = QualitySettings.GetQualityLevel();
		quality++;
		int maxQualityLevel = (Application.isMobilePlatform ? 1 : 2);
		if (quality > maxQualityLevel)
		{
			quality = 0;
		}
		yield return null;
		m_Quality = quality;
		QualitySettings.SetQualityLevel(quality);
		yield return new WaitForSeconds(0.5f);
		if (Application.isMobilePlatform)
		{
			// On mobile, anti-aliasing and vsync are forced off after the new level has been
			// applied.
			QualitySettings.antiAliasing = 0;
			QualitySettings.vSyncCount = 0;
			yield return new WaitForSeconds(0.5f);
		}
		SetQualityText();
		m_IsChangingQuality = false;
		m_QualityButton.GetComponent<Button>().interactable = true;
	}

	private void SetQualityText()
	{
		int qualityLevel = QualitySettings.GetQualityLevel();
		// On mobile the level is shifted by one, so levels 0 and 1 show the normal and high
		// labels. On desktop, 0, 1 and 2 show low, normal and high, and anything higher falls to
		// high.
		if (Application.isMobilePlatform)
		{
			qualityLevel++;
		}
		switch (qualityLevel)
		{
		case 0:
			m_QualityTextBtn.SetNewKey(ELocalizationSections.UI_HUD.CARC_UI_OPTIONS_SCREEN_QUALITY_LOW.ToString());
			break;
		case 1:
			m_QualityTextBtn.SetNewKey(ELocalizationSections.UI_HUD.CARC_UI_OPTIONS_SCREEN_NORMAL.ToString());
			break;
		default:
			m_QualityTextBtn.SetNewKey(ELocalizationSections.UI_HUD.CARC_UI_OPTIONS_SCREEN_QUALITY_HIGH.ToString());
			break;
		}
	}

	private void SetVolume(Slider aSlider, int aVolume, bool aMusic)
	{
		// The value sent to SoundManager is read back from the slider, so it is whatever the
		// Slider stored after clamping.
		aSlider.value = (float)aVolume / 100f;
		if (aMusic)
		{
			MonoSingleton<SoundManager>.Instance.SetMusicVolume(aSlider.value);
		}
		else
		{
			MonoSingleton<SoundManager>.Instance.SetSoundVolume(aSlider.value);
		}
	}
}
