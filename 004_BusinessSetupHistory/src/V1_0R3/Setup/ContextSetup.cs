/*
 * Holds one context's beam delay, gain settings, skew angle, gates and optional time-corrected
 * gain curve, and defines equality and a hash for it. Doubles match within
 * BusinessSetup.DoublePrecision. The hash uses only data that is compared exactly, so equal
 * contexts hash alike.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BusinessSetupHistory.V1_0R3.Setup.Enums;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R3.Setup
{
    public class ContextSetup : IEquatable<ContextSetup>
    {
        public uint ID;
        public double BeamDelay;
        public double GainOffset;
        public double SumGain;
        public SumGainMode SumGainMode;
        /// <summary>
        /// Equality accepts two null gate lists, or two lists with the same gates in the same
        /// order. A null list never equals a non-null one.
        /// </summary>
        public List<GateSetup> GateSetups = new List<GateSetup>();
        public double SkewAngle;
        public TimeCorrectedGainCurveSetup TimeCorrectedGainCurve;

        /// <summary>
        ///     Override Equals method.
        /// </summary>
        /// <param name="other"> ContextSetup reference.</param>
        public bool Equals(ContextSetup other)
        {
            if (other == null)
                return false;
            if (ReferenceEquals(this, other))
                return true;

            // Because the mode is checked first, SumGain is ignored when both contexts use
            // SumGainMode.Auto. For example, Auto with 6 and Auto with 12 are equal.
            return (ID == other.ID) &&
                BaseUtil.Net.Math.Comparison.AreApproximatelyEqual(BeamDelay, other.BeamDelay, BusinessSetup.DoublePrecision) &&
                BaseUtil.Net.Math.Comparison.AreApproximatelyEqual(GainOffset, other.GainOffset, BusinessSetup.DoublePrecision) &&
                SumGainMode == other.SumGainMode &&
                (SumGainMode == SumGainMode.Auto || BaseUtil.Net.Math.Comparison.AreApproximatelyEqual(SumGain, other.SumGain, BusinessSetup.DoublePrecision)) &&
                BaseUtil.Net.Math.Comparison.AreApproximatelyEqual(SkewAngle, other.SkewAngle, BusinessSetup.DoublePrecision) &&
                (GateSetups == other.GateSetups || (GateSetups != null && other.GateSetups != null && GateSetups.SequenceEqual(other.GateSetups))) &&
                Equals(TimeCorrectedGainCurve, other.TimeCorrectedGainCurve);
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
                // Only the gate count enters the hash, and equal gate lists share it because
                // SequenceEqual needs equal lengths.
                hash = (hash * 397) ^ (GateSetups == null ? 0 : GateSetups.Count);
                return hash;
            }
        }
    }
}
