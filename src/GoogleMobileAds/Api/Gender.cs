/*
 * Lists gender values for ad requests as fixed integers, with Unknown as 0.
 */
namespace GoogleMobileAds.Api
{
    public enum Gender
    {
        Unknown = 0,
        Male = 1,
        Female = 2,
    }
}
