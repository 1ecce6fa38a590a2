/*
 * After the base click handling, passes the configured page ID to CUtils.LikeFacebookPage.
 */
using EllaNex.Analytics.Controller.Managers;

using UnityEngine;

public class ButtonFacebookPage : MyButton
{
	public string facebookPageID = "YOUR_FACEBOOK_PAGE_ID";

	public override void OnButtonClick()
	{
		base.OnButtonClick();
		CUtils.LikeFacebookPage(facebookPageID);
	}
}
