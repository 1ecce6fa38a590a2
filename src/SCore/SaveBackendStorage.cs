using System.Collections.Generic;
using System.Text;
using MiniJSON;
using UnityEngine;

namespace SCore
{
    /// <summary>
    /// The player's key/value save on the game's save server. Load hands on the saved keys as a
    /// Dictionary&lt;string, object&gt;, or null when nothing is saved; Save writes the given keys over
    /// the saved ones and removes deleteKeys.
    /// </summary>
    public static class SaveBackendStorage
    {
        private static string appId;
        private static string userId;
        private static string serverKey;
        private static string token;
        private static string url;

        public static void Init(string _appId, string _userId, string _serverKey, string _token, string _url)
        {
            appId = _appId;
            userId = _userId;
            serverKey = _serverKey;
            token = _token;
            url = _url;
        }

        public static void Load(Callback.EventHandlerObject onSuccess, Callback.EventHandlerObject onFail, float timeout)
        {
            WebRequestManager.Request(url + "storage_load.php?" + UserParams(),
                www => onSuccess(Json.Deserialize(((WWW)www).text) as Dictionary<string, object>), onFail, timeout);
        }

        public static void Save(Dictionary<string, object> data, string[] deleteKeys, Callback.EventHandler onSuccess, Callback.EventHandlerObject onFail, float timeout)
        {
            // A key sent as null is removed from the save.
            Dictionary<string, object> body = new Dictionary<string, object>(data);
            if (deleteKeys != null)
            {
                foreach (string key in deleteKeys)
                {
                    body[key] = null;
                }
            }

            WebRequestManager.Request(url + "storage_save.php?" + UserParams(), www => onSuccess(), onFail, timeout,
                Encoding.UTF8.GetBytes(Json.Serialize(body)));
        }

        private static string UserParams()
        {
            return "app_id=" + WWW.EscapeURL(appId) + "&uid=" + WWW.EscapeURL(userId) + "&token=" + WWW.EscapeURL(token)
                + "&protect=" + HashString.Hash(appId + userId + serverKey);
        }
    }
}
