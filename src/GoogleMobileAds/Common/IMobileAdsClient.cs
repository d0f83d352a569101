namespace GoogleMobileAds.Common
{
    /// <summary>
    /// The client interface for communication between the MobileAds (C#) and
    /// MobileAds (Android, iOS).
    /// </summary>
    public interface IMobileAdsClient
    {
        /// <summary>
        /// Initializes the Google Mobile Ads Unity Plugin with the given appId.
        /// </summary>
        /// <param name="appId"> The application ID of the app. See
        /// https://developers.google.com/admob/android/quick-start#import_the_mobile_ads_sdk
        /// for instructions on how to find the app ID.</param>
        void Initialize(string appId);

        /// <summary>
        /// Set the application volume. This may be overridden by a client if the application
        /// uses a platform (e.g. Android) to pipe audio through a device volume control.
        ///
        /// Values are clamped to the range [0.0, 1.0].
        ///
        /// Note: Setting an application volume modifies the volume used to render your application's
        /// audio. The result is that when publishers use an AdMob rewarded ad in their apps,
        /// AdMob cannot determine what the user or application volume was at the time the
        /// ad was played. Audio eCPMs in the AdMob dashboard cannot be trusted. To be clear,
        /// publishers should not use this method.
        /// </summary>
        /// <param name="volume">The new application volume.</param>
        void SetApplicationVolume(float volume);

        /// <summary>
        /// Sets whether the application audio is muted. This may be overridden by a client if the
        /// application uses a platform (e.g. Android) to pipe audio through a device volume control.
        ///
        /// Note: Muting an application modifies the volume used to render your application's
        /// audio. The result is that when publishers use an AdMob rewarded ad in their apps,
        /// AdMob cannot determine what the user or application volume was at the time the
        /// ad was played. Audio eCPMs in the AdMob dashboard cannot be trusted. To be clear,
        /// publishers should not use this method.
        /// </summary>
        /// <param name="muted">If set to <c>true</c>, sets the application audio muted.</param>
        void SetApplicationMuted(bool muted);

        /// <summary>
        /// Sets whether the application will automatically pause when backgrounded
        /// on iOS. If not set, the default value is true.
        /// </summary>
        void SetiOSAppPauseOnBackground(bool pause);
    }
}
