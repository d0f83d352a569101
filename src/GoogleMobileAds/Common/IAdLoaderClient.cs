namespace GoogleMobileAds.Common
{
    using System;
    using GoogleMobileAds.Api;

    /// <summary>
    /// The client interface for communication between
    /// AdLoader (C#) and an ad loader (Android, iOS).
    /// </summary>
    public interface IAdLoaderClient
    {
        /// <summary>
        /// AdLoader failed to load an ad.
        /// </summary>
        event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        /// <summary>
        /// An ICustomNativeTemplateAd has loaded.
        /// </summary>
        event EventHandler<CustomNativeEventArgs> OnCustomNativeTemplateAdLoaded;

        /// <summary>
        /// Loads an ad.
        /// </summary>
        /// <param name="request">Request - the ad request.</param>
        void LoadAd(AdRequest request);
    }
}
