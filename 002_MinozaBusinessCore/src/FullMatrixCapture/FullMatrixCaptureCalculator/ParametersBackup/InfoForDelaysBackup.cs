/*
 * Snapshots a delay grid's depth and scan ranges. It also keeps the fields of whichever grid kind
 * it receives: the index range for a parallel grid, or the angle range and outer radius for a
 * cylindrical grid. Fields that belong to the other kind stay zero, and any other grid type throws
 * ArgumentException.
 */
using System;
using DelayCalculatorCLI;

namespace Minoza.BusinessCore.FullMatrixCapture.FullMatrixCaptureCalculator.ParametersBackup
{
    internal readonly struct InfoForDelaysBackup
    {
        public double MinDepth { get; }
        public double MaxDepth { get; }
        public uint ResolutionDepth { get; }
        public double MinIndex { get; }
        public double MaxIndex { get; }
        public uint ResolutionIndex { get; }
        public double MinScan { get; }
        public double MaxScan { get; }
        public uint ResolutionScan { get; }
        public double MinAngle { get; }
        public double MaxAngle { get; }
        public uint ResolutionAngle { get; }
        public double OuterRadius { get; }

        public InfoForDelaysBackup(DelayCalculatorCLI.GridInformation infoForDelays)
        {
            MinDepth = infoForDelays.MinDepth;
            MaxDepth = infoForDelays.MaxDepth;
            ResolutionDepth = infoForDelays.ResolutionDepth;
            MinScan = infoForDelays.MinScan;
            MaxScan = infoForDelays.MaxScan;
            ResolutionScan = infoForDelays.ResolutionScan;
            // The angle fields start at zero, and the parallel branch sets them to zero again. A
            // parallel grid therefore yields MinAngle = MaxAngle = OuterRadius = 0 and
            // ResolutionAngle = 0.
            MinAngle = MaxAngle = OuterRadius = 0;
            ResolutionAngle = 0;
            if (infoForDelays is DelayCalculatorCLI.GridInformationParallel parallelInfoForDelays)
            {
                MinIndex = parallelInfoForDelays.MinIndex;
                MaxIndex = parallelInfoForDelays.MaxIndex;
                ResolutionIndex = parallelInfoForDelays.ResolutionIndex;
                MinAngle = 0;
                MaxAngle = 0;
                ResolutionAngle = 0;
                OuterRadius = 0;
            }
            else if (infoForDelays is DelayCalculatorCLI.GridInformationCylindrical cylindricalInfoForDelays)
            {
                MinAngle = cylindricalInfoForDelays.MinAngle;
                MaxAngle = cylindricalInfoForDelays.MaxAngle;
                ResolutionAngle = cylindricalInfoForDelays.ResolutionAngle;
                OuterRadius = cylindricalInfoForDelays.OuterRadius;
                MinIndex = 0;
                MaxIndex = 0;
                ResolutionIndex = 0;
            }
            else
            {
                // The message carries only the runtime type name of the unsupported grid.
                throw new ArgumentException(infoForDelays.GetType().Name);
            }
        }
    }
}
