/*
 * Fetches Firebase Remote Config at Start and again whenever the app resumes, activates the
 * fetched values and raises ConfigUpdatedEvent so listeners can reread them through GetValue.
 * OnInitActions is invoked at startup whether the first fetch completes, Play Services are
 * unavailable or loading throws. IsLoadedOnStart becomes true only when the first fetch completes.
 */
using System;
using System.Threading.Tasks;
using UnityEngine;
using Firebase.RemoteConfig;
using SCore;
using UnityEngine.Events;
using SCore.Callback;
using EllaNex.Utils;

namespace EllaNex.FirebaseSDK
{
	[RequireComponent(typeof(IServiceLoadingStep))]
	public class FirebaseRemoteConfigManager : MonoBehaviourSingleton<FirebaseRemoteConfigManager>
	{
		public static event SCore.Callback.EventHandler ConfigUpdatedEvent;
		public static bool IsLoadedOnStart;
		public UnityEvent OnInitActions;

		// Use this for initialization
		void Start ()
		{
			try
			{
				LoadRemoteConfig();				
			}
			catch(Exception e)
			{
				Debug.Log("FirebaseRemoteConfigManager failed to load. Message: " + e.Message);
				Instance.OnInitActions.Invoke();
			}
            
		}
        
		static void LoadRemoteConfig()
		{
			if (Utils.Utils.GetPlayServicesState() != Utils.Utils.PlayServicesState.Available)
			{
				Debug.Log("FirebaseRemoteConfigManager failed to load. Play servises is not avaliable");
				Instance.OnInitActions.Invoke();
				return;
			} 
			
			// TimeSpan.Zero passes a zero cache expiration, so values are fetched from the server
			// rather than served from the local cache.
			Task fetchTask = FirebaseRemoteConfig.FetchAsync(TimeSpan.Zero);
			fetchTask.ContinueWith(LoadComplete, TaskScheduler.FromCurrentSynchronizationContext());
		}

		/// <summary>
		/// Runs as a task continuation on the Unity main thread, and activates even when the fetch
		/// failed.
		/// </summary>
		private static void LoadComplete(Task fetchTask)
		{
			FirebaseRemoteConfig.ActivateFetched();
			IsLoadedOnStart = true;
			if (ConfigUpdatedEvent != null)
				ConfigUpdatedEvent();
			Instance.OnInitActions.Invoke();
		}

		/// <summary>
		/// Refetches when the app returns from pause, not when it pauses.
		/// </summary>
		void OnApplicationPause(bool pause)
		{
			if (!pause)
				UpdateRemoteConfig();
		}
        
		public static void UpdateRemoteConfig()
		{
			if (Utils.Utils.GetPlayServicesState() != Utils.Utils.PlayServicesState.Available)
			{
				Debug.Log("FirebaseRemoteConfigManager failed to update. Play servises is not avaliable");
				return;
			} 
			
			Task fetchTask = FirebaseRemoteConfig.FetchAsync(TimeSpan.Zero);
			fetchTask.ContinueWith(UpdateComplete, TaskScheduler.FromCurrentSynchronizationContext());
		}
		
		/// <summary>
		/// Unlike LoadComplete, leaves IsLoadedOnStart and OnInitActions untouched.
		/// </summary>
		private static void UpdateComplete(Task fetchTask)
		{
			FirebaseRemoteConfig.ActivateFetched();
			if (ConfigUpdatedEvent != null)
				ConfigUpdatedEvent();
		}

		/// <summary>
		/// Any exception from the lookup yields an empty string, which RemoteConfigComponent treats
		/// as no value.
		/// </summary>
		public static string GetValue(string key)
		{
			try
			{
				ConfigValue configValue = FirebaseRemoteConfig.GetValue(key);
				return configValue.StringValue;
			}
			catch
			{
				return string.Empty;
			}
		}
	}
}
