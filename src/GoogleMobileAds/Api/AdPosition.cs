namespace GoogleMobileAds.Api
{
    // Represents the position of the banner ad.
    public enum AdPosition
    {
        /// <summary>
        /// Numbered explicitly, so reordering these members keeps their values.
        /// </summary>
        Top = 0,
        Bottom = 1,
        TopLeft = 2,
        TopRight = 3,
        BottomLeft = 4,
        BottomRight = 5,
    }
}
