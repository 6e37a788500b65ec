/*
 * Holds one context's settings and gives it value equality: doubles match within
 * BusinessSetup.DoublePrecision, gates match one by one in order through GateSetup's Equals, and
 * the curve through its own Equals. The hash mixes only ID, SumGainMode and the gate count, which
 * equal contexts always share.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R0.Setup
{
    /// <summary>
    /// One context within a group: beam delay, gains, skew angle, gates and an optional TCG curve.
    /// </summary>
    public class ContextSetup : IEquatable<ContextSetup>
    {
        public uint ID;
        public double BeamDelay;
        public double GainOffset;
        public double SumGain;
        public Enums.SumGainMode SumGainMode;
        public double SkewAngle;
        public List<GateSetup> GateSetups = new List<GateSetup>();
        public TimeCorrectedGainCurveSetup TimeCorrectedGainCurve;

        /// <summary>
        /// Returns false for null and true for the same instance. Two null gate lists are equal and
        /// one null list is not; the same gates in another order make the contexts differ.
        /// </summary>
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

            // SumGain is ignored when SumGainMode is Auto. The mode itself must match first. The
            // static Equals makes two null TimeCorrectedGainCurve values equal.
            return ID == other.ID 
                   && Comparison.AreApproximatelyEqual(BeamDelay, other.BeamDelay, BusinessSetup.DoublePrecision)
                   && Comparison.AreApproximatelyEqual(GainOffset, other.GainOffset, BusinessSetup.DoublePrecision)
                   && SumGainMode == other.SumGainMode 
                   && (SumGainMode == Enums.SumGainMode.Auto || Comparison.AreApproximatelyEqual(SumGain, other.SumGain, BusinessSetup.DoublePrecision)) 
                   && Comparison.AreApproximatelyEqual(SkewAngle, other.SkewAngle, BusinessSetup.DoublePrecision) 
                   && (GateSetups == other.GateSetups || (GateSetups != null && other.GateSetups != null && GateSetups.SequenceEqual(other.GateSetups)))
                   && Equals(TimeCorrectedGainCurve, other.TimeCorrectedGainCurve);
        }

        public override bool Equals(object other)
        {
            return Equals(other as ContextSetup);
        }

        /// <summary>
        /// Doubles stay out of the hash because tolerance-equal values could hash apart. Example:
        /// ID 1, Custom (0), two gates gives 1*397^0 = 397, then 397*397^2 = 157611.
        /// </summary>
        public override int GetHashCode()
        {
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
