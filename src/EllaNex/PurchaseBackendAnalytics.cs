using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Security;
using SCore;
using MiniJSON;
using Facebook.Unity;

namespace EllaNex
{
	/// <summary>
	/// Unity attaches a Purchaser to the same GameObject whenever this component is added.
	/// </summary>
	[RequireComponent(typeof(Purchaser))]
	public class PurchaseBackendAnalytics : MonoBehaviour
	{
		/// <summary>
		/// Static events shared by every instance, raised after the backend request reports success
		/// or failure.
		/// </summary>
		public static event Action OnValidationSuccess;
		public static event Action OnValidationFail;
		
		private Purchaser purchaser;

		public string androidValidationUrl = string.Empty;
		public string iosValidationUrl = string.Empty;
		public string protect_key = string.Empty;

		// Use this for initialization
		void Start ()
		{
			// TrackPurchase reads the static Purchaser.lastPurchaseArgs, so that value must hold
			// the new purchase before OnSuccessPayment fires.
			Purchaser.OnSuccessPayment += TrackPurchase;
		}
		
		public void TrackPurchase ()
		{
			Debug.Log("PurchaseBackendAnalytics:TrackPurchase");
			// Any missing key, bad cast or Java bridge exception below ends tracking without
			// sending a request.
			try
			{
				string url = string.Empty;
				string receipt = Purchaser.lastPurchaseArgs.purchasedProduct.receipt;
				
				// The receipt is a JSON envelope whose Store and Payload keys are read next.
				var unity_receipt = (Dictionary<string, object>)Json.Deserialize(receipt);
				if (unity_receipt == null)
				{
					//Unity iap get wrong value
					throw new InvalidReceiptDataException();
				}
				string store = (string)unity_receipt["Store"];
				string payload = (string)unity_receipt["Payload"];
				// Payload is a JSON string whose "json" field is another JSON string, so two more
				// Deserialize calls reach packageName, productId, purchaseToken and orderId.
				var var_payload = (Dictionary<string, object>)Json.Deserialize(payload);
				var var_payload_json = (Dictionary<string, object>)Json.Deserialize((string)var_payload["json"]);
				string purchaseToken = (string)var_payload_json["purchaseToken"];
				url = androidValidationUrl ;
				url += "?";
				url += "packageName=" + (string)var_payload_json["packageName"];
				url += "&productId=" + (string)var_payload_json["productId"];
				url += "&purchaseToken=" + purchaseToken;
				url += "&orderId=" + (string)var_payload_json["orderId"];

				// The protect value hashes orderId directly followed by protect_key; orderId "A1"
				// with key "k" hashes "A1k".
				string hash = SCore.HashString.Hash((string)var_payload_json["orderId"] + protect_key);
				url += "&protect=" + hash;

				// The device advertising ID is fetched via the current Unity activity, and a
				// failure here aborts tracking through the catch.
				AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
				AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
				string addID = string.Empty;
				AndroidJavaClass up = new AndroidJavaClass("com.google.android.gms.ads.identifier.AdvertisingIdClient");
				AndroidJavaObject currentActivity2 = up.CallStatic<AndroidJavaObject>("getAdvertisingIdInfo", currentActivity);
				addID = currentActivity2.Call<string>("getId").ToString();

				// fbToken is appended even when empty, so the query always has the same keys.
				if(Facebook.Unity.FB.IsLoggedIn)
				{
					url += "&fbToken=" + AccessToken.CurrentAccessToken.TokenString;
				}
				else
				{
					url += "&fbToken=";
				}

				url += "&fbAppVersion=" + Application.version;
				url += "&fbadid=" + addID;

				// Only non-debug builds send the request, with 10 as the last Request argument.
				if(Debug.isDebugBuild == false)
				{
					WebRequestManager.Request(url, OnValidationSuccessResult, OnValidationFailResult, 10);
				}
				else
				{
					Debug.Log("NO purchase validation in debug build for protect analitycs!");
				}
			}
			catch (Exception)
			{
				//validation exception
			}
		}

		/// <summary>
		/// Logs the backend result, then raises OnValidationSuccess if it has subscribers.
		/// </summary>
		public void OnValidationSuccessResult(object result)
		{
			Debug.Log(result.ToString());
			
			if(OnValidationSuccess != null)
			{
				OnValidationSuccess();
			}
		}

		/// <summary>
		/// Logs the backend result, then raises OnValidationFail if it has subscribers.
		/// </summary>
		public void OnValidationFailResult(object result)
		{
			Debug.Log(result.ToString());
			if(OnValidationFail != null)
			{
				OnValidationFail();
			}
		}
	}
}
