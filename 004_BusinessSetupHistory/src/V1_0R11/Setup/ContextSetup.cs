/*
 * Describes one context inside a group: beam delay, gain offsets, skew, scan and index offsets, an
 * optional time-corrected gain curve and its gates. Equals compares these as values, with doubles
 * matched approximately and gates matched in list order. GetHashCode uses only ID and SumGainMode,
 * which Equals compares exactly, so equal contexts share a hash.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R11.Setup.Enums;

namespace BusinessSetupHistory.V1_0R11.Setup
{
    public class ContextSetup : IEquatable<ContextSetup>
    {
        public uint ID;

        public double BeamDelay;

        public double GainOffset;

        public double SumGain;

        public SumGainMode SumGainMode;

        public double SkewAngle;

        public TimeCorrectedGainCurveSetup TimeCorrectedGainCurve;

        public double ScanOffset;

        public double IndexOffset;

        public List<GateSetup> GateSetups = new List<GateSetup>();

        #region Equality and hashing

        public bool Equals(ContextSetup other)
        {
            if (other == null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            // SumGainMode is checked before SumGain, so when both are Auto the SumGain values are
            // ignored. ScanOffset and IndexOffset use the comparison's default tolerance instead
            // of 1e-14.
            return
                ID == other.ID &&
                Comparison.AreApproximatelyEqual(BeamDelay, other.BeamDelay, 1e-14) &&
                Comparison.AreApproximatelyEqual(GainOffset, other.GainOffset, 1e-14) &&
                SumGainMode == other.SumGainMode &&
                (SumGainMode == SumGainMode.Auto || Comparison.AreApproximatelyEqual(SumGain, other.SumGain, 1e-14)) &&
                Comparison.AreApproximatelyEqual(SkewAngle, other.SkewAngle, 1e-14) &&
                Equals(TimeCorrectedGainCurve, other.TimeCorrectedGainCurve) &&
                Comparison.AreApproximatelyEqual(ScanOffset, other.ScanOffset) &&
                Comparison.AreApproximatelyEqual(IndexOffset, other.IndexOffset) &&
                GateSetupsEqual(GateSetups, other.GateSetups);
        }

        /// <summary>
        /// Treats two null lists as equal and a single null list as different; otherwise the gates
        /// must match one by one in the same order.
        /// </summary>
        private static bool GateSetupsEqual(List<GateSetup> a, List<GateSetup> b)
        {
            if (a == null || b == null)
                return a == b;
            return a.SequenceEqual(b);
        }

        public override bool Equals(object other)
        {
            return Equals(other as ContextSetup);
        }

        public override int GetHashCode()
        {
            // Example: ID 3 gives 3 * 397 = 1191, which is then XORed with the mode's hash.
            unchecked { return (ID.GetHashCode() * 397) ^ SumGainMode.GetHashCode(); }
        }

        #endregion
    }
}
