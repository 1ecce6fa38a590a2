/*
 * Builds and manages a retention reward dialog. The payout is a configured base amount plus bonus
 * tiers unlocked by how many in-app friends the player has, and a timestamp in CPlayerPrefs
 * decides when the pack comes back. Start calls GetReward, which fills the static friend count and
 * the sorted tier array that SetupUI then reads, so GetReward must run first. Claiming credits the
 * coins, stores a new deadline through SetCountdown and raises OnRetentionPackDisable;
 * ResetCountDown stores the current time and raises OnRetentionPackEnable.
 */
using SCore;
using SCore.Callback;
using SCore.Utils;
using System;
using UnityEngine;
using UnityEngine.UI;

public class RetentionPackDialog : Dialog
{
    [SerializeField]
    private Button claim;
    [SerializeField]
    private Text reward;
    [SerializeField]
    private InviteFriendsItem[] inviteFriendsItems;

    private static int rewardAmount;
    private static int friendsInGame;
    private static FriendsReward[] rewards;
    public static event SCore.Callback.EventHandler OnRetentionPackEnable;
    public static event SCore.Callback.EventHandler OnRetentionPackDisable;
    protected override void Start()
    {
        base.Start();
        Debug.Log("RetentionPackDialog =====");
        rewardAmount = GetReward();
        SetupUI();
    }
    
    public static int GetReward()
    {
        int baseReward = ConfigController.Instance.retentionReward;
       
        friendsInGame = SocialManager.GetInAppFriends().Count - 1;
        Debug.Log("Friends in game ===== " + friendsInGame);
        rewards = ConfigController.Instance.friendsInviteRewards;
        // Tiers are sorted by count, largest first, so index 0 is the tier that needs the most
        // friends; SetupUI pairs inviteFriendsItems[i] with rewards[i] in this order.
        Array.Sort(rewards, delegate (FriendsReward x, FriendsReward y)
        {
            return y.count.CompareTo(x.count);
        });
        // Example: tiers of 1, 3 and 5 friends paying 10, 30 and 50, with 3 friends in game, add
        // 30 + 10 = 40 to the base.
        baseReward += GetFriendsReward();
        return baseReward;
    }

    public static DateTime GetRemainingDate()
    {
        // If the key is missing or can't be parsed, TryParse leaves date at DateTime.MinValue, so
        // the deadline falls back to one day from now.
        DateTime.TryParse(CPlayerPrefs.GetString("retentionPackRemainingDate"), out DateTime date);
        return date == DateTime.MinValue ? DateTime.Now.AddDays(1) : date;
    }
    private void SetupUI()
    {
        if (reward != null)
        {
            reward.text = rewardAmount.ToString();
        }

        for (int i = 0; i < inviteFriendsItems.Length; i++)
        {
            // Rows for tiers the player has already reached are hidden; the rest show the invite
            // target and the bonus, e.g. "+50".
            if (friendsInGame >= rewards[i].count)
            {
                inviteFriendsItems[i].gameObject.SetActive(false);
            }
            else
            {
                if (inviteFriendsItems[i].friendsCount != null)
                {
                    inviteFriendsItems[i].friendsCount.text = LanguageManager.Get("InviteButton") + " " + rewards[i].count.ToString() + " " + LanguageManager.Get("Friends");
                }
                if (inviteFriendsItems[i].rewardAmount != null)
                {
                    inviteFriendsItems[i].rewardAmount.text = "+" + rewards[i].reward.ToString();
                }
            }
        }
    }

    private static int GetFriendsReward()
    {
        int reward = 0;
        foreach (var rew in rewards)
        {
            if (friendsInGame >= rew.count)
                reward += rew.reward;
        }
        return reward;
    }

    public static void ResetCountDown()
    {
        Debug.Log("RetentionPackDialog: ResetCountDown()");
        CPlayerPrefs.SetString("retentionPackRemainingDate", DateTime.Now.ToString());
        OnRetentionPackEnable?.Invoke();
    }

    public static void SetCountdown()
    {
        Debug.Log("RetentionPackDialog: SetCountDown()");
        CPlayerPrefs.SetString("retentionPackRemainingDate", (DateTime.Now + new TimeSpan(0, ConfigController.Instance.minutesBetweenRetentionPack, 0)).ToString());
        LocalNotificationsManager.SendPrizeBoxNotification();
    }

    public void Claim()
    {
        CurrencyController.CreditBalance(rewardAmount, CurrencyController.REASON.reward, "retentionBonus");
        EffectsController.AddCoins(rewardAmount / 5, claim.transform.position);
        RetentionPackDisableActions();
        Close();
    }

    public void RetentionPackDisableActions()
    {
        SetCountdown();
        OnRetentionPackDisable?.Invoke();
    }
}
