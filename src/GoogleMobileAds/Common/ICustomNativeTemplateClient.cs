using System.Collections.Generic;
using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common
{
    // This interface defines the ICustomNativeTemplateClient interface that is
    // exposed by the GoogleMobileAds plugin.
    public interface ICustomNativeTemplateClient
    {
        // Returns the template id for this ad.
        string GetTemplateId();

        // Returns the image byte array corresponding to the key.
        byte[] GetImageByteArray(string key);

        // Returns a list of all asset names.
        List<string> GetAvailableAssetNames();

        // Returns the text field corresponding to the key.
        string GetText(string key);

        // Informs the ad server about a click on an asset.
        void PerformClick(string assetName);

        // Informs the ad server about an impression recorded manually.
        void RecordImpression();
    }
}
