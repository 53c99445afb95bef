/*
 * Builds the rules-and-tutorials list once, in Awake, with one RulesNTutorialsElement per game
 * version whose store item exists and is shown. The back button returns to the main menu.
 */
using System.Linq;
using allalor.screenmanager;
using UnityEngine;
using UnityEngine.UI;

public class RulesNTutorialsScreen : BaseScreen
{
    [SerializeField]
    GameObject m_RulesNTutorialsElementPrefab;
    [SerializeField]
    Transform m_RulesNTutorialsElementParent;

    protected override void Awake()
    {
        base.Awake();
        StoreItem tmpItem = null;
		foreach (EGameVersion tmpExpansion in System.Enum.GetValues(typeof(EGameVersion)))
        {
		// Last is skipped.
		if(tmpExpansion == EGameVersion.Last)
			continue;
            tmpItem = null;

            if (tmpExpansion == EGameVersion.Classic)
            {
                // Classic gets a locally built item carrying the base-game name key.
                tmpItem = new StoreItem();
                tmpItem.TitleKey = "CARC_UI_GENERIC_EXPANSIONS_BASE_GAME_NAME";
            }
            else
            {
                tmpItem = MonoSingleton<CarcaStoreDataManager>.Instance.GetStoreItem(tmpExpansion);
            }

            if (tmpItem == null)
            {
                if (ApplicationManager.useDebugLog)
                    Debug.LogError("CreateGameScreen2::Awake store item is null");
                continue;
            }
			// Non-Classic versions that cannot be purchased or are not visible on the store are
			// left out; Classic is always listed.
			if(tmpItem.CanBePurchased == false || tmpItem.VisibleOnStore == false)
			{
				if(tmpExpansion != EGameVersion.Classic)
					continue;
			}
            GameObject tmpRulesNTutorialsElementGO = Instantiate(m_RulesNTutorialsElementPrefab);
            tmpRulesNTutorialsElementGO.GetComponent<RulesNTutorialsElement>().SetElement(tmpItem, tmpExpansion);
            tmpRulesNTutorialsElementGO.transform.SetParent(m_RulesNTutorialsElementParent);
            // Scale and position are reset after SetParent so the element fits the list layout.
            tmpRulesNTutorialsElementGO.transform.localScale = Vector3.one;
            tmpRulesNTutorialsElementGO.transform.localPosition = Vector3.zero;
        }
    }

    public void OnBackClick()
    {
        // Runs inside OnSecureClick: reports the back navigation, then shows the main menu and
        // closes this screen.
        OnSecureClick(() =>
        {
			MonoSingleton<AmplitudeManager>.Instance.ScreenDisplay(AmplitudeContext.menu, EScreen.RULES_N_TUTORIALS_SCREEN, EScreen.MAIN_MENU_SCREEN, AmplitudeNavAction.back, AmplitudeOtherAction.not_applicable);
            
            ShowScreenAndCloseCurrent(EScreen.MAIN_MENU_SCREEN, true);
        });
    }
}
