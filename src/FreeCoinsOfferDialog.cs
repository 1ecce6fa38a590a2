/*
 * Dialog with an enum of free-coin offer kinds; its Show calls UpdateOffers right after the base
 * Show.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using EllaNex.Social;
using EllaNex.Social.View;
using Newtonsoft.Json;
using EllaNex;

public class FreeCoinsOfferDialog : Dialog
{
	public enum OFFERS
	{
		RETENTION,
		FBLOGIN,
		FBINVITE,
		FBINVITE2
	}

	public override void Show()
	{
		base.Show();
		UpdateOffers();
	}

	public void UpdateOffers()
	{
		
	}
}
