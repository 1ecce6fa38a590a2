/*
 * Shows how many in-app friends have been invited, and closes in favour of a connection-check
 * dialog when there is no internet.
 */
using UnityEngine;
using UnityEngine.UI;
using EllaNex.Social.Rewards.Model;
using EllaNex.Social.Rewards.View;
using Newtonsoft.Json;
using SCore;

public class InviteDialog : Dialog
{
    public Text invitedCountText;
    public RewardFriendsCountView[] itemsViews;

    protected override void Start()
    {
        base.Start();
        UpdateUI();

        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            this.Close();
            DialogController.instance.ShowDialog(DialogType.CheckConnection, DialogShow.STACK);
            return;
        }
    }

    private void UpdateUI()
    {
        // One list entry is left out of the count and the result is floored at 0, so a list of 1
        // shows 0.
        invitedCountText.text = Mathf.Max(0, SocialManager.GetInAppFriends().Count-1) + " " + LanguageManager.Get("FriendsInvited");
    }
}
