/*
 * Serves AdMob banner, interstitial and rewarded video ads behind the SCore.IAdsPlatform interface
 * and reports outcomes through StartEvent, CompletedEvent and ErrorEvent. Init must run first: it
 * picks the ad unit IDs, hooks handlers onto the shared rewarded video instance and starts the
 * first preloads. Load state lives in static flags that the preload methods clear and the SDK load
 * callbacks set, and Update reads them to retry loads while the IsReady methods report them. A
 * reward from the SDK only sets a static flag, which Update turns into CompletedEvent on its next
 * run.
 */
using System;
using UnityEngine;

using GoogleMobileAds;
using GoogleMobileAds.Api;

namespace EllaNex
{
    /// <summary>
    /// AdMob Controller.
    /// </summary>
    public class AdMobController : SCore.IAdsPlatform
    {
        /// <summary>
        /// Raised after a loaded interstitial or rewarded video is shown, and right after a banner
        /// load is requested.
        /// </summary>
        public override event SCore.Callback.EventHandler StartEvent;
        /// <summary>
        /// Raised when an interstitial closes, and from Update once per rewarded video reward.
        /// </summary>
        public override event SCore.Callback.EventHandler CompletedEvent;
        /// <summary>
        /// Raised when a show is requested with nothing loaded, and on every rewarded video close.
        /// </summary>
        public override event SCore.Callback.EventHandler ErrorEvent;

        /// <summary>
        /// True while a load request is in flight; Update skips retries while it is set, and the
        /// loaded and failed callbacks clear it.
        /// </summary>
        private bool rewardedLoading=false;
        private bool interstitialLoading=false;

        /// <summary>
        /// Gates the preloads started in Init and in Update.
        /// </summary>
        public bool isEnabled = true;

        /// <summary>
        /// Seconds of unscaled time between retry checks; Init also waits this long before the
        /// first check.
        /// </summary>
        public float reloadTime = 30;
        float reloadTimer = 0;

        [Header("Android:")]
        public string bannerID_Android = string.Empty;
        public string interstitialID_Android = string.Empty;
        public string rewardedVideoID_Android = string.Empty;

        [Header("iOS:")]
        public string bannerID_iOS = string.Empty;
        public string interstitialID_iOS = string.Empty;
        public string rewardedVideoID_iOS = string.Empty;

        /// <summary>
        /// Static, so these ad objects and the load flags below are shared by every instance of the
        /// controller.
        /// </summary>
        public static GoogleMobileAds.Api.InterstitialAd interstitial;
        public static GoogleMobileAds.Api.RewardBasedVideoAd rewardedVideo;

        /// <summary>
        /// Set only by the loaded callbacks and cleared by each preload, so right after a preload
        /// starts the ad reports not ready until the new one arrives.
        /// </summary>
        static bool interstitialIsLoaded = false;
        static bool rewardedIsLoaded = false;

        /// <summary>
        /// Filled by Init and read by the preload and banner methods, so those must not run before
        /// Init.
        /// </summary>
        static string bannerID;
        static string interstitialID;
        static string rewardedVideoID;

        /// <summary>
        /// Set by the SDK reward callback and consumed by Update, which raises CompletedEvent once
        /// and clears it.
        /// </summary>
        static bool rewarded = false;
        [Space]
        public string testDeviceID = "YOUR_TEST_DEVICE_ID";
        /// <summary>
        /// Copy of Debug.isDebugBuild taken in Init; it selects test-device requests for rewarded
        /// and banner loads.
        /// </summary>
        static bool isDebug = false;
        public static GoogleMobileAds.Api.BannerView banner = null;
        
        public override void Init()
        {
            Debug.Log("AdMobController.Init");
            isDebug = Debug.isDebugBuild;
            reloadTimer = reloadTime;

            // Debug builds use the fixed unit IDs below; release builds use the inspector's
            // Android IDs.
            if (Debug.isDebugBuild)
            {
                bannerID = "ca-app-pub-3940256099942544/6300978111";
                interstitialID = "ca-app-pub-3940256099942544/1033173712";
                rewardedVideoID = "ca-app-pub-3940256099942544/5224354917";
            }
            else
            {
                bannerID = bannerID_Android;
                interstitialID = interstitialID_Android;
                rewardedVideoID = rewardedVideoID_Android;
            }

            if (isEnabled)
            {
                Debug.Log("AdMobController[IsEnabled]");
                // The rewarded video object is a single shared SDK instance, so each Init call
                // adds another set of these handlers to it.
                rewardedVideo = GoogleMobileAds.Api.RewardBasedVideoAd.Instance;
                Debug.Log("AdMobController[rewardedVideo = RewardBasedVideoAd.Instance]");
                rewardedVideo.OnAdLoaded += OnVideoLoaded;
                rewardedVideo.OnAdFailedToLoad += OnVideoFailedToLoad;
                rewardedVideo.OnAdRewarded += OnVideoRewarded;
                rewardedVideo.OnAdClosed += OnVideoClosed;

                // Both full-screen ads start loading at once; the banner loads only when
                // ShowBanner is called.
                RewardedVideoPreLoad();
                InterstitialPreLoad();
            }
        }
        
        private void Update()
        {
            // Counts down in unscaled time, so setting the time scale to zero does not stop the
            // retries.
            if (reloadTimer > 0)
            {
                reloadTimer -= Time.unscaledDeltaTime;
            }
            else if (isEnabled)
            {                
                reloadTimer = reloadTime;
                // While ads are enabled, every reloadTime seconds a preload is retried only when
                // nothing is loaded and no request is in flight, so a failed load gets retried
                // without stacking duplicate requests.
                if(!interstitialLoading && !interstitialIsLoaded)
                {
                    InterstitialPreLoad();                    
                }
                if (!rewardedLoading && !rewardedIsLoaded)
                {
                    RewardedVideoPreLoad();                    
                }
            }
            // Checked on every Update regardless of isEnabled, so a reward from the SDK reaches
            // listeners on the next Update.
            if(rewarded)
            {
                if (CompletedEvent != null)
                {
                    CompletedEvent.Invoke();
                }
                rewarded = false;
            }
        }

        /// <summary>
        /// Reports the cached flag, while ShowRewarded asks rewardedVideo.IsLoaded() directly.
        /// </summary>
        public override bool IsRewardedReady()
        {
            return rewardedIsLoaded;
        }
        public override void ShowRewarded()
        {
            Debug.Log("AdMobController.ShowVideo() : Video is loaded = " + rewardedVideo.IsLoaded());
            // No load is started here when nothing is ready; Update's retry or a later close
            // starts the next one.
            if (rewardedVideo.IsLoaded())
            {
                rewardedVideo.Show();

                if (StartEvent != null)
                {
                    StartEvent.Invoke();
                }
            }
            else if (ErrorEvent != null)
            {
                ErrorEvent.Invoke();
            }
        }

        private void OnVideoClosed(object sender, EventArgs e)
        {
            Debug.Log("AdMobController.OnVideoClosed()=====");
            // The next video starts loading as soon as this one closes. The reward itself reaches
            // listeners separately, through the flag Update consumes.
            RewardedVideoPreLoad();

            if (ErrorEvent != null)
            {
                ErrorEvent.Invoke();
            }
        }

        private void RewardedVideoPreLoad()
        {
            Debug.Log("AdMobController.RewardedVideoPreLoad()====");
            // Marking the request in flight and clearing the ready flag before loading keeps
            // Update from sending a second request until a callback answers.
            rewardedLoading = true;
            rewardedIsLoaded = false;
            if (isDebug)
            {
                Debug.Log("Debug video preload");
                rewardedVideo.LoadAd(new AdRequest.Builder().AddTestDevice("SIMULATOR").AddTestDevice(testDeviceID).Build(), rewardedVideoID);
            }
            else
            {
                rewardedVideo.LoadAd(new AdRequest.Builder().Build(), rewardedVideoID);
            }
        }

        private void OnVideoLoaded(object sender, EventArgs e)
        {
            Debug.Log("AdMobController.OnVideoLoaded()===");
            rewardedLoading = false;
            rewardedIsLoaded = true;
        }

        private void OnVideoFailedToLoad(object sender, AdFailedToLoadEventArgs e)
        {
            Debug.Log("AdMobController.OnVideoFailedToLoad() == " + e.Message);
            // Only the in-flight flag is cleared and the ready flag stays false, so Update retries
            // after the next reloadTime interval.
            rewardedLoading = false;
        }

        private void OnVideoRewarded(object sender, GoogleMobileAds.Api.Reward reward)
        {
            Debug.Log("AdMobController.OnVideoRewarded() ==== REWARD:" + reward.Amount);
            rewarded = true;
        }

        private void OnBannerLoaded(object sender, EventArgs args)
        {
            Debug.Log("AdMobController.OnBannerLoaded()");
        }
        
        // Banner
        public override void ShowBanner()
        {
            Debug.Log("AdMobController.ShowBanner()===");
            // Create a 320x50 banner at the bottom of the screen.
            banner = new BannerView(bannerID, AdSize.Banner, AdPosition.Bottom);
            AdRequest request;
            if (isDebug)
            {
                request = new AdRequest.Builder()
                .AddTestDevice("SIMULATOR")
                .AddTestDevice(testDeviceID)
                .Build();
            }
            else
            {
                request = new AdRequest.Builder()
                .Build();
            }
            
            // StartEvent is raised right after the load request, before OnBannerLoaded reports
            // that the banner arrived.
            banner.OnAdLoaded += OnBannerLoaded;
            banner.LoadAd(request);

            if (StartEvent != null)
            {
                StartEvent.Invoke();
            }
        }

        private void InterstitialPreLoad()
        {
            Debug.Log("AdMobController.InterstitialPreLoad()=");
            interstitialLoading = true;
            interstitialIsLoaded = false;

            // A fresh InterstitialAd is built for each load because the previous object is
            // destroyed when it closes or fails to load; the handlers are attached to this new
            // object only.
            interstitial = new GoogleMobileAds.Api.InterstitialAd(interstitialID);
            AdRequest request;
            // Unlike the rewarded and banner loads, this reads Debug.isDebugBuild directly instead
            // of isDebug.
            if(UnityEngine.Debug.isDebugBuild)
            {
                request = new AdRequest.Builder()
                .AddTestDevice("SIMULATOR")
                .AddTestDevice(testDeviceID)
                .Build();
            }
            else
            {
                request = new AdRequest.Builder()                
                .Build();
            }

            interstitial.OnAdLoaded += OnInterstitialLoaded;
            interstitial.OnAdClosed += OnInterstitialClosed;
            interstitial.OnAdFailedToLoad += OnInterstitialFailedToLoad;
            interstitial.LoadAd(request);
        }

        void OnInterstitialFailedToLoad (object sender, AdFailedToLoadEventArgs e)
        {
            Debug.Log ("AdMobController: OnInterstitialFailedToLoad()");
            // The failed ad object is destroyed and the ready flag stays false, so a later Update
            // retry builds a new one.
            interstitialLoading = false;
            ((GoogleMobileAds.Api.InterstitialAd)sender).Destroy();
        }

        private void OnInterstitialClosed(object sender, EventArgs e)
        {
            // The closed ad is done with; the next one has been loading since it was shown.
            ((GoogleMobileAds.Api.InterstitialAd)sender).Destroy();
            if (CompletedEvent != null)
            {
                CompletedEvent.Invoke();
            }
        }
        
        //Interstitial
        public override bool IsInterstitialReady()
        {
            return interstitialIsLoaded;
        }
        public override void ShowInterstitial()
        {
            Debug.Log("AdMobController.ShowInterstitial()=  isLoaded= " + interstitialIsLoaded);
            if (interstitialIsLoaded)
            {
                // CompletedEvent fires when the player closes the ad (OnInterstitialClosed).
                interstitial.Show();

                // Preloading right after Show replaces the static interstitial and clears the
                // ready flag, so a second ShowInterstitial before the new ad loads raises
                // ErrorEvent.
                InterstitialPreLoad();

                if (StartEvent != null)
                {
                    StartEvent.Invoke();
                }
            }
            else if(ErrorEvent != null)
            {
                ErrorEvent.Invoke();
            }
        }
        
        private void OnInterstitialLoaded(object sender, EventArgs args)
        {
            Debug.Log("AdMobController.OnInterstitialLoaded()");
            // Both flags change together, so Update stops retrying until the next preload clears
            // the ready flag.
            interstitialLoading = false;
            interstitialIsLoaded = true;
        }
    }
}
