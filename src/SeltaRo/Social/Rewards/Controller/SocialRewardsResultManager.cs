/*
 * Turns social reward events into currency credits and bonus dialogs. At start it subscribes its
 * static handlers to the login, sharing and friends reward events of the SocialRewardsManager
 * required on the same object. Each handler credits the balance with the reward reason and a
 * label; login and friends rewards then stack a Bonus dialog with the amount and a title key,
 * while sharing only credits.
 */
using EllaNex.Social.Rewards.Controller;
using EllaNex.Social.Rewards.Model;
using SCore;
using UnityEngine;

namespace SeltaRo.Social.Rewards.Controller
{
    [RequireComponent(typeof(SocialRewardsManager))]
    public class SocialRewardsResultManager : MonoBehaviourSingleton<SocialRewardsResultManager>
    {
        private void Start()
        {
            Debug.Log("SocialRewardsResultManager Start");
            SocialRewardsManager.OnLoginReward += OnLoginReward;
            SocialRewardsManager.OnSharingReward += OnShareReward;
            SocialRewardsManager.OnFriendsReward += OnFriendsReward;
        }

        void Update()
        {
        }

        public static void OnLoginReward(int count)
        {
            Debug.Log("SocialRewardsResultManager OnLoginCompleted");
            CurrencyController.CreditBalance(count, CurrencyController.REASON.reward, "FBLogin");
            // The cast gives null if the shown dialog is not a DialogBonus; the credit above still
            // stands, only the amount is not shown.
            var dialog = DialogController.instance.ShowDialog(DialogType.Bonus, DialogShow.STACK) as DialogBonus;
            if(dialog != null) dialog.SetBonus(count, "FBLoginBonusTitle");
        }
        
        public static void OnShareReward(RewardSharingItem sharePack)
        {
            Debug.Log("SocialRewardsResultManager OnShareReward");
            CurrencyController.CreditBalance(sharePack.reward, CurrencyController.REASON.reward, "FBShare");
        }
        
        public static void OnFriendsReward(RewardFriendsCountItem friendPack)
        {
            Debug.Log("SocialRewardsResultManager OnFriendsReward");
            CurrencyController.CreditBalance(friendPack.reward, CurrencyController.REASON.reward, "FBInvite");
            var dialog = DialogController.instance.ShowDialog(DialogType.Bonus, DialogShow.STACK) as DialogBonus;
            if(dialog != null) dialog.SetBonus(friendPack.reward, "FBInviteBonusTitle");
        }
    }
}
