/*
 * Holds the settings of one context, its gates, gain offsets, angles, positions and optional
 * sizing data, and compares two contexts by value. Gates are compared in order through
 * GateSetup.Equals, and nullable nested setups go through the static object.Equals so two nulls
 * count as equal. The hash code uses only fields that Equals compares exactly, so contexts that
 * Equals accepts as approximately equal still hash alike.
 */
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R36.Setup.Calibration;
using BusinessSetupHistory.V1_0R36.Setup.Enums;

namespace BusinessSetupHistory.V1_0R36.Setup
{
    public class ContextSetup : System.IEquatable<ContextSetup>
    {
        public List<GateSetup> GateSetups = new List<GateSetup>();
        public uint ID;
        public double BeamDelay;
        public double GainOffset;
        public double SumGain;
        public SumGainMode SumGainMode;
        public double SkewAngle;
        public SizingCurveSetup SizingCurve;
        public double ScanOffset;
        public double IndexOffset;
        public double RefractedAngle;
        public DistanceGainSizingContextSetup DistanceGainSizingContextSetup;

        public bool Equals(ContextSetup other)
        {
            if (other == null) return false;
            if (ReferenceEquals(this, other)) return true;

            // SumGain is ignored when SumGainMode is Auto on both sides. GateSetups match when
            // both references are the same, which includes both being null, or when both lists
            // hold equal gates in the same order.
            return ID == other.ID
                && Comparison.AreApproximatelyEqual(BeamDelay, other.BeamDelay)
                && Comparison.AreApproximatelyEqual(GainOffset, other.GainOffset)
                && SumGainMode == other.SumGainMode
                && (SumGainMode == SumGainMode.Auto || Comparison.AreApproximatelyEqual(SumGain, other.SumGain))
                && Comparison.AreApproximatelyEqual(SkewAngle, other.SkewAngle)
                && (GateSetups == other.GateSetups || (GateSetups != null && other.GateSetups != null && GateSetups.SequenceEqual(other.GateSetups)))
                && Equals(SizingCurve, other.SizingCurve)
                && Equals(DistanceGainSizingContextSetup, other.DistanceGainSizingContextSetup)
                && Comparison.AreApproximatelyEqual(ScanOffset, other.ScanOffset)
                && Comparison.AreApproximatelyEqual(IndexOffset, other.IndexOffset)
                && Comparison.AreApproximatelyEqual(RefractedAngle, other.RefractedAngle);
        }

        public override bool Equals(object other)
        {
            return Equals(other as ContextSetup);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // A null gate list and an empty one both start the hash at 0; for ID 5, Auto mode
                // and two gates, the hash is ((2 * 397) ^ 5) * 397 ^ mode hash.
                var hash = (GateSetups == null ? 0 : GateSetups.Count);
                hash = (hash * 397) ^ ID.GetHashCode();
                hash = (hash * 397) ^ SumGainMode.GetHashCode();
                return hash;
            }
        }
    }
}
