using System;
using System.Collections.Generic;
using EllaNex.FacebookSocial.Controller;
using EllaNex.FacebookSocial.Model;
using Facebook.Unity;
using UnityEngine;

namespace SCore
{
    /// <summary>
    /// The player's Facebook account. Once Facebook reports a login, the player and the in-app
    /// friends are read from the Graph API; then LoginCompleted is set and LoginEvent raised.
    /// </summary>
    public class SocialManager : MonoBehaviour
    {
        private const string GRAPH_URL = "https://graph.facebook.com/";

        public static event Action LoginEvent;
        public static event Action<string> ShareEvent;

        public static bool LoginCompleted { get; private set; }

        private static SocialUser userInfo = new SocialUser();
        private static List<SocialUser> friends = new List<SocialUser>();

        private bool loginStarted;

        void Update()
        {
            if (!loginStarted && FB.IsLoggedIn)
            {
                loginStarted = true;
                WebRequestManager.Request(GRAPH_URL + GetUserID() + "?fields=id,name,picture&access_token=" + AccessToken.CurrentAccessToken.TokenString,
                    OnUserLoaded, OnLoadFail);
            }
        }

        private void OnUserLoaded(object www)
        {
            userInfo = FacebookConverter.ToFacebookUser(FBParse.TopUser(((WWW)www).text));
            WebRequestManager.Request(GRAPH_URL + "me/friends?fields=id,name,picture&access_token=" + AccessToken.CurrentAccessToken.TokenString,
                OnFriendsLoaded, OnLoadFail);
        }

        private void OnFriendsLoaded(object www)
        {
            // The player is listed first among the friends.
            List<SocialUser> list = new List<SocialUser> { userInfo };
            foreach (TopUser user in FBParse.TopUsers(((WWW)www).text).data)
            {
                list.Add(FacebookConverter.ToFacebookUser(user));
            }
            friends = list;

            LoginCompleted = true;
            if (LoginEvent != null)
            {
                LoginEvent();
            }
        }

        private void OnLoadFail(object error)
        {
            Debug.Log("SocialManager: login data failed to load: " + error);
        }

        /// <summary>
        /// Empty while logged out.
        /// </summary>
        public static string GetUserID()
        {
            return FB.IsLoggedIn ? AccessToken.CurrentAccessToken.UserId : string.Empty;
        }

        public static SocialUser GetUserInfo()
        {
            return userInfo;
        }

        public static List<SocialUser> GetInAppFriends()
        {
            return friends;
        }

        /// <summary>
        /// Opens Facebook's share dialog for the link. Facebook reports no result for it, so the
        /// share counts as done once the dialog opens; without a connection onFail gets the reason.
        /// </summary>
        public static void Share(string title, string description, string url, string imageUrl, Callback.EventHandler onSuccess, Callback.EventHandlerObject onFail, string shareId)
        {
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                if (onFail != null)
                {
                    onFail("No internet connection");
                }
                return;
            }

            Application.OpenURL("https://www.facebook.com/sharer/sharer.php?u=" + WWW.EscapeURL(url));
            if (ShareEvent != null)
            {
                ShareEvent(shareId);
            }
            if (onSuccess != null)
            {
                onSuccess();
            }
        }
    }
}
