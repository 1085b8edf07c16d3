/*
 * Lists the allowed screen positions for an ad, each name tied to a fixed integer from 0 (Top) to
 * 6 (Center).
 */
namespace GoogleMobileAds.Api
{
    public enum AdPosition
    {
        Top = 0,
        Bottom = 1,
        TopLeft = 2,
        TopRight = 3,
        BottomLeft = 4,
        BottomRight = 5,
        Center = 6,
    }
}
