/*
 * Four appearance styles numbered 0 to 3, and Hollow is the zero default.
 */
namespace ModelSetupHistory.V1_0R21.Setup.Enums
{
    public enum AscanAppearanceType

    {

        Hollow = 0,

        Fill = 1,

        Hollow2Colors = 2,

        Fill2Colors = 3,
    }
}
