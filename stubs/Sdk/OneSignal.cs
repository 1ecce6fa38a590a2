// Stand-in for the OneSignal push SDK (global OneSignal): the init chain completes and reports a
// device id made up once per run; nothing is sent and no notification arrives.
using System;

/// <summary>
/// Mimics the OneSignal SDK's notification types, init builder and id callback.
/// </summary>
public class OSNotificationPayload
{
    public string title;
    public string body;
}

public class OSNotification
{
    public OSNotificationPayload payload;
}

public class OSNotificationOpenedResult
{
}

public class OneSignal
{
    public enum OSInFocusDisplayOption
    {
        Notification
    }

    public delegate void NotificationReceived(OSNotification notification);
    public delegate void NotificationOpened(OSNotificationOpenedResult result);
    public delegate void IdsAvailableCallback(string playerID, string pushToken);

    public class UnityBuilder
    {
        /// <summary>
        /// Drops the delegate, unlike the real SDK, which calls it when a notification arrives.
        /// </summary>
        public UnityBuilder HandleNotificationReceived(NotificationReceived inNotificationReceivedDelegate)
        {
            return this;
        }

        public UnityBuilder HandleNotificationOpened(NotificationOpened inNotificationOpenedDelegate)
        {
            return this;
        }

        public void EndInit()
        {
        }
    }

    static readonly string deviceId = Guid.NewGuid().ToString();
    static readonly string pushToken = Guid.NewGuid().ToString("N");

    public static OSInFocusDisplayOption inFocusDisplayType;

    public static UnityBuilder StartInit(string appID)
    {
        return new UnityBuilder();
    }

    public static void RegisterForPushNotifications()
    {
    }

    public static void IdsAvailable(IdsAvailableCallback inIdsAvailableDelegate)
    {
        inIdsAvailableDelegate(deviceId, pushToken);
    }
}
