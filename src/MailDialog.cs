/*
 * Lists Facebook app requests as gift rows that credit coins. On start, when online and logged in
 * to Facebook, it fetches the player's app requests through the Graph API and hands the JSON text
 * to GetGifts. GetGifts builds one row per sender and allows one claim per sender every 24 hours,
 * tracked by a timestamp saved under the sender's id. Claiming credits the configured coins, asks
 * the Graph API to delete the request and removes the row. LoadData and LoadIcon are the download
 * coroutines behind these steps.
 */
using System;
using System.Collections.Generic;
using Facebook.Unity;
using Newtonsoft.Json;
using EllaNex;
using EllaNex.FacebookSocial;
using EllaNex.FacebookSocial.View;
using SCore;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

/// <summary>
/// Shape of one request entry that GetGifts reads from the deserialized JSON; Newtonsoft fills the
/// fields by name.
/// </summary>
public class AppRequestReading
{
    public ApplicationInfo application;
    public DateTime created_time;
    public FBUser from;
    public string message;
    public FBUser to;
    public string id;
}

public class FBUser
{
    public string name;
    public string id;
}

public class MailDialog : Dialog
{
    #region FIELDS

    [SerializeField]
    GameObject root;

    [SerializeField]
    Button exit;
    [SerializeField]
    FacebookTopUser prefab;

    #endregion

    #region PROPERTIES



    #endregion

    #region UNITY_CALLBACKS

    protected override void Start()
    {
        // Added before the connectivity check; the Close override removes it again.
        exit.onClick.AddListener(() => Close());
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            this.Close();
            DialogController.instance.ShowDialog(DialogType.CheckConnection, DialogShow.STACK);
            return;
        }

        // When not logged in, nothing is requested and the list stays empty.
        if (FB.IsLoggedIn)
        {
            CoroutineManager.Instance.StartCoroutine(
                    LoadData("https://graph.facebook.com/me/apprequests?" +
                    "access_token=" +
                    AccessToken.CurrentAccessToken.TokenString, GetGifts));
        }


    }

    #endregion

    #region METHODS

    public override void Close()
    {
        exit.onClick.RemoveAllListeners();
        base.Close();
    }

    void GetGifts(string value)
    {
        List<string> duplicates = new List<string>();

        AppRequest json = JsonConvert.DeserializeObject<AppRequest>(value);
        if (json != null)
        {
            foreach (AppRequestReading item in json.data)
            {
                // The sender's last claim time, saved as text by the claim handler below; empty
                // means never claimed.
                string time = CPlayerPrefs.GetString(item.from.id);
                Debug.Log("Mail id:" + item.from.id + " time:" + time);
                bool canReceive = true;
                // Blocked while the last claim plus one day is still in the future: a claim at
                // 10:00 blocks that sender until 10:00 the next day.
                if (!String.IsNullOrEmpty(time) && DateTime.Parse(time) + new TimeSpan(1, 0, 0, 0) > DateTime.Now)
                {
                    Debug.Log("Mail can't be taked becouse time limit");
                    canReceive = false;
                }

                // Only the first request from each sender gets a row, because the id is added to
                // duplicates after its row is built.
                if (duplicates.Contains(item.from.id))
                {
                    Debug.Log("Mail not showed because duplicated");
                    continue;
                }

                FacebookTopUser view = Instantiate(prefab, root.transform, false);
                view.id = item.id;
                view.levelText.text = "+" + ConfigController.Instance.friendGiftCoins + " " + LanguageManager.Get("Coins");
                view.nameText.text = item.from.name;
                StartCoroutine(LoadIcon(item.from.id, view.icon));
                if (canReceive)
                {
                    view.button.text = LanguageManager.Get("RecieveButton");
                    view.sendRequest.onClick.AddListener(() =>
                    {
                        // Saves the claim time first so the cooldown check applies on the next
                        // load.
                        CPlayerPrefs.SetString(item.from.id, System.DateTime.Now.ToString());
                        CurrencyController.CreditBalance(ConfigController.Instance.friendGiftCoins, CurrencyController.REASON.reward, "friendGift");
                        EffectsController.AddCoins(5, view.sendRequest.transform.position, 0, -0.4f);
                        // Sent as a GET with a method=DELETE parameter and no callback, so the row
                        // is removed without waiting for the result.
                        CoroutineManager.Instance.StartCoroutine(LoadData("https://graph.facebook.com/" + 
                            view.id + 
                            "?access_token=" +
                            AccessToken.CurrentAccessToken.TokenString +
                            "&method=DELETE"));
                        Destroy(view.gameObject);
                        Debug.Log("Mail deleted");
                    });
                }
                else
                {
                    // Shows only the Hours part of the remaining time, truncated: 5 hours 40
                    // minutes left shows "5h.".
                    view.button.text = ((DateTime.Parse(time) + new TimeSpan(0,24,0,0)) - DateTime.Now).Hours.ToString() + "h.";
                }

                duplicates.Add(item.from.id);
            }
        }
    }

    /// <summary>
    /// Issues a GET; on error it only logs. The callback is optional and runs only with a non-empty
    /// body.
    /// </summary>
    System.Collections.IEnumerator LoadData(string url, Action<string> callback = null)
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
            {
                callback.Invoke(result);
            }
        }
    }

    /// <summary>
    /// Downloads the sender's square profile picture and sets it as a sprite covering the whole
    /// texture, with a centred pivot.
    /// </summary>
    System.Collections.IEnumerator LoadIcon(string id, Image icon)
    {
        string url = "http://graph.facebook.com/" 
                + id
                + "/picture?type=square";

        WWW loading = new WWW(url);
        Debug.Log("FacebookFriendView LoadIcon " + url);
        yield return loading;
        icon.sprite = Sprite.Create(loading.texture, new Rect(0, 0, loading.texture.width, loading.texture.height), Vector2.one * 0.5f);
        loading.Dispose();
    }

    #endregion
}
