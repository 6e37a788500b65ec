/*
 * Position kinds numbered 0 to 2; Measure is the default value.
 */
namespace ModelSetupHistory.V1_0R17.Setup.Enums
{
    public enum PositionType
    {
        Measure,
        Reference,
        Data,
    }
}
