/*
 * Abstract Unity component for ad platforms: Init, readiness checks and show calls for
 * interstitial, rewarded and banner ads, plus start, completion and error events.
 */
namespace SCore
{
    [System.Serializable]
    public abstract class IAdsPlatform : UnityEngine.MonoBehaviour
    {
        public abstract event Callback.EventHandler StartEvent;
        public abstract event Callback.EventHandler CompletedEvent;

        public abstract event Callback.EventHandler ErrorEvent;

        public abstract void Init();


        public abstract bool IsInterstitialReady();

        public abstract void ShowInterstitial();

        public abstract bool IsRewardedReady();

        public abstract void ShowRewarded();

        public abstract void ShowBanner();

    }
}
