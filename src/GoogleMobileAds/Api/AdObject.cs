namespace GoogleMobileAds.Api
{
    // The position where an ad should be placed within an app.
    public enum AdPosition
    {
        /// <summary>
        /// Values are explicit, so reordering members keeps their numbers.
        /// </summary>
        Top = 0,
        Bottom = 1,
        TopLeft = 2,
        TopRight = 3,
        BottomLeft = 4,
        BottomRight = 5,
        Center = 6,
    }

    // User's gender.
    public enum Gender
    {
        /// <summary>
        /// Unknown is 0, the default value.
        /// </summary>
        Unknown,
        Male,
        Female,
    }

    // The native ad types.
    public enum NativeAdType
    {
        /// <summary>
        /// The native ad type for custom templates.
        /// </summary>
        CustomTemplate,
    }
}
