/*
 * A single wedge with pocket depth and a calibration profile. It also has nominal values and a
 * profiling flag named like those of IPhasedArrayWedgeCalibrationProfile, plus an unknown flag.
 */
using Minoza.Model.Probe;
using System;

namespace Minoza.BusinessCore.PhasedArray
{
    public interface IPhasedArraySingleWedge : IPhasedArrayWedge, IEquatable<IPhasedArraySingleWedge>
    {
        double PocketDepth { get; }
        IPhasedArrayWedgeCalibrationProfile CalibrationProfile { get; }
        bool IsProfiled { get; }
        double NominalAngle { get; }
        double NominalTertiaryOffset { get; }
        double NominalHeight { get; }
        double NominalLength { get; }
        double WedgeDiameter { get; }
        bool IsUnknown { get; }
    }
}
