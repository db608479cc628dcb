namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Unknown is declared first, so both 0 and default(Gender) mean Unknown.
    /// </summary>
    public enum Gender
    {
        Unknown,
        
        /// <summary>
        /// Indicates that this ad or AdLoader request should be optimized for a male
        /// audience.
        /// </summary>
        Male,
        
        /// <summary>
        /// Indicates that this ad or AdLoader request should be optimized for a female
        /// audience.
        /// </summary>
        Female
    }
}
