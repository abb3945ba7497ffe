/*
 * Ad banner positions and user gender, both numbered from 0.
 */
namespace GoogleMobileAds.Api
{
    public enum AdPosition
    {
        Top = 0,
        Bottom = 1
    }

    public enum Gender
    {
        Unknown = 0,
        Male = 1,
        Female = 2
    }
}
