namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Gender meant to be used in ad requests.
    /// </summary>
    public enum Gender
    {
        /// <summary>Gender is not specified.</summary>
        Unknown,

        /// <summary>Male gender.</summary>
        Male,

        /// <summary>Female gender.</summary>
        Female
    }
}
