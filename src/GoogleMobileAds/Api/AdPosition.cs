namespace GoogleMobileAds.Api
{
    // Describes positions on screen where an ad can be placed.
    public enum AdPosition
    {
        /// <summary>
        /// Implicit values run from 0 (Top) to 5 (BottomRight) in declaration order.
        /// </summary>
        Top,
        Bottom,
        TopLeft,
        TopRight,
        BottomLeft,
        BottomRight
    }
}
