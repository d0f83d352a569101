namespace GoogleMobileAds.Common
{
    using System.Collections.Generic;
    using UnityEngine;

    /// <summary>
    /// The client interface for communication between
    /// CustomNativeTemplateAd (C#) and a CustomNative
    /// ad client (Android, iOS) attached to a MonoBehavior.
    /// </summary>
    public interface ICustomNativeTemplateClient
    {
        /// <summary>
        /// Gets the template ID of the underlying CustomNative.
        /// </summary>
        /// <returns>Returns the template ID.</returns>
        string GetTemplateId();

        /// <summary>
        /// Gets the image for the given key.
        /// </summary>
        /// <param name="key">Key.</param>
        /// <returns>Returns a byte array representing the image.</returns>
        byte[] GetImageByteArray(string key);

        /// <summary>
        /// Gets a list of both the available image and
        /// string assets in the ad.
        /// </summary>
        /// <returns>Returns a list of strings.</returns>
        List<string> GetAvailableAssetNames();

        /// <summary>
        /// Gets the text corresponding to the given key.
        /// </summary>
        /// <param name="key">Key.</param>
        /// <returns>Returns the text corresponding to the key.
        /// </returns>
        string GetText(string key);

        /// <summary>
        /// Processes a click on an ad asset.
        /// </summary>
        /// <param name="assetName">Asset name.</param>
        void PerformClick(string assetName);

        /// <summary>
        /// Records an impression for Google.
        /// </summary>
        void RecordImpression();
    }
}
