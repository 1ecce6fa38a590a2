/*
 * Builds a list of Facebook friend rows and lets the player send each a gift request with a
 * per-friend cooldown. On start, if social login has finished, the in-app friend list goes to a
 * coroutine that instantiates one row per friend under content, sets each send button from the
 * last send time saved as "{id}_gift", and subscribes every row but the player's own to the send
 * handler. A send opens a Facebook app request; the result handler splits the returned recipient
 * ids, and SendGifts saves the send time and locks each matching row with a remaining-hours label.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Facebook.Unity;
using EllaNex.FacebookSocial.Model;
using UnityEngine;
using UnityEngine.UI;

namespace EllaNex.FacebookSocial.View
{
    public class FacebookTopUsers : MonoBehaviour
    {
        public FacebookTopUser userPrefab;
        public Transform content;
        private List<FacebookTopUser> userViews = new List<FacebookTopUser>();
        private string buttonSendTextBaked;
        [HideInInspector] public bool isInitialized = false;
        /// <summary>
        /// Hours a friend stays locked after a gift; used both for the unlock check and for the
        /// timer label.
        /// </summary>
        public int sendGiftCooldownHours = 24;

        // Start is called before the first frame update
        void Start()
        {
            // Rows are built only when login has already finished; otherwise the list stays empty.
            if (SCore.SocialManager.LoginCompleted)
            {
                OnGetFriends(SCore.SocialManager.GetInAppFriends());
            }
            
            // Set after the coroutine starts, but rows read it only after the coroutine's
            // end-of-frame wait, so the text is ready by then.
            buttonSendTextBaked = SCore.LanguageManager.Get("SendButton");
            
           
        }

        // Update is called once per frame
        void Update()
        {
            
        }

        private void OnGetFriends(List<SCore.SocialUser> _friendsList)
        {
            StartCoroutine(CreateFriends(_friendsList));
        }

        /// <summary>
        /// friendId is not used: the request opens a picker limited to app users, and the
        /// recipients actually chosen come back in the callback.
        /// </summary>
        public void OnSendToFriendButtonClick(string friendId)
        {
            Debug.Log("App request created");
            List<object> filters = new List<object>() {"app_users"};
            FB.AppRequest(
                "friend_bonus",
                filters: filters,
                maxRecipients: 0,
                data: string.Empty,
                title: string.Empty,
                callback: HandleSendToFriendResult
            );
        }

        protected void HandleSendToFriendResult(IResult result)
        {
            if (result == null)
            {
                Debug.Log("Null Response");
                return;
            }

            if (!string.IsNullOrEmpty(result.Error))
            {
                Debug.LogError("Error Response:" + result.Error);
            }
            else if (result.Cancelled)
            {
                Debug.Log("Cancelled Response:" + result.RawResult);
            }
            else if (!string.IsNullOrEmpty(result.RawResult))
            {
                Debug.Log("Success Response:" + result.RawResult);

                // Only a "to" entry means recipients were chosen; its value is read as one string
                // of ids split on commas, so "11,22" gives two ids.
                if (result.ResultDictionary.ContainsKey("to"))
                {
                    Debug.Log("ResultDictionary[to]:" + result.ResultDictionary["to"]);
                    string friendIds = result.ResultDictionary["to"] as string;
                    string[] friends = friendIds.Split(',');
                    SendGifts(friends);
                }
            }
            else
            {
                Debug.Log("Empty Response");
            }
        }

        public IEnumerator CreateFriends(List<SCore.SocialUser> users)
        {
            // This wait lets Start finish, including loading the send button text, before any row
            // is built.
            yield return new WaitForEndOfFrame();

            for (int i = 0; i < users.Count; i++)
            {
                FacebookTopUser userView = Instantiate(userPrefab, content);
                userView.Init(users[i], i);
                userView.id = users[i].id;
                // A friend with no saved time can be sent to at once; otherwise the button unlocks
                // only after the saved time plus sendGiftCooldownHours, e.g. sent at 10:00 with 24
                // hours unlocks after 10:00 the next day.
                string lastTimeSendedGift = CPlayerPrefs.GetString($"{users[i].id}_gift");
                if (!string.IsNullOrEmpty(lastTimeSendedGift))
                {
                    if (DateTime.Now > DateTime.Parse(lastTimeSendedGift) + new TimeSpan(sendGiftCooldownHours, 0, 0))
                    {
                        userView.sendRequest.interactable = true;
                        userView.button.text = buttonSendTextBaked;
                    }
                    else
                    {
                        userView.button.text = GetFriendTimerText(users[i].id);
                        userView.sendRequest.interactable = false;
                    }
                }
                else
                {
                    userView.sendRequest.interactable = true;
                }

                // The player's own row is locked, its button's parent hidden, and it gets no send
                // subscription.
                if (users[i].id == AccessToken.CurrentAccessToken.UserId)
                {
                    userView.sendRequest.interactable = false;
                    userView.button.transform.parent.gameObject.SetActive(false);
                }
                else
                {
                    Debug.Log($"{userView.nameText.text}Button subscribed");
                    userView.OnSendButtonClick += OnSendToFriendButtonClick;
                }
                
                userViews.Add(userView);
            }

            // True only when at least one row was created; an empty friend list leaves it false.
            isInitialized = userViews.Count > 0;
        }

        private void SendGifts(string[] _friends)
        {
            if (_friends != null)
            {
                Debug.Log($"SendGifts {_friends.Length}");
                for (int i = 0; i < _friends.Length; i++)
                {
                    // Ids with no matching row are logged and skipped; each match saves the
                    // current time under "{id}_gift", which drives the cooldown on the next build
                    // and the timer label.
                    if (_friends[i] != null && userViews.FirstOrDefault(x => x.id == _friends[i]) != null)
                    {
                        Debug.Log(userViews.First(x => x.id == _friends[i]).nameText.text);
                        CPlayerPrefs.SetString($"{_friends[i]}_gift", DateTime.Now.ToString());
                        FacebookTopUser view = userViews.First(x => x.id == _friends[i]);
                        view.button.text = GetFriendTimerText(_friends[i]);
                        view.sendRequest.interactable = false;
                    }
                    else
                    {
                        Debug.Log("SendGifts: Not found player button with id: " + _friends[i]);
                    }    
                }
            }
            
        }
        
        /// <summary>
        /// Orders top users by score from high to low, then by name ascending: scores 50 and 30 put
        /// 50 first, equal scores fall back to name order.
        /// </summary>
        private static int Comparsion(TopUser a, TopUser b)
        {
            //Scores descendant
            var scoreResult = a.scores.Score.CompareTo(b.scores.Score);

            if (scoreResult != 0)
                return -scoreResult;

            //Names ascendant
            var nameResult = a.name.CompareTo(b.name);
            return nameResult;
        }

        private string GetFriendTimerText(string _id)
        {
            var lastTimeSendedGift = CPlayerPrefs.GetString($"{_id}_gift");
            // Takes only the Hours part of the remaining span, truncating minutes: 5 h 40 min left
            // shows "5h.", and right after a 24-hour send it shows "23h.".
            return $"{(DateTime.Parse(lastTimeSendedGift) + new TimeSpan(sendGiftCooldownHours, 0, 0) - DateTime.Now).Hours}h.";
        }

        private void OnDestroy()
        {
            StopCoroutine(nameof(CreateFriends));
        }
    }
}
