/*
 * Two inspection kinds: OneLineScan is 0 and the default, Raster is 1.
 */
using System;

namespace BusinessSetupHistory.V1_0R44.Setup.Enums
{
    public enum InspectionType
    {
        OneLineScan,
        Raster
    }
}
