/*
 * A-scan drawing styles: hollow or filled, in one or two colours.
 */
namespace ModelSetupHistory.V1_0R3.Setup.Enums
{
    public enum AscanAppearanceType
    {
        Hollow,
        Fill,
        Hollow2Colors,
        Fill2Colors,
    }
}
