/*
 * Holds the settings of one context (beam delay, gain values, gates, gain curve, offsets and
 * angles) and compares two contexts by value, with doubles compared approximately and integers and
 * enums compared exactly.
 */
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R22.Setup.Enums;

namespace BusinessSetupHistory.V1_0R22.Setup
{
    public class ContextSetup : System.IEquatable<ContextSetup>
    {
        public uint ID;
        public double BeamDelay;
        public double GainOffset;
        public double SumGain;
        public SumGainMode SumGainMode;
        public List<GateSetup> GateSetups = new List<GateSetup>();
        public double SkewAngle;
        public TimeCorrectedGainCurveSetup TimeCorrectedGainCurve;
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

            if (ID != other.ID
              || !Comparison.AreApproximatelyEqual(BeamDelay, other.BeamDelay, 1e-14)
              || !Comparison.AreApproximatelyEqual(GainOffset, other.GainOffset, 1e-14)
              || SumGainMode != other.SumGainMode)
            {
                return false;
            }
            // SumGainMode already matches at this point, so in Auto mode SumGain is skipped: two
            // Auto contexts with SumGain 3 and 9 stay equal.
            if (SumGainMode != SumGainMode.Auto
                && !Comparison.AreApproximatelyEqual(SumGain, other.SumGain, 1e-14))
            {
                return false;
            }

            // ScanOffset and IndexOffset pass no tolerance and so use the default of
            // Comparison.AreApproximatelyEqual; the gain curve uses static object.Equals, which
            // treats two nulls as a match.
            return Comparison.AreApproximatelyEqual(SkewAngle, other.SkewAngle, 1e-14)
                && GateSetupsEqual(GateSetups, other.GateSetups)
                && Equals(TimeCorrectedGainCurve, other.TimeCorrectedGainCurve)
                && Comparison.AreApproximatelyEqual(ScanOffset, other.ScanOffset)
                && Comparison.AreApproximatelyEqual(IndexOffset, other.IndexOffset)
                && Comparison.AreApproximatelyEqual(RefractedAngle, other.RefractedAngle, 1e-14);
        }

        public override bool Equals(object other)
        {
            return Equals(other as ContextSetup);
        }

        /// <summary>
        /// Two null lists count as equal and one null list as unequal; otherwise the gates are
        /// compared pairwise in list order.
        /// </summary>
        private static bool GateSetupsEqual(List<GateSetup> a, List<GateSetup> b)
        {
            if (a == null || b == null)
            {
                return a == b;
            }

            return a.SequenceEqual(b);
        }

        public override int GetHashCode()
        {
            // Uses only ID and SumGainMode, both of which Equals compares exactly, so any two
            // contexts that Equals accepts share a hash.
            unchecked { return (ID.GetHashCode() * 397) ^ SumGainMode.GetHashCode(); }
        }
    }
}
