/*
 * Seven data sources valued 0 to 6 in order; Normal is the default.
 */
namespace ModelSetupHistory.V1_0R0.Setup.Enums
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
