/*
 * Seven data source choices numbered 0 to 6, and Normal at zero is the default value.
 */
namespace ModelSetupHistory.V1_0R21.Setup.Enums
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
