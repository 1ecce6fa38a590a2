/*
 * Offers a rewarded video for a configured coin amount and credits that amount when the ad reports
 * a reward.
 */
using SCore;
using System;
using UnityEngine;
using UnityEngine.UI;

public class VideoRewardDialog : Dialog
{
    public Text rewardAmountText;

    protected override void Start()
    {
        base.Start();
        rewardAmountText.text = ConfigController.Instance.videoRewardAmount.ToString();
    }

    public void ShowVideo()
    {
        AdsManager.ShowAd(AdsManager.ADSTYPES.REWARDED, OnRewarded);
        // The timestamp is stored when the ad is requested; ShopDialog reads it for its cooldown.
        CPlayerPrefs.SetString("lastVideoReward", DateTime.Now.ToString());
        Close();
    }

    public void OnRewarded()
    {
        int rewardAmount = ConfigController.Instance.videoRewardAmount;
        CurrencyController.CreditBalance(rewardAmount, CurrencyController.REASON.reward, "VideoReward");
        // The coins fly to the screen centre, with a count of a fifth of the reward.
        Vector3 endPos = new Vector3(Screen.width / 2f, Screen.height / 2f);
        EffectsController.AddCoins(rewardAmount/ 5, endPos);
    }
}
