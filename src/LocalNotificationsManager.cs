using System;
using SCore;
using Stubs.Devices;
using UnityEngine;

/// <summary>
/// Schedules the game's reminders on the device's local notification service.
/// </summary>
public static class LocalNotificationsManager
{
    private const int DAILY_PRIZE_ID = 1;
    private const int PRIZE_BOX_ID = 2;
    private const int TEST_ID = 3;

    /// <summary>
    /// Reminds the player of tomorrow's daily prize, worth minCoins to maxCoins.
    /// </summary>
    public static void SendDailyPrizeNotification(int minCoins, int maxCoins)
    {
        Send(DAILY_PRIZE_ID, DateTime.Now.AddDays(1), LanguageManager.Get("NotificationDailyTitle"),
            LanguageManager.Get("NotificationDailyText", minCoins.ToString(), maxCoins.ToString()));
    }

    /// <summary>
    /// Tells the player when the prize box can be opened again.
    /// </summary>
    public static void SendPrizeBoxNotification()
    {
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
        LocalNotificationsDevice.CancelAll();
        Debug.Log("LocalNotificationsManager: all notifications deleted");
    }

    private static void Send(int id, DateTime fireTime, string title, string text)
    {
        LocalNotificationsDevice.Schedule(id, fireTime, title, text);
        Debug.Log("LocalNotificationsManager: scheduled \"" + title + "\" - \"" + text + "\" at " + fireTime);
    }
}
