namespace GoogleMobileAds.Api
{
    // Gender
    // http://developers.google.com/android/reference/com/google/android/gms/ads/AdRequest
    public enum Gender
    {
        /// <summary>
        /// Unknown is zero, so it is the default for an unset Gender.
        /// </summary>
        Unknown = 0,
        Male = 1,
        Female = 2
    } // enum Gender
} // namespace GoogleMobileAds.Api
