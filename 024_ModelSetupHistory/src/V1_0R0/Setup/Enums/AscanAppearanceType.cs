/*
 * Ascan drawing styles, valued 0 to 3 in declaration order.
 */
namespace ModelSetupHistory.V1_0R0.Setup.Enums
{
    public enum AscanAppearanceType
    {
        Hollow,
        Fill,
        Hollow2Colors,
        Fill2Colors,
    }
}
