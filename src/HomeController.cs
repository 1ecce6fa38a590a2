/*
 * Runs two checks for the home screen. On start it runs the daily bonus check, which is gated by a
 * "lastDailyBonus" timestamp stored 24 hours apart. It then opens either the DailyBonus dialog or
 * a bonus chest with random coins. Once Facebook reports a login and the static
 * GameLoader.isFBMessagesChecked flag is still false, Update fetches the player's app requests
 * from the Graph API through LoadData. It then opens the Mail dialog if any sender was not seen in
 * the past day. OnDestroy removes the handler that DailyBonus may add to the purchaser's static
 * initialization event.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;
using EllaNex.Saves;
using Facebook.Unity;
using UnityEngine;
using UnityEngine.Networking;
using SCore;

public class HomeController : BaseController
{
	protected override void Start()
	{
		base.Start();

		Debug.Log ("HomeController:Start");

		Notifications();
		DailyBonus();
    }


	/// <summary>
	/// The static flag is set right after the call whether or not a request was started, so going
	/// offline at that moment skips the check until the flag is reset.
	/// </summary>
	private void Update()
    {
        if (FB.IsLoggedIn && !GameLoader.isFBMessagesChecked)
        {
			CheckForMessagesFB();
			GameLoader.isFBMessagesChecked = true;
        }

    }


	/// <summary>
	/// Returns the level of the first config entry for the given dialog type, or -1 when there is
	/// none.
	/// </summary>
	private int GetSpecialLvl(DialogType type)
    {
		foreach (var special in ConfigController.Instance.specialDialogs)
		{
			if (special.dialog == type)
			{
				return special.lvl;
 			}
		}
		return -1;
    }

    private void CheckForMessagesFB()
    {
		Debug.Log("CheckForMessagesFB ");

        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
			Debug.Log("CheckForMessagesFB no network ");
            return;
        }

		Debug.Log("CheckForMessagesFB start ");

        // Runs the download on the shared coroutine host rather than on this controller; with no
        // host, nothing is requested.
        if (EllaNex.CoroutineManager.Instance != null)
        {
			// LoadData calls CheckForGifts only with a non-empty response body.
			EllaNex.CoroutineManager.Instance.StartCoroutine(LoadData("https://graph.facebook.com/me/apprequests?access_token=" + AccessToken.CurrentAccessToken.TokenString, CheckForGifts));
        }
    }

    private void CheckForGifts(string value)
    {
        Debug.Log("CheckForGifts ");


        // Each request's sender id is a key in CPlayerPrefs holding a date string, and no date is
        // written here. The Mail dialog opens at most once per response, because the loop breaks
        // on the first sender that has no date or whose date is at least a day old.
        AppRequest request = JsonConvert.DeserializeObject<AppRequest>(value);
        if (request != null)
        {
			foreach (var req in request.data)
            {
                string savedDateText = CPlayerPrefs.GetString(req.from.id);
                if (!String.IsNullOrEmpty(savedDateText))
                {
                    var saveDate = DateTime.Parse(savedDateText);

                    // Example: a date of 10:00 yesterday passes at 10:00 today, but not at 09:59.
                    if (saveDate + new TimeSpan(1, 0,0,0,0) <= DateTime.Now)
                    {
						DialogController.instance.ShowDialog(DialogType.Mail, DialogShow.STACK);
						break;
                    }
                }
                else
                {
					DialogController.instance.ShowDialog(DialogType.Mail, DialogShow.STACK);
					break;
                }
            }
        }

    }

    private void Notifications()
    {
    }

    /// <summary>
    /// Reads the bonus settings from ConfigController, and for subscribers may replace them from
    /// SaveStorageManager first, before picking the dialog.
    /// </summary>
    private void DailyBonus()
    {
		int world = Prefs.currentWorld;
		int subworld = Prefs.currentSubWorld;
		int lvl = Prefs.currentLevel;

		string LoggedDate = CPlayerPrefs.GetString("lastDailyBonus");

        // A missing or empty timestamp means no bonus has been taken yet, so the 24-hour gate is
        // skipped.
        if (!String.IsNullOrEmpty(LoggedDate))
        {
            var saveDate = DateTime.Parse(LoggedDate);

            // Example: a bonus taken at 09:00 returns early until 09:00 the next day.
            if (DateTime.Now < saveDate + new TimeSpan(1, 0, 0, 0))
            {
                return;
            }
        }


        // The stored values replace the config only for an active subscription, and only when all
        // three keys exist; if one key is missing, none are copied.
        if (EllaNex.Purchaser.instance.IsAnySubscriptionActive())
        {
            if (SaveStorageManager.HasKey("Daily_initial") &&
                SaveStorageManager.HasKey("Daily_increment") &&
                SaveStorageManager.HasKey("Daily_multiplier"))
            {
				ConfigController.Instance.dailyBonusInitial = SaveStorageManager.GetInt("Daily_initial");
				ConfigController.Instance.dailyBonusIncrement = SaveStorageManager.GetInt("Daily_increment");
				ConfigController.Instance.dailyBonusMultiplier = SaveStorageManager.GetInt("Daily_multiplier");
            }
        }

		// A positive initial value picks the DailyBonus dialog; zero or less falls back to the
		// coin chest.
		if (ConfigController.Instance.dailyBonusInitial > 0)
        {
            // The dialog waits for the purchaser's success event when it is not ready yet;
            // OnDestroy removes that handler.
            if (EllaNex.Purchaser.isInitialized)
            {
                ShowDailyBonusDialog();
            }
            else
                EllaNex.Purchaser.OnInitializedSuccess += ShowDailyBonusDialog;
        }
        else
        {
            DialogBonusChest dialog = DialogController.instance.ShowDialog(DialogType.BonusChest, DialogShow.STACK) as DialogBonusChest;
            int reward = ConfigController.Instance.CoinsForDaily;
            // Integer Random.Range excludes the maximum: reward 100 gives 50 to 150.
            int rand = UnityEngine.Random.Range(reward - reward / 2, reward + reward / 2 + 1);

			dialog.SetUpBonus(5, rand, CurrencyController.REASON.reward, "DailyBonusTitle", (reward - reward / 2).ToString(), (reward + reward / 2).ToString());
            // The timestamp is written only in the reward handler, so if that event is not raised
            // the gate stays open and the chest is offered again on the next start.
            dialog.OnRewarded += () =>
            {
                CPlayerPrefs.SetString("lastDailyBonus", DateTime.Now.ToString());
                LocalNotificationsManager.SendDailyPrizeNotification(reward - reward / 2, reward + reward / 2);
            };
         }
    }

    private void ShowDailyBonusDialog()
    {
        DialogController.instance.ShowDialog(DialogType.DailyBonus, DialogShow.STACK);
    }

    /// <summary>
    /// Shows the RetentionChest dialog with a button sound once the stored
    /// "retentionPackRemainingDate" has passed. It returns quietly when that value is missing or
    /// cannot be parsed.
    /// </summary>
    private void RetentionPrize()
    {
        string date = CPlayerPrefs.GetString("retentionPackRemainingDate");
        DateTime remainingDate;
        if (!DateTime.TryParse(date, out remainingDate))
        {
            return;
        }
        TimeSpan remainingTime = remainingDate - DateTime.Now;

        if (DateTime.Now > remainingDate)
        {
            Sound.instance.PlayButton(Sound.Button.Default);
            DialogController.instance.ShowDialog(DialogType.RetentionChest, DialogShow.STACK);
        }
    }

    /// <summary>
    /// Downloads the URL as text and hands it to the callback. On error it only logs, and the
    /// callback is skipped for both errors and empty bodies. The request is disposed after the
    /// callback returns.
    /// </summary>
    System.Collections.IEnumerator LoadData(string url, System.Action<string> callback = null)
    {
        using (UnityWebRequest www = UnityWebRequest.Get(url))
        {
            string result = string.Empty;

            yield return www.Send();


            if (www.error != null)
            {
                Debug.Log(www.error);
            }
            else
            {
                result = www.downloadHandler.text;
            }
            if (callback != null && !string.IsNullOrEmpty(result))
                callback(result);
        }
    }

	/// <summary>
	/// Unsubscribing is harmless when nothing was subscribed, and it keeps the static event from
	/// calling into a destroyed controller.
	/// </summary>
	void OnDestroy()
	{
		EllaNex.Purchaser.OnInitializedSuccess -= ShowDailyBonusDialog;
	}
}
