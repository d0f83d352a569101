namespace GoogleMobileAds.Api
{
    using System;

    /// <summary>
    /// <para>A Gender specified for ad targeting. All values map to values in
    /// com.google.android.gms.ads.AdRequest and GADGender.</para>
    /// </summary>
    [Obsolete("Gender has been removed from Admob SDKs https://developers.google.com/admob/android/rel-notes#admob_sdk_1900.")]
    public enum Gender
    {
        /// <summary>
        /// Unknown gender.
        /// </summary>
        Unknown = 0,

        /// <summary>
        /// Male gender.
        /// </summary>
        Male = 1,

        /// <summary>
        /// Female gender.
        /// </summary>
        Female = 2,
    }
}
