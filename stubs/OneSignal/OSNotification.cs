// Stand-in for the OneSignal push SDK: the notification types handed to the handlers.
public class OSNotificationPayload
{
    public string body;
}

public class OSNotification
{
    public OSNotificationPayload payload = new OSNotificationPayload();
}

public class OSNotificationAction
{
    public string actionID;
}

public class OSNotificationOpenedResult
{
    public OSNotificationAction action = new OSNotificationAction();
    public OSNotification notification = new OSNotification();
}
