using System;
using SCore;
using UnityEngine.SceneManagement;

/// <summary>
/// The coin balance, kept in CPlayerPrefs "coins" (the key SyncPlayer syncs).
/// </summary>
public static class CurrencyController
{
    public enum REASON
    {
        purchase,
        reward,
        unknow
    }

    private const string KEY_COINS = "coins";

    public static Action onBalanceChanged;

    public static int GetBalance()
    {
        return CPlayerPrefs.GetInt(KEY_COINS);
    }

    public static void SetBalance(int value)
    {
        // Handlers run after the store, so they read the new balance.
        CPlayerPrefs.SetInt(KEY_COINS, value);
        if (onBalanceChanged != null)
        {
            onBalanceChanged();
        }
    }

    /// <summary>
    /// A negative amount spends.
    /// </summary>
    public static void CreditBalance(int amount, REASON reason, string where = "")
    {
        SetBalance(GetBalance() + amount);
        if (amount >= 0)
        {
            // An amount of zero is logged as an add.
            AnalyticsManager.ResourceAdd(KEY_COINS, amount, where, reason.ToString(), SceneManager.GetActiveScene().name);
        }
        else
        {
            // A spend is logged as a positive amount.
            AnalyticsManager.ResourceRemove(KEY_COINS, -amount, where, reason.ToString(), SceneManager.GetActiveScene().name);
        }
    }
}
