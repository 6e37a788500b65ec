/*
 * Holds the settings of one context within a context group and compares two contexts by value.
 * Those settings are delays, gain offsets, skew, gates, an optional time-corrected gain curve, and
 * scan and index offsets. GetHashCode mixes only the ID, the sum gain mode and the gate count.
 * Equals requires all three to match exactly, so equal contexts share a hash.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R9.Setup
{
    #pragma warning disable CA1815
    public class ContextSetup : IEquatable<ContextSetup>
    #pragma warning restore CA1815
    {
        public uint ID;

        public double BeamDelay;

        public double GainOffset;

        public double SumGain;

        public Enums.SumGainMode SumGainMode;

        public double SkewAngle;

        public List<GateSetup> GateSetups = new List<GateSetup>();

        public TimeCorrectedGainCurveSetup TimeCorrectedGainCurve;

        public double ScanOffset;

        public double IndexOffset;

        public bool Equals(ContextSetup other)
        {
            if (other == null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            // SumGain is compared only when the mode is not Auto. GateSetups match when both are
            // null, or when both hold equal gates in the same order. ScanOffset and IndexOffset
            // use the overload without BusinessSetup.DoublePrecision, so their tolerance is
            // Comparison's default.
            return ID == other.ID &&
                   Comparison.AreApproximatelyEqual(BeamDelay, other.BeamDelay, BusinessSetup.DoublePrecision) &&
                   Comparison.AreApproximatelyEqual(GainOffset, other.GainOffset, BusinessSetup.DoublePrecision) &&
                   SumGainMode == other.SumGainMode &&
                   (SumGainMode == Enums.SumGainMode.Auto || Comparison.AreApproximatelyEqual(SumGain, other.SumGain, BusinessSetup.DoublePrecision)) &&
                   Comparison.AreApproximatelyEqual(SkewAngle, other.SkewAngle, BusinessSetup.DoublePrecision) &&
                   (GateSetups == other.GateSetups || (GateSetups != null && other.GateSetups != null && GateSetups.SequenceEqual(other.GateSetups))) &&
                   object.Equals(TimeCorrectedGainCurve, other.TimeCorrectedGainCurve) &&
                   Comparison.AreApproximatelyEqual(ScanOffset, other.ScanOffset) &&
                   Comparison.AreApproximatelyEqual(IndexOffset, other.IndexOffset);
        }

        public override bool Equals(object other)
        {
            return Equals(other as ContextSetup);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                var hash = ID.GetHashCode();
                hash = (hash * 397) ^ SumGainMode.GetHashCode();
                // A null gate list counts as zero gates, the same as an empty list.
                hash = (hash * 397) ^ (GateSetups == null ? 0 : GateSetups.Count);
                return hash;
            }
        }
    }
}
