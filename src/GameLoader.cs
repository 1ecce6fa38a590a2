/*
 * Boots the game once per run. Awake applies global settings only until loading is flagged done.
 * CompleteLoading, called by outside code, sets that flag, wires config and listeners, seeds a new
 * player's coins and routes away from the splash scene.
 */
using CoreGameWords;
using EllaNex;
using EllaNex.Ratings;
using EllaNex.Saves;
using UnityEngine;
using SCore;
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

public class GameLoader : MonoBehaviour
{
    public static bool initCompleted = false;
    public static GameLoader instance;
    public static int firstPlayedLvl;
    public static List<DialogType> alreadyShownToday = new List<DialogType>();
    public static bool isFBMessagesChecked = false;

    void Awake()
    {
        // Once initCompleted is set, later loaders skip setup and do not replace instance.
        if (initCompleted)
        {
            return;
        }

        instance = this;

        Application.targetFrameRate = 60;

        CPlayerPrefs.useRijndael(true);

        CUtils.SetAndroidVersion("1.0.0");
        CUtils.SetIOSVersion("1.0");
        CUtils.SetWindowsPhoneVersion("1.0.0.0");
    }

    public void CompleteLoading()
    {
        initCompleted = true;
        if (CrossPromoController.Instance != null)
        {
            CrossPromoController.Instance.isEnabled = ConfigController.Instance.cross_promo;
        }

        StartupTimer();
        BrilianceController.onBalanceChanged += RatingsManager.Instance.SaveLocalState;
        // A save with world, sub-world and level all at zero counts as a new player. Such a player
        // gets StartCoins, classic mode, and the special offer scene instead of the menu.
        if (Prefs.unlockedWorld == 0 && Prefs.unlockedSubWorld == 0 &&
            Prefs.unlockedLevel == 0)
        {
            CurrencyController.SetBalance(ConfigController.Instance.StartCoins);
            GameController.ChangeGameMode(GameController.GAME_MODE.CLASSIC);
            if (SceneManager.GetActiveScene().buildIndex == (int) SCORES.Splash)
            {
                CUtils.LoadScene((int) SCORES.SpecialOfferScene, false);
            }
        }
        else
        {
            if (SceneManager.GetActiveScene().buildIndex == (int) SCORES.Splash)
            {
                CUtils.LoadScene((int) SCORES.Menu, false);
            }
        }
    }

    public static void StartupTimer()
    {
        // Records the current local time, formatted by the current culture, as the startup moment.
        CPlayerPrefs.SetString("startupTime", DateTime.Now.ToString());
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (DialogController.instance != null && !DialogController.instance.IsDialogShowing())
            {
            }
        }
    }
}
