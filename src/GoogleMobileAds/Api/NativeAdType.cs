namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Represents supported native ad types.
    /// </summary>
    public enum NativeAdType
    {
        /// <summary>
        /// A custom template.
        /// </summary>
        CustomTemplate = 0
    }
}
