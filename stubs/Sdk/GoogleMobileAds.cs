// Stand-in for the Google Mobile Ads SDK (GoogleMobileAds, GoogleMobileAds.Api): ads load at once;
// showing one reports it watched and closed (a rewarded ad reports its reward first), between frames.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        public class Builder
        {
            /// <summary>
            /// The device id is dropped here. The real builder marks that device as a test device
            /// in the request.
            /// </summary>
            public Builder AddTestDevice(string deviceId)
            {
                return this;
            }

            public AdRequest Build()
            {
                return new AdRequest();
            }
        }
    }

    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize();
    }

    public enum AdPosition
    {
        Bottom
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message { get; set; }
    }

    public class Reward : EventArgs
    {
        public string Type { get; set; }
        public double Amount { get; set; }
    }

    public class RewardBasedVideoAd
    {
        public static RewardBasedVideoAd Instance { get; } = new RewardBasedVideoAd();

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<Reward> OnAdRewarded;
        public event EventHandler<EventArgs> OnAdClosed;

        bool loaded;

        public void LoadAd(AdRequest request, string adUnitId)
        {
            loaded = true;
            if (OnAdLoaded != null)
            {
                OnAdLoaded(this, EventArgs.Empty);
            }
        }

        public bool IsLoaded()
        {
            return loaded;
        }

        public void Show()
        {
            loaded = false;
            Engine.Post(() =>
            {
                if (OnAdRewarded != null)
                {
                    // The reward is always type "coins", amount 1, whatever the ad unit. The real
                    // SDK reports the reward type and amount set up for the unit.
                    OnAdRewarded(this, new Reward { Type = "coins", Amount = 1 });
                }
                if (OnAdClosed != null)
                {
                    OnAdClosed(this, EventArgs.Empty);
                }
            });
        }
    }

    public class InterstitialAd
    {
        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdClosed;

        bool loaded;

        public InterstitialAd(string adUnitId)
        {
        }

        public void LoadAd(AdRequest request)
        {
            loaded = true;
            if (OnAdLoaded != null)
            {
                OnAdLoaded(this, EventArgs.Empty);
            }
        }

        public bool IsLoaded()
        {
            return loaded;
        }

        public void Show()
        {
            loaded = false;
            Engine.Post(() =>
            {
                if (OnAdClosed != null)
                {
                    OnAdClosed(this, EventArgs.Empty);
                }
            });
        }

        public void Destroy()
        {
            loaded = false;
        }
    }

    public class BannerView
    {
        public event EventHandler<EventArgs> OnAdLoaded;

        /// <summary>
        /// Nothing is placed on screen here. The real BannerView shows a banner of that size at
        /// that position once it has loaded.
        /// </summary>
        public BannerView(string adUnitId, AdSize adSize, AdPosition position)
        {
        }

        public void LoadAd(AdRequest request)
        {
            if (OnAdLoaded != null)
            {
                OnAdLoaded(this, EventArgs.Empty);
            }
        }
    }
}
