/*
 * Data source kinds set explicitly at 0 to 6; Normal is the default.
 */
namespace ModelSetupHistory.V1_0R8.Setup.Enums
{
    public enum DataSourceType
    {
        Normal = 0,
        Highest = 1,
        Thinnest = 2,
        AllLaws = 3,
        APercentMax = 4,
        MinimumThickness = 5,
        MaximumThickness = 6,
    }
}
