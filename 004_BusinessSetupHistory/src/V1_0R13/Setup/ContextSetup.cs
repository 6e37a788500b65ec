/*
 * Describes one context inside a context group: beam delay, gain offset, sum gain and its mode,
 * skew and refracted angles, scan and index offsets, an optional time-corrected gain curve and a
 * list of gates. Equals compares these field by field, mostly within a 1e-14 tolerance.
 * GetHashCode combines only fields that Equals checks exactly, so equal contexts get the same
 * hash.
 */
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R13.Setup
{
    public class ContextSetup : System.IEquatable<ContextSetup>
    {
        public uint ID;
        public double BeamDelay;
        public double GainOffset;
        public double SumGain;
        public Enums.SumGainMode SumGainMode;
        public double SkewAngle;
        public TimeCorrectedGainCurveSetup TimeCorrectedGainCurve;
        public List<GateSetup> GateSetups = new List<GateSetup>();
        public double ScanOffset;
        public double IndexOffset;
        public double RefractedAngle;

        public bool Equals(ContextSetup other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // SumGain is ignored when both modes are Auto. GateSetups are equal when both fields
            // are the same list (two nulls included), or when both are non-null with equal gates
            // in the same order. The curve goes through the static object.Equals, so two null
            // curves match. ScanOffset and IndexOffset use the helper's default tolerance instead
            // of 1e-14.
            return ID == other.ID
                && Comparison.AreApproximatelyEqual(BeamDelay, other.BeamDelay, 1e-14)
                && Comparison.AreApproximatelyEqual(GainOffset, other.GainOffset, 1e-14)
                && SumGainMode == other.SumGainMode
                && (SumGainMode == Enums.SumGainMode.Auto || Comparison.AreApproximatelyEqual(SumGain, other.SumGain, 1e-14))
                && Comparison.AreApproximatelyEqual(SkewAngle, other.SkewAngle, 1e-14)
                && (GateSetups == other.GateSetups || (GateSetups != null && other.GateSetups != null && GateSetups.SequenceEqual(other.GateSetups)))
                && Equals(TimeCorrectedGainCurve, other.TimeCorrectedGainCurve)
                && Comparison.AreApproximatelyEqual(ScanOffset, other.ScanOffset)
                && Comparison.AreApproximatelyEqual(IndexOffset, other.IndexOffset)
                && Comparison.AreApproximatelyEqual(RefractedAngle, other.RefractedAngle, 1e-14);
        }

        public override bool Equals(object other)
        {
            return Equals(other as ContextSetup);
        }

        public override int GetHashCode()
        {
            // unchecked lets the multiplications by 397 wrap around on overflow instead of
            // throwing. ID and SumGainMode are compared exactly in Equals, and equal gate
            // sequences have equal counts, with null counted as 0, so equal contexts always
            // produce the same hash.
            unchecked
            {
                var hash = ID.GetHashCode();
                hash = (hash * 397) ^ SumGainMode.GetHashCode();
                hash = (hash * 397) ^ (GateSetups == null ? 0 : GateSetups.Count);
                return hash;
            }
        }
    }
}
