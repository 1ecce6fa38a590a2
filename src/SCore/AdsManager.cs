/*
 * Finds the scene's ad platform once, caches it, and subscribes OnCompleted to its completion
 * event a single time. ShowAd stores the reward callback, and OnCompleted runs it later. Only one
 * callback is pending at a time.
 */
using System;

namespace SCore
{
    /// <summary>
    /// Front for the ads platform in the scene (an IAdsPlatform such as AdMobController). A rewarded
    /// ad pays through the callback given to ShowAd once the platform reports it completed.
    /// </summary>
    public static class AdsManager
    {
        public enum ADSTYPES
        {
            INTERSTITIAL,
            REWARDED
        }

        private static IAdsPlatform platform;
        private static Action onCompleted;

        private static IAdsPlatform GetPlatform()
        {
            if (platform == null)
            {
                // Lookup repeats on later calls while no platform has been found.
                platform = UnityEngine.Object.FindObjectOfType<IAdsPlatform>();
                if (platform != null)
                {
                    platform.CompletedEvent += OnCompleted;
                }
            }
            return platform;
        }

        public static bool IsEnabled()
        {
            return GetPlatform() != null;
        }

        public static bool IsAnyAdsReady(ADSTYPES type)
        {
            if (GetPlatform() == null)
            {
                return false;
            }
            // The cached field is used directly because GetPlatform just confirmed it is set.
            return type == ADSTYPES.REWARDED ? platform.IsRewardedReady() : platform.IsInterstitialReady();
        }

        public static void ShowAd(ADSTYPES type, Action onRewarded = null)
        {
            if (GetPlatform() == null)
            {
                return;
            }
            // This replaces any pending callback; an interstitial call without a callback clears
            // it to null.
            onCompleted = onRewarded;
            if (type == ADSTYPES.REWARDED)
            {
                platform.ShowRewarded();
            }
            else
            {
                platform.ShowInterstitial();
            }
        }

        private static void OnCompleted()
        {
            // The callback is cleared before it runs, so one completion pays once, and a ShowAd
            // made inside the callback keeps its own new callback.
            Action callback = onCompleted;
            onCompleted = null;
            if (callback != null)
            {
                callback();
            }
        }
    }
}
