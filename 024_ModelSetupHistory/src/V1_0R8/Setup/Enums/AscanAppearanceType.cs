/*
 * Ascan appearance styles with explicit integer values 0 to 3.
 */
namespace ModelSetupHistory.V1_0R8.Setup.Enums
{
    //Used by Ascan
    public enum AscanAppearanceType
    {
        Hollow = 0,
        Fill = 1,
        Hollow2Colors = 2,
        Fill2Colors = 3,
    }
}
