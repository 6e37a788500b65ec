/*
 * Describes one beam context (ID, beam delay, gain offset, summed gain, skew angle, gates and
 * time-corrected gain curve) compared by value within the shared tolerance. Its hash uses only
 * values that Equals compares exactly, so equal contexts hash alike.
 */
using BaseUtil.Net.Math;
using System;
using System.Collections.Generic;
using System.Linq;
using BusinessSetupHistory.V1_0R6.Setup.Enums;

namespace BusinessSetupHistory.V1_0R6.Setup
{
    /// <summary>
    /// One beam context inside a group; GateSetups are part of its equality, in list order.
    /// </summary>
    public class ContextSetup : IEquatable<ContextSetup>
    {
        public uint ID;

        public double BeamDelay;

        public double GainOffset;

        public List<GateSetup> GateSetups = new List<GateSetup>();

        public double SumGain;

        public SumGainMode SumGainMode;

        public double SkewAngle;

        public TimeCorrectedGainCurveSetup TimeCorrectedGainCurve;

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

            // SumGain counts only when SumGainMode is not Auto, and both modes must match. Gate
            // lists are equal when they are the same reference (two nulls included), or when both
            // are non-null with equal gates in the same order. If only one list is null, the
            // contexts are unequal. The curve goes through the static object.Equals, so two null
            // curves match.
            if ((ID == other.ID) &&
                Comparison.AreApproximatelyEqual(BeamDelay, other.BeamDelay, BusinessSetup.DoublePrecision) &&
                Comparison.AreApproximatelyEqual(GainOffset, other.GainOffset, BusinessSetup.DoublePrecision) &&
                SumGainMode == other.SumGainMode &&
                ((SumGainMode == SumGainMode.Auto) ||
                 (Comparison.AreApproximatelyEqual(SumGain, other.SumGain, BusinessSetup.DoublePrecision))) &&
                Comparison.AreApproximatelyEqual(SkewAngle, other.SkewAngle, BusinessSetup.DoublePrecision) &&
                (GateSetups == other.GateSetups || (GateSetups != null && other.GateSetups != null && GateSetups.SequenceEqual(other.GateSetups))) &&
                Equals(TimeCorrectedGainCurve, other.TimeCorrectedGainCurve))
            {
                return true;
            }

            return false;
        }

        public override bool Equals(object other)
        {
            return Equals(other as ContextSetup);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Example: ID 2 with three gates gives (2 * 397) ^ 3 = 793 before the mode is
                // mixed in. The unchecked block lets the multiplications wrap instead of throwing.
                var hash = ID.GetHashCode();
                hash = (hash * 397) ^ (GateSetups == null ? 0 : GateSetups.Count);
                hash = (hash * 397) ^ SumGainMode.GetHashCode();
                return hash;
            }
        }
    }
}
