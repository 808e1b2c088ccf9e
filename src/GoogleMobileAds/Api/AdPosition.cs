namespace GoogleMobileAds.Api
{
    /// <summary>
    /// The position of an Ad when shown on the screen.
    /// </summary>
    public enum AdPosition
    {
        /// <summary>The ad is positioned at the top of the screen.</summary>
        Top,

        /// <summary>The ad is positioned at the bottom of the screen.</summary>
        Bottom,

        /// <summary>The ad is positioned at the top left of the screen.</summary>
        TopLeft,

        /// <summary>The ad is positioned at the top right of the screen.</summary>
        TopRight,

        /// <summary>The ad is positioned at the bottom left of the screen.</summary>
        BottomLeft,

        /// <summary>The ad is positioned at the bottom right of the screen.</summary>
        BottomRight,

        /// <summary>The ad is positioned at the center of the screen.</summary>
        Center
    }
}
