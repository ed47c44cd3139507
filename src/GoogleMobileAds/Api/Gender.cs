namespace GoogleMobileAds.Api
{
    // Enum for representing gender
    public enum Gender
    {
        /// <summary>
        /// Unknown is zero, so a default Gender value means Unknown.
        /// </summary>
        Unknown = 0,
        Male = 1,
        Female = 2,
    }
}
