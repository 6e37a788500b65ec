/*
 * Says whether the display uses the indoor or the outdoor theme.
 */
namespace Minoza.Model.Setup.Enums
{
    public enum ThemeType
    {
        Indoor = 0,
        Outdoor = 1,
    }
}
