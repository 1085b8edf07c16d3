using System;
using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common
{
    // This interface defines the adloader client interface that is  exposed
    // by the GoogleMobileAds plugin.
    public interface IAdLoaderClient
    {
        // Registers the AdFailedToLoad event callback.
        event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        // Registers the handler for custom native template ad loaded events.
        event EventHandler<CustomNativeEventArgs> OnCustomNativeTemplateAdLoaded;

        // Call to request the adloader client to load an ad.
        void LoadAd(AdRequest request);
    }
}
