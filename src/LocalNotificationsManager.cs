/*
 * Schedules the daily prize, prize box and test reminders as Android local notifications on one
 * reminders channel, and can cancel all of them.
 */
using System;
using SCore;
using Unity.Notifications.Android;
using UnityEngine;

/// <summary>
/// Schedules the game's reminders on the device's local notification service.
/// </summary>
public static class LocalNotificationsManager
{
    /// <summary>
    /// Each reminder kind has a fixed id, so scheduling that kind again gives Android the same id,
    /// and it replaces the pending one of that kind.
    /// </summary>
    private const int DAILY_PRIZE_ID = 1;
    private const int PRIZE_BOX_ID = 2;
    private const int TEST_ID = 3;
    private const string CHANNEL_ID = "reminders";

    /// <summary>
    /// Reminds the player of tomorrow's daily prize, worth minCoins to maxCoins.
    /// </summary>
    public static void SendDailyPrizeNotification(int minCoins, int maxCoins)
    {
        // Fires 24 hours from now; the coin range fills the text's two placeholders as strings.
        Send(DAILY_PRIZE_ID, DateTime.Now.AddDays(1), LanguageManager.Get("NotificationDailyTitle"),
            LanguageManager.Get("NotificationDailyText", minCoins.ToString(), maxCoins.ToString()));
    }

    /// <summary>
    /// Tells the player when the prize box can be opened again.
    /// </summary>
    public static void SendPrizeBoxNotification()
    {
        // The delay is the config's minutes between retention packs, counted from now.
        Send(PRIZE_BOX_ID, DateTime.Now.AddMinutes(ConfigController.Instance.minutesBetweenRetentionPack),
            LanguageManager.Get("NotificationPrizeBoxTitle"), LanguageManager.Get("NotificationPrizeBoxText"));
    }

    public static void TestNotification(int seconds)
    {
        Send(TEST_ID, DateTime.Now.AddSeconds(seconds), LanguageManager.Get("NotificationTestTitle"),
            LanguageManager.Get("NotificationTestText"));
    }

    public static void DeleteAllNotifications()
    {
        AndroidNotificationCenter.CancelAllNotifications();
        Debug.Log("LocalNotificationsManager: all notifications deleted");
    }

    private static void Send(int id, DateTime fireTime, string title, string text)
    {
        // The channel is registered before every send, so it exists even on the first notification
        // of a run.
        AndroidNotificationCenter.RegisterNotificationChannel(new AndroidNotificationChannel(CHANNEL_ID, "Reminders", "Daily prize and prize box reminders", Importance.Default));
        AndroidNotificationCenter.SendNotificationWithExplicitID(new AndroidNotification(title, text, fireTime), CHANNEL_ID, id);
        // The log shows the title, text and local fire time of each scheduled reminder.
        Debug.Log("LocalNotificationsManager: scheduled \"" + title + "\" - \"" + text + "\" at " + fireTime);
    }
}
