/*
 * Seven data source choices with implicit values from 0 (Normal) through 6 (MaximumThickness).
 */
namespace ModelSetupHistory.V1_0R17.Setup.Enums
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
