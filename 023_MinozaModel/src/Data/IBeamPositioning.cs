/*
 * Beam angle, skew and offset values. Only RefractedAngle, ScanOffset and BeamPrimaryOffset can be
 * set; the rest are read-only. An event is declared for refracted angle changes.
 */
using System;

namespace Minoza.Model.Data
{
    public interface IBeamPositioning
    {
        event Action RefractedAngleChanged;

        double RefractedAngle { get; set; }

        double RefractedAngleRelativeToProbe { get; }

        double SkewRelativeToTransducer { get; }

        double SkewRelativeToProbe { get; }

        double SkewRelativeToMechanical { get; }

        /// <summary>
        /// ScanOffsetMinimum and ScanOffsetMaximum are exposed beside this setter as the bounds of
        /// the scan offset.
        /// </summary>
        double ScanOffset { get; set; }

        double ScanOffsetMinimum { get; }

        double ScanOffsetMaximum { get; }

        double IndexOffset { get; }

        double BeamPrimaryOffset { get; set; }
    }
}
