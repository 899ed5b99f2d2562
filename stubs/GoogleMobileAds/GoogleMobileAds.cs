// Stand-in for the AdMob plug-in: only the members that AdmobAds calls. There is no ad network
// here: a requested ad fills one second of Time.time later, and what the phone's screen would
// show is written through Debug.Log.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public static class MobileAds
    {
        public static void Initialize(string appId)
        {
            Debug.Log("Mobile Ads initialized for " + appId);
        }
    }

    public class AdRequest
    {
        public class Builder
        {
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

    public class Reward : EventArgs
    {
    }

    /// <summary>
    /// One requested ad: loaded one second after the request, used up when shown.
    /// </summary>
    internal class Fill
    {
        private float loadedAt = float.MaxValue;

        public void Request()
        {
            loadedAt = Time.time + 1;
        }

        public bool IsLoaded()
        {
            return Time.time >= loadedAt;
        }

        public bool UseUp()
        {
            bool loaded = IsLoaded();
            loadedAt = float.MaxValue;
            return loaded;
        }
    }

    public class RewardBasedVideoAd
    {
        public static readonly RewardBasedVideoAd Instance = new RewardBasedVideoAd();

        public event EventHandler<Reward> OnAdRewarded;

        private readonly Fill fill = new Fill();

        public void LoadAd(AdRequest request, string adUnitId)
        {
            fill.Request();
        }

        public bool IsLoaded()
        {
            return fill.IsLoaded();
        }

        /// <summary>
        /// The video plays to its end at once and pays its reward.
        /// </summary>
        public void Show()
        {
            if (fill.UseUp())
            {
                Debug.Log("Rewarded video played");
                if (OnAdRewarded != null)
                {
                    OnAdRewarded(this, new Reward());
                }
            }
        }
    }

    public class InterstitialAd
    {
        private static InterstitialAd onScreen = null;

        public event EventHandler<EventArgs> OnAdClosed;

        private readonly string adUnitId;
        private readonly Fill fill = new Fill();

        public InterstitialAd(string adUnitId)
        {
            this.adUnitId = adUnitId;
        }

        public void LoadAd(AdRequest request)
        {
            fill.Request();
        }

        public bool IsLoaded()
        {
            return fill.IsLoaded();
        }

        public void Show()
        {
            if (fill.UseUp())
            {
                Debug.Log("Interstitial " + adUnitId + " shown");
                onScreen = this;
            }
        }

        /// <summary>
        /// Releases the ad: it is no longer loaded and raises no more events.
        /// </summary>
        public void Destroy()
        {
            fill.UseUp();
            OnAdClosed = null;
        }

        /// <summary>
        /// The player closes the interstitial on screen, if there is one.
        /// </summary>
        public static void CloseOnScreen()
        {
            InterstitialAd closed = onScreen;
            onScreen = null;
            if (closed != null)
            {
                Debug.Log("Interstitial " + closed.adUnitId + " closed");
                if (closed.OnAdClosed != null)
                {
                    closed.OnAdClosed(closed, EventArgs.Empty);
                }
            }
        }
    }

    public class BannerView
    {
        private readonly string adUnitId;
        private readonly AdPosition position;

        public BannerView(string adUnitId, AdSize adSize, AdPosition position)
        {
            this.adUnitId = adUnitId;
            this.position = position;
        }

        public void LoadAd(AdRequest request)
        {
            Debug.Log("Banner " + adUnitId + " loaded at " + position);
        }

        public void Show()
        {
            Debug.Log("Banner " + adUnitId + " shown at " + position);
        }

        public void Hide()
        {
            Debug.Log("Banner " + adUnitId + " hidden");
        }
    }
}
