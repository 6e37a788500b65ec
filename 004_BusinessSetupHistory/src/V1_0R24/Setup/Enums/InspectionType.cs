/*
 * Scan pattern kind: OneLineScan is 0, Raster is 1.
 */
namespace BusinessSetupHistory.V1_0R24.Setup.Enums
{
    public enum InspectionType
    {
    	OneLineScan,
    	Raster
    }
}
