// Stand-in for the OneSignal push SDK: init builder, ids callback with a locally made id and push token, tags. No push service is reached.
using System;
using System.Collections.Generic;

public static class OneSignal
{
    public delegate void NotificationOpened(OSNotificationOpenedResult result);
    public delegate void NotificationReceived(OSNotification notification);
    public delegate void IdsAvailableCallback(string playerID, string pushToken);

    public sealed class UnityBuilder
    {
        internal string appID;
        internal string googleProjectNumber;
        internal NotificationOpened notificationOpenedDelegate;
        internal NotificationReceived notificationReceivedDelegate;

        public UnityBuilder HandleNotificationOpened(NotificationOpened inNotificationOpenedDelegate)
        {
            notificationOpenedDelegate = inNotificationOpenedDelegate;
            return this;
        }

        public UnityBuilder HandleNotificationReceived(NotificationReceived inNotificationReceivedDelegate)
        {
            notificationReceivedDelegate = inNotificationReceivedDelegate;
            return this;
        }

        public void EndInit()
        {
            s_builder = this;
        }
    }

    private static UnityBuilder s_builder;
    private static readonly string s_playerId = Guid.NewGuid().ToString();
    private static readonly string s_pushToken = Guid.NewGuid().ToString("N");
    private static readonly Dictionary<string, string> s_tags = new Dictionary<string, string>();

    public static UnityBuilder StartInit(string appID, string googleProjectNumber = null)
    {
        return new UnityBuilder { appID = appID, googleProjectNumber = googleProjectNumber };
    }

    // The device id and the push token are made here, as a registration with the push service would hand them.
    public static void IdsAvailable(IdsAvailableCallback inIdsAvailableDelegate)
    {
        if (inIdsAvailableDelegate != null)
        {
            inIdsAvailableDelegate(s_playerId, s_pushToken);
        }
    }

    public static void SendTag(string tagName, string tagValue)
    {
        s_tags[tagName] = tagValue;
    }
}
