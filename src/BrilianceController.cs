/*
 * Stores a brilliance count in save storage under a fixed key and raises onBalanceChanged after
 * every write, which GameLoader uses to save rating state.
 */
using System;
using EllaNex.Saves;
using UnityEngine;


public class BrilianceController
{
    private const string BRILIANCE_LEVEL = "briliance_level";
    public static Action onBalanceChanged;

    public static int GetBrilliance()
    {
        return SaveStorageManager.GetInt(BRILIANCE_LEVEL);
    }
    
    
    /// <summary>
    /// Reads, adds, then writes; a negative value lowers the count, and nothing clamps it.
    /// </summary>
    public static void AddBrilliance(int value)
    {
        SetBrilliance(GetBrilliance() + value);
    }

    private static void SetBrilliance(int value)
    {
        Debug.Log("BrilianceController.SetBrilliance " + value);
        SaveStorageManager.SetInt(BRILIANCE_LEVEL, value);
        if (onBalanceChanged != null)
        {
            onBalanceChanged();
        }
    }
}
