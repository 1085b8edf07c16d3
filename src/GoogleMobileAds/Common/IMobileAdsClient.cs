namespace GoogleMobileAds.Common
{
    // This interface defines the mobile ads client interface that is
    // exposed by the GoogleMobileAds plugin.
    public interface IMobileAdsClient
    {
        // Initializes the the Google Mobile Ads SDK with the specific app ID.
        void Initialize(string appId);

        // Sets the application volume. Sets 1.0f by default. Use 0 to mute
        // sound. Also see SetApplicationMuted().
        void SetApplicationVolume(float volume);

        // Sets whether or not the application is muted. Should only use when the
        // application is built with platform code.
        void SetApplicationMuted(bool muted);
    }
}
