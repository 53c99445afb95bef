/*
 * Fills one entry of the rules-and-tutorials list from a StoreItem and a game version. Its buttons
 * open the matching rules screen or, for the two versions that have tutorials, ask for
 * confirmation before loading a tutorial.
 */
using allalor.screenmanager;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class RulesNTutorialsElement : MonoBehaviour
{
    public TextMeshProUGUI m_ExpNameText;
    public Image m_ShieldImage;

    public Button m_RulesButton;
    public Button m_TutorialButton;

	EGameVersion m_Expansion;

    public void SetElement(StoreItem aExpData, EGameVersion expansion)
    {
        // The title comes from the item's TitleKey, looked up in the UI_HUD section.
        m_ExpNameText.gameObject.GetComponent<AutoLocalizationTMP>().SetNewKey(aExpData.TitleKey, ELocalizationSections.ESections.UI_HUD);
        // Without a logo, the image keeps the sprite set on the prefab.
        if (aExpData.Logo != null)
        {
            m_ShieldImage.sprite = aExpData.Logo;
        }

		m_Expansion = expansion;

        // The tutorial button is shown for Classic and InnsAndCathedrals and hidden for Abbot,
        // River and TradersAndBuilders.
        switch (expansion)
        {
        case EGameVersion.Classic:
		case EGameVersion.InnsAndCathedrals:
            m_TutorialButton.gameObject.SetActive(true);
            break;

		case EGameVersion.Abbot:
		case EGameVersion.River:
		case EGameVersion.TradersAndBuilders:
            m_TutorialButton.gameObject.SetActive(false);
            break;

        // Other versions leave the tutorial button in its prefab state.
        default:
            break;
        }
    }

    public void OnRulesClick()
    {
        RuleScreenInfos screenInfos = new RuleScreenInfos();
		// Maps the version to its rules type. Classic and every unlisted version fall back to
		// MainRules.
		switch (m_Expansion)
		{
			case EGameVersion.Abbot:
				screenInfos.m_ExpansionOpen = ERulesType.AbbotRules;
				break;
			case EGameVersion.River:
				screenInfos.m_ExpansionOpen = ERulesType.RiverRules;
				break;
			case EGameVersion.InnsAndCathedrals:
				screenInfos.m_ExpansionOpen = ERulesType.InnsCathRules;
				break;
			case EGameVersion.TradersAndBuilders:
				screenInfos.m_ExpansionOpen = ERulesType.TradersBuildersRules;
				break;
			default:
				screenInfos.m_ExpansionOpen = ERulesType.MainRules;
				break;
		}
        screenInfos.m_JustCloseScreen = true;
        // The list screen is removed before the rule screen is attached with EScreen.NONE.
        MonoSingleton<ScreenManager>.Instance.RemoveScreen(EScreen.RULES_N_TUTORIALS_SCREEN);
        MonoSingleton<ScreenManager>.Instance.AttachScreen(EScreen.RULE_SCREEN, EScreen.NONE, screenInfos, true);
    }

    public void OnTutorialClick()
    {
		// Other versions do nothing here; SetElement hides their tutorial button.
		if(m_Expansion == EGameVersion.Classic || m_Expansion == EGameVersion.InnsAndCathedrals)
		{
	        GenericPopup.Show("CARC_UI_GENERIC_TUTORIAL_POPUP_DESC", ELocalizationSection.UI_HUD, "CARC_UI_GENERIC_TUTORIAL_POPUP_TITLE", 
	        	ELocalizationSection.UI_HUD, GenericPopup.EPopupButtons.YesNo, result =>
	            {
	                if (result == GenericPopup.EPopupResult.Button1)
	                {
						MonoSingleton<AmplitudeManager>.Instance.ScreenDisplay(AmplitudeContext.menu, AmplitudeScreen.TutorialConfirmationPopup, EScreen.GAME_SCREEN, AmplitudeNavAction.yes, AmplitudeOtherAction.not_applicable);


						// Button1 is Yes. Classic loads LoadTuto and InnsAndCathedrals loads
						// LHTuto.
						if(m_Expansion == EGameVersion.Classic)
					    	MonoSingleton<GameManager>.Instance.LoadTuto();
		                else
		                    MonoSingleton<GameManager>.Instance.LoadLHTuto();
	                }else
	                {
						MonoSingleton<AmplitudeManager>.Instance.ScreenDisplay(AmplitudeContext.menu, AmplitudeScreen.TutorialConfirmationPopup, EScreen.MAIN_MENU_SCREEN, AmplitudeNavAction.no, AmplitudeOtherAction.not_applicable);
	                }
	            });
		}
    }

}
