// Stand-in for the Google Mobile Ads SDK: no network and no real ads. A load completes on the next
// frame and raises OnAdLoaded; showing an ad writes which one it shows and uses it up.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() => new AdRequest();
        }
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message;
    }

    public class CustomNativeEventArgs : EventArgs
    {
    }

    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize();
    }

    public static class MobileAds
    {
        public static void Initialize(string appId) => Debug.Log("Ads: initialized " + appId);
    }

    public class FullScreenAd
    {
        private string blockId;
        private bool loaded;

        public event EventHandler<EventArgs> OnAdLoaded;

        protected void Load(string adUnitId)
        {
            blockId = adUnitId;
            Engine.Later(() =>
            {
                loaded = true;
                OnAdLoaded?.Invoke(this, EventArgs.Empty);
            });
        }

        public bool IsLoaded() => loaded;

        public void Show()
        {
            if (loaded)
            {
                loaded = false;
                Debug.Log("Ads: showing " + GetType().Name + " " + blockId);
            }
        }
    }

    public class InterstitialAd : FullScreenAd
    {
        private readonly string adUnitId;

        public InterstitialAd(string adUnitId)
        {
            this.adUnitId = adUnitId;
        }

        public void LoadAd(AdRequest request) => Load(adUnitId);
    }

    public class RewardBasedVideoAd : FullScreenAd
    {
        public static RewardBasedVideoAd Instance { get; } = new RewardBasedVideoAd();

        public void LoadAd(AdRequest request, string adUnitId) => Load(adUnitId);
    }

    public class BannerView
    {
        private readonly string adUnitId;

        public BannerView(string adUnitId, AdSize adSize, AdPosition position)
        {
            this.adUnitId = adUnitId;
        }

        public bool shown { get; private set; }

        public void LoadAd(AdRequest request) => Debug.Log("Ads: banner requested " + adUnitId);

        public void Show()
        {
            shown = true;
            Debug.Log("Ads: banner shown " + adUnitId);
        }

        public void Hide()
        {
            shown = false;
            Debug.Log("Ads: banner hidden " + adUnitId);
        }
    }
}
