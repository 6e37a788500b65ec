/*
 * Data source choices, among them highest, thinnest, all laws, A percent max and the thickness
 * extremes.
 */
namespace Minoza.Model.Data
{
    public enum DataSourceType
    {
        Normal,
        Highest,
        Thinnest,
        AllLaws,
        APercentMax,
        MinimumThickness,
        MaximumThickness,
    }
}
