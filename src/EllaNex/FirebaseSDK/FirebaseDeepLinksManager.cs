/*
 * Listens for Firebase dynamic links while this object lives, and runs the configured actions of
 * every entry in links whose url equals the received link's original string.
 */
using System;
using UnityEngine;
using Firebase.DynamicLinks;
using UnityEngine.Events;

namespace EllaNex.FirebaseSDK
{
	public class FirebaseDeepLinksManager : MonoBehaviour 
	{

		public FirebaseDeepLink[] links;

		// Use this for initialization
		void Start () 
		{
			DynamicLinks.DynamicLinkReceived += OnDynamicLink;
		}
		
		// Update is called once per frame
		void Update () 
		{
			
		}

		void OnDestroy ()
		{
			DynamicLinks.DynamicLinkReceived -= OnDynamicLink;
		}

		void OnDynamicLink(object sender, EventArgs args)
		{
			var evnet = args as ReceivedDynamicLinkEventArgs;
			Debug.Log("FirebaseDeepLinksManager:OnDynamicLink " + evnet.ReceivedDynamicLink.Url.OriginalString);
			ProcessLink(evnet.ReceivedDynamicLink.Url.OriginalString);
		}

		void ProcessLink(string url)
		{
			Debug.Log("FirebaseDeepLinksManager:ProcessLink " + url);
			foreach (var e in links)
			{
				// Exact string comparison; entries do not exclude each other, so each match fires,
				// including duplicates.
				if (e.url == url){
					e.actions.Invoke();
				}
			}
		}
		
		
	}
}
