// Stand-in for Google Mobile Ads' InterstitialAd: no real ads; a load succeeds at once, and Show opens and then closes the ad.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message { get; set; }
    }

    public class InterstitialAd
    {
        readonly string adUnitId;
        bool loaded;
        bool destroyed;

        public InterstitialAd(string _adUnitId)
        {
            adUnitId = _adUnitId;
        }

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<EventArgs> OnAdClosed;
        public event EventHandler<EventArgs> OnAdLeavingApplication;

        /// <summary>
        /// Loads at once and raises OnAdLoaded; a destroyed ad raises OnAdFailedToLoad.
        /// </summary>
        public void LoadAd(AdRequest _request)
        {
            if (destroyed)
            {
                if (OnAdFailedToLoad != null)
                {
                    OnAdFailedToLoad(this, new AdFailedToLoadEventArgs { Message = "The ad was destroyed" });
                }
                return;
            }
            loaded = true;
            Debug.Log("Interstitial " + adUnitId + " loaded");
            if (OnAdLoaded != null)
            {
                OnAdLoaded(this, EventArgs.Empty);
            }
        }

        public bool IsLoaded()
        {
            return loaded && !destroyed;
        }

        /// <summary>
        /// A loaded ad is used up: OnAdOpening, then OnAdClosed. An ad not loaded shows nothing.
        /// </summary>
        public void Show()
        {
            if (!IsLoaded())
            {
                Debug.Log("Interstitial " + adUnitId + " is not ready to be shown");
                return;
            }
            loaded = false;
            Debug.Log("Interstitial " + adUnitId + " shown");
            if (OnAdOpening != null)
            {
                OnAdOpening(this, EventArgs.Empty);
            }
            if (OnAdClosed != null)
            {
                OnAdClosed(this, EventArgs.Empty);
            }
        }

        public void Destroy()
        {
            destroyed = true;
            loaded = false;
        }
    }
}
