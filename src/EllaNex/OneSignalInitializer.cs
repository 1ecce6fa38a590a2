/*
 * Initializes the OneSignal push SDK in Start with the serialized key and wires up handlers for
 * received and opened notifications. It makes in-focus notifications display as notifications and
 * registers for push. When IDs become available, it stores the player ID in a static field so
 * other code can read it. Received notifications are forwarded as title and body through the
 * static OnNotificationReceived event.
 */
using UnityEngine;
using System;

namespace EllaNex
{
    public class OneSignalInitializer : MonoBehaviour
    {
        [SerializeField] private string key;

        public static string playerDeviceID = string.Empty;

        public delegate void ReceivedNotification(string title, string text);
        public static event ReceivedNotification OnNotificationReceived;

        void Start()
        {
            Debug.Log("OneSignalInitializer:Start");
            OneSignal.StartInit(key).HandleNotificationOpened(HandleNotificationOpened).HandleNotificationReceived(HandleNotificationReceived).EndInit();
            OneSignal.inFocusDisplayType = OneSignal.OSInFocusDisplayOption.Notification;

            OneSignal.RegisterForPushNotifications();
            OneSignal.IdsAvailable(OnIdsAvaliebleCallback);

        }

        void OnIdsAvaliebleCallback(string playerID, string pushToken)
        {
            Debug.Log("OneSignalInitializer:OnIdsAvaliebleCallback " + playerID);
            // An empty player ID leaves playerDeviceID at its previous value, which starts as
            // string.Empty.
            if (playerID != String.Empty)
            {
                playerDeviceID = playerID;
            }
        }

        private void HandleNotificationReceived(OSNotification notification)
        {
            if (OnNotificationReceived != null)
            {
                // Only the payload's title and body are passed to subscribers.
                OnNotificationReceived(notification.payload.title, notification.payload.body);
            }
        }

        static void HandleNotificationOpened(OSNotificationOpenedResult result)
        {
        }
    }
}
