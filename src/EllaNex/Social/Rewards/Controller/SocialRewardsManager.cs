using System;
using EllaNex.Saves;
using EllaNex.Social.Rewards.Model;
using SCore;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace EllaNex.Social.Rewards.Controller
{
    /// <summary>
    /// Raises each social reward once: the first Facebook login, the first share of an item and
    /// each friends count reached. What was paid is kept in SaveStorageManager keys, which the
    /// cloud save syncs. Rewards wait for the end of loading, so they are shown in a game scene.
    /// </summary>
    public class SocialRewardsManager : MonoBehaviourSingleton<SocialRewardsManager>
    {
        private const string LOGIN_KEY = "social_reward_login";
        private const string FRIENDS_KEY = "social_reward_friends_count";
        private const string SHARE_KEY_PREFIX = "social_reward_share_";

        public int loginReward;
        public RewardSharingItem[] sharingRewards;
        public RewardFriendsCountItem[] friendsRewards;

        public static event Action<int> OnLoginReward;
        public static event Action<RewardSharingItem> OnSharingReward;
        public static event Action<RewardFriendsCountItem> OnFriendsReward;

        void Start()
        {
            SocialManager.LoginEvent += CheckRewards;
            SocialManager.ShareEvent += OnShare;
            SceneManager.activeSceneChanged += OnSceneChanged;
        }

        void OnDestroy()
        {
            SocialManager.LoginEvent -= CheckRewards;
            SocialManager.ShareEvent -= OnShare;
            SceneManager.activeSceneChanged -= OnSceneChanged;
        }

        private void OnSceneChanged(Scene from, Scene to)
        {
            CheckRewards();
        }

        private void CheckRewards()
        {
            if (!GameLoader.initCompleted || !SocialManager.LoginCompleted)
            {
                return;
            }

            if (SaveStorageManager.GetInt(LOGIN_KEY) == 0)
            {
                SaveStorageManager.SetInt(LOGIN_KEY, 1);
                if (OnLoginReward != null)
                {
                    OnLoginReward(loginReward);
                }
            }

            // The player heads the in-app friends list and is not counted.
            int friendsCount = SocialManager.GetInAppFriends().Count - 1;
            int paidCount = SaveStorageManager.GetInt(FRIENDS_KEY);
            if (friendsCount > paidCount)
            {
                SaveStorageManager.SetInt(FRIENDS_KEY, friendsCount);
                foreach (RewardFriendsCountItem item in friendsRewards)
                {
                    if (item.count > paidCount && item.count <= friendsCount && OnFriendsReward != null)
                    {
                        OnFriendsReward(item);
                    }
                }
            }
        }

        private void OnShare(string shareId)
        {
            RewardSharingItem item = Array.Find(sharingRewards, reward => reward.id == shareId);
            if (item != null && SaveStorageManager.GetInt(SHARE_KEY_PREFIX + shareId) == 0)
            {
                SaveStorageManager.SetInt(SHARE_KEY_PREFIX + shareId, 1);
                if (OnSharingReward != null)
                {
                    OnSharingReward(item);
                }
            }
        }
    }
}
