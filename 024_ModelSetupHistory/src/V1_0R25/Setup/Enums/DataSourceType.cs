/*
 * Seven data source selections, valued 0 to 6, with Normal as the default zero value.
 */
namespace ModelSetupHistory.V1_0R25.Setup.Enums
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
