using System.Collections.Generic;

namespace GoogleMobileAds.Common
{
    // Client interface for custom native templates.
    public interface ICustomNativeTemplateClient
    {
        /// <summary>
        /// Returns the custom template ID.
        /// </summary>
        string GetTemplateId();

        /// <summary>
        /// Retrieves the image from assets using the given key.
        /// </summary>
        /// <returns>byte array containing image data or null</returns>
        byte[] GetImageByteArray(string key);

        /// <summary>
        /// Retrieves image, video, or unconfigured assets from the custom native template
        /// ad's list of assets.
        /// </summary>
        /// <returns>List of asset name strings or null</returns>
        List<string> GetAvailableAssetNames();

        /// <summary>
        /// Retrieves text value for the given key.
        /// </summary>
        /// <returns>string value or null</returns>
        string GetText(string key);

        /// <summary>
        /// Performs a click action based on the given parameter.
        /// </summary>
        void PerformClick(string assetName);

        /// <summary>
        /// Records native ad impression with platform SDK.
        /// </summary>
        void RecordImpression();
    }
}
