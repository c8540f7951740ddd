namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Describes a native ad type.
    /// </summary>
    public enum NativeAdType
    {
        /// <summary>
        /// Native custom templates.
        /// https://support.google.com/nativeexpress/answer/9066573
        /// </summary>
        CustomTemplate,
    }

    /// <summary>
    /// Banner positions describe where ads should be placed within a screen.
    /// </summary>
    public enum AdPosition
    {
        /// <summary>
        /// Place ad at top of screen.
        /// </summary>
        Top,

        /// <summary>
        /// Place ad at bottom of screen.
        /// </summary>
        Bottom,

        /// <summary>
        /// Place ad at top left of screen.
        /// </summary>
        TopLeft,

        /// <summary>
        /// Place ad at top right of screen.
        /// </summary>
        TopRight,

        /// <summary>
        /// Place ad at bottom left of screen.
        /// </summary>
        BottomLeft,

        /// <summary>
        /// Place ad at bottom right of screen.
        /// </summary>
        BottomRight,

        /// <summary>
        /// Place ad in the center of the screen.
        /// </summary>
        Center,
    }

    /// <summary>
    /// Indicates the sex of the user for the purposes of ad serving.
    /// </summary>
    public enum Gender
    {
        /// <summary>
        /// Indicates an unknown gender.
        /// </summary>
        Unknown = 0,

        /// <summary>
        /// Indicates a male, primary audience for the ad targeting.
        /// </summary>
        Male = 1,

        /// <summary>
        /// Indicates a female, primary audience for the ad targeting.
        /// </summary>
        Female = 2,
    }
}
