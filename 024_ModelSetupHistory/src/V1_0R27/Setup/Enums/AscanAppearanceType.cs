/*
 * Four A-scan appearances, valued 0 to 3, in one or two colours.
 */
namespace ModelSetupHistory.V1_0R27.Setup.Enums
{
    public enum AscanAppearanceType

    {

        Hollow = 0,

        Fill = 1,

        Hollow2Colors = 2,

        Fill2Colors = 3,
    }
}
