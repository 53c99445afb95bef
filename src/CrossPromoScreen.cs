/*
 * Reports the cross-promo opening to analytics. Then a coroutine waits frame by frame until the
 * cross-promo logic reports Connected, and only then shows the more-games popup.
 */
using System.Collections;
using allalor.screenmanager;
using RentaBex.CrossPromo.Plugin.Logic;
using RentaBex.CrossPromo.Plugin.View;

public class CrossPromoScreen : BaseScreen {
	
	public CrossPromoView m_CrossPromoView;
	
	private IEnumerator Start () 
	{
		MonoSingleton<AmplitudeManager>.Instance.CrossPromoOpened();
		while(m_CrossPromoView.CrossPromoLogic.ConnectionStatus != CrossPromoLogic.RestAPIConnectionStatus.Connected)
		{
			yield return null;
		}
		
		m_CrossPromoView.ShowMoreGamesPopup();
	}
}
