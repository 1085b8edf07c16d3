/*
 * Lists the native ad formats; CustomTemplate, with the value 0, is the only one.
 */
namespace GoogleMobileAds.Api
{
    public enum NativeAdType
    {
        CustomTemplate = 0,
    }
}
