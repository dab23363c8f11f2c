namespace GoogleMobileAds.Api
{
    using GoogleMobileAds.Common;


    /// <summary>
    /// A set of fixed positions for display ads.
    /// </summary>
    public enum AdPosition
    {
        /// <summary>
        /// The top of the screen, centered horizontally.
        /// </summary>
        Top,

        /// <summary>
        /// The bottom of the screen, centered horizontally.
        /// </summary>
        Bottom,

        /// <summary>
        /// The top left edge of the screen.
        /// </summary>
        TopLeft,

        /// <summary>
        /// The top right edge of the screen.
        /// </summary>
        TopRight,

        /// <summary>
        /// The bottom left edge of the screen.
        /// </summary>
        BottomLeft,

        /// <summary>
        /// The bottom right edge of the screen.
        /// </summary>
        BottomRight,

        /// <summary>
        /// The center of the screen.
        /// </summary>
        Center
    }

    /// <summary>
    /// An enum that represents the native type to be requested.
    /// </summary>
    public enum NativeAdType
    {
        /// <summary>
        /// Native ad backed by a custom template.
        /// </summary>
        CustomTemplate
    }
}
