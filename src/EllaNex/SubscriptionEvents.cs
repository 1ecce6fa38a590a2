/*
 * Tracks each subscription's state across sessions in PlayerPrefs and sends analytics design
 * events when one starts, renews or expires. Checks run once the purchaser is initialized and
 * after every successful payment.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Purchasing;
using SCore;

namespace EllaNex
{
	public class SubscriptionEvents : MonoBehaviour
	{
		/// <summary>
		/// Keys are these prefixes plus the product ID; status holds 1 for active and 0 for lapsed,
		/// and date holds the expiry as a short date string.
		/// </summary>
		const string SUBSCRIPTION_DATE_KEY = "subdate_";
		const string SUBSCRIPTION_STATUS_KEY = "substatus_";


		// Use this for initialization
		void Start ()
		{
			if (Purchaser.isInitialized) {
				CheckSubscriptionsStatus ();
			} else {
				Purchaser.OnInitializedSuccess += CheckSubscriptionsStatus;
			}

			Purchaser.OnSuccessPayment += CheckSubscriptionsStatus;

		}

		// Update is called once per frame
		void Update ()
		{
			
		}


		void CheckSubscriptionsStatus ()
		{
			Debug.Log ("SubscriptionEvents : CheckSubscriptionsStatus");

			List<SubscriptionInfo> subscriptions = Purchaser.instance.GetAllSubscriptions ();
			if (subscriptions != null) {
				for (int i = 0; i < subscriptions.Count; ++i) {
					bool startTrack = false;
					bool expiredTrack = false;
					bool renewTrack = false;
					SubscriptionInfo info = subscriptions [i];
					if (info != null) {
						string statusKey = SUBSCRIPTION_STATUS_KEY + info.getProductId ();
						string dateKey = SUBSCRIPTION_DATE_KEY + info.getProductId ();

						// A stored 1 becomes 0 with an expired event when the product is no longer
						// subscribed or has expired; otherwise a changed expiry date counts as a
						// renewal. A stored 0 returns to 1 as a renewal when the product is
						// subscribed or reported not expired.
						if (PlayerPrefs.HasKey (statusKey)) {
							if (PlayerPrefs.GetInt (statusKey) == 1) {
								if (info.isSubscribed () == Result.False || info.isExpired () == Result.True) {
									PlayerPrefs.SetInt (statusKey, 0);
									expiredTrack = true;
								} else if (PlayerPrefs.GetString (dateKey) != info.getExpireDate ().ToShortDateString ()) {
									PlayerPrefs.SetString (dateKey, info.getExpireDate ().ToShortDateString ());
									renewTrack = true;
								}
							} else if (info.isSubscribed () == Result.True || info.isExpired () == Result.False) {
								PlayerPrefs.SetInt (statusKey, 1);
								PlayerPrefs.SetString (dateKey, info.getExpireDate ().ToShortDateString ());
								renewTrack = true;

							}

						} else {
							// With no stored status, only a product reported subscribed starts
							// tracking, so other products get no keys and are checked again next
							// time.
							if (info.isSubscribed () == Result.True) {
								startTrack = true;
								PlayerPrefs.SetInt (statusKey, 1);
								PlayerPrefs.SetString (dateKey, info.getExpireDate ().ToShortDateString ());
							}
						}

						// Each flag is set in at most one branch, so a product sends no more than
						// one event per check, each with its ID and trial state.
						if (startTrack) {
							Debug.Log ("SubscriptionEvents : startTrack");
							Dictionary<string, object> parameters = new Dictionary<string, object> () {
								{ "product_id", info.getProductId () },
								{ "is_trial", info.isFreeTrial ().ToString () }
							};
							SCore.AnalyticsManager.DesignEvent ("subscription_start", parameters);
						}
						if (renewTrack) {
							Debug.Log ("SubscriptionEvents : renewTrack");
							Dictionary<string, object> parameters = new Dictionary<string, object> () {
								{ "product_id", info.getProductId () },
								{ "is_trial", info.isFreeTrial ().ToString () }
							};
							SCore.AnalyticsManager.DesignEvent ("subscription_renew", parameters);
						}
						if (expiredTrack) {
							Debug.Log ("SubscriptionEvents : expiredTrack");
							Dictionary<string, object> parameters = new Dictionary<string, object> () {
								{ "product_id", info.getProductId () },
								{ "is_trial", info.isFreeTrial ().ToString () }
							};
							SCore.AnalyticsManager.DesignEvent ("subscription_expired", parameters);
						}

					}
				}
			}
		}


	}
}
