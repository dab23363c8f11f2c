namespace GoogleMobileAds.Api
{
    /// <summary> Enum whose values specify the gender of a user. </summary>
    public enum Gender
    {
        /// <summary> Default value when no gender is specified. </summary>
        Unknown,

        /// <summary> Specifies the gender of a user as male. </summary>
        Male,

        /// <summary> Specifies the gender of a user as female. </summary>
        Female
    }
}
