/*
 * Inspection techniques: Standard is 0, TimeOfFlightDiffraction is 1.
 */
using System;

namespace BusinessSetupHistory.V1_0R7.Setup.Enums
{
    public enum InspectionTechnique
    {
        Standard,
        TimeOfFlightDiffraction
    };
}
