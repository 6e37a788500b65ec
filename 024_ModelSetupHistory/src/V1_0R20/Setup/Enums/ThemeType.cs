/*
 * Two themes, and Indoor at zero is what an unset ThemeType holds.
 */
namespace ModelSetupHistory.V1_0R20.Setup.Enums
{
    public enum ThemeType

    {

        Indoor = 0,

        Outdoor = 1,
    }
}
