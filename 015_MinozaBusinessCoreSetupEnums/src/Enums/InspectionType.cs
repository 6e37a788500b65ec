/*
 * Chooses a single-line scan or a raster inspection.
 */
namespace Minoza.BusinessCore.Setup.Enums
{
    public enum InspectionType
    {
        OneLineScan,
        Raster
    }
}
