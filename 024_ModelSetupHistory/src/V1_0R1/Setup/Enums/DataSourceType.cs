/*
 * Values run 0 to 6 in order, so inserting one shifts later values.
 */
namespace ModelSetupHistory.V1_0R1.Setup.Enums
{
    public enum DataSourceType
    {
        Normal,
        Highest,
        Thinnest,
        AllLaws,
        APercentMax,
        MinimumThickness,
        MaximumThickness
    }
}
