namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Ad Manager native ad types and their template ids.
    /// </summary>
    public enum NativeAdType
    {
        /// <summary>Custom Native Template</summary>
        CustomTemplate
    }
}
