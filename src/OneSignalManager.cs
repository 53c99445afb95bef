/*
 * Sets up OneSignal push notifications when the singleton initializes, registering handlers that
 * only log opened and received notifications. It also keeps the device push token once the service
 * reports it, and SetTag attaches a user value to the device.
 */
using UnityEngine;
using UnityEngine.UI;

public class OneSignalManager : MonoSingleton<OneSignalManager>
{ 
 	/// <summary>
 	/// Stays null until the IdsAvailable callback reports a non-null token, then holds that token's
 	/// UTF-8 bytes; static, so it is shared across instances.
 	/// </summary>
 	public static byte[] m_pushToken;

	private static OneSignal.NotificationOpened m_OnNotificationOpened;
    private static OneSignal.NotificationReceived m_OnNotificationReceived;
	private static OneSignal.IdsAvailableCallback m_OnIdsAvailableHandler;

    protected override void Init (){
	    Debug.Log("OneSignalManager::Init");
        OneSignal.StartInit("YOUR_ONESIGNAL_APP_ID", "YOUR_GOOGLE_PROJECT_NUMBER")
                .HandleNotificationOpened(HandleNotificationOpened)
                .HandleNotificationReceived(HandleNotificationReceived)
                .EndInit ();		
        OneSignal.IdsAvailable((userId, pushToken) =>
       { 
		  // A null token is skipped, so a token stored earlier is kept.
		  if (pushToken != null)
		  {
				m_pushToken = System.Text.Encoding.UTF8.GetBytes (pushToken);
				Debug.Log ("OneSignalManager::Start new push token " + pushToken);
		  }
       });
	}
	public void SetTag(string aUser)
	{
		OneSignal.SendTag("user_tag", aUser);
	}
    private static void HandleNotificationOpened(OSNotificationOpenedResult aResult)
    {
		Debug.Log ("OneSignalManager::HandleNotificationOpened payload: " + aResult.notification.payload.body);
		Debug.Log ("OneSignalManager::HandleNotificationOpened actionID: " + aResult.action.actionID);
    }
    private static void HandleNotificationReceived(OSNotification aResult)
	{
		Debug.Log ("OneSignalManager::HandleNotificationReceived payload: " + aResult.payload.body);
	}
}
