/*
 * Holds one context's gates, gains, offsets and angles and gives it value equality; a context
 * group compares its contexts through it in order. Equals compares each gate in sequence and the
 * gain curve through their own Equals, and GetHashCode mixes only fields that must match exactly.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R29.Setup.Enums;

namespace BusinessSetupHistory.V1_0R29.Setup
{
    /// <summary>
    /// One context within a group, holding its gates, gains, offsets and angles.
    /// </summary>
    public class ContextSetup : IEquatable<ContextSetup>
    {
        public uint ID;
        public List<GateSetup> GateSetups = new List<GateSetup>();
        public double BeamDelay;
        public double GainOffset;
        public double SumGain;
        /// <summary>
        /// Under Auto, SumGain is ignored in Equals; under Custom it must match within
        /// DoublePrecision.
        /// </summary>
        public SumGainMode SumGainMode;
        public double SkewAngle;
        public TimeCorrectedGainCurveSetup TimeCorrectedGainCurve;
        public double ScanOffset;
        public double IndexOffset;
        public double RefractedAngle;

        /// <summary>
        /// ScanOffset and IndexOffset use the Comparison overload without DoublePrecision.
        /// GateSetups match when both refer to the same list, or both are non-null with equal gates
        /// in order, so null never matches a list, not even an empty one.
        /// </summary>
        public bool Equals(ContextSetup other)
        {
            if (other == null) { return false; }
            if (ReferenceEquals(this, other)) { return true; }

            return
                ID == other.ID &&
                Comparison.AreApproximatelyEqual(BeamDelay, other.BeamDelay, BusinessSetup.DoublePrecision) &&
                Comparison.AreApproximatelyEqual(GainOffset, other.GainOffset, BusinessSetup.DoublePrecision) &&
                SumGainMode == other.SumGainMode && (SumGainMode == SumGainMode.Auto || Comparison.AreApproximatelyEqual(SumGain, other.SumGain, BusinessSetup.DoublePrecision)) &&
                Comparison.AreApproximatelyEqual(SkewAngle, other.SkewAngle, BusinessSetup.DoublePrecision) &&
                (GateSetups == other.GateSetups || (GateSetups != null && other.GateSetups != null && GateSetups.SequenceEqual(other.GateSetups))) &&
                Equals(TimeCorrectedGainCurve, other.TimeCorrectedGainCurve) &&
                Comparison.AreApproximatelyEqual(ScanOffset, other.ScanOffset) &&
                Comparison.AreApproximatelyEqual(IndexOffset, other.IndexOffset) &&
                Comparison.AreApproximatelyEqual(RefractedAngle, other.RefractedAngle, BusinessSetup.DoublePrecision);
        }

        public override bool Equals(object other) => Equals(other as ContextSetup);

        /// <summary>
        /// Mixes ID, gate count (0 for null) and SumGainMode, which equal contexts always share.
        /// Example: ID 1, two gates and Auto give ((397 ^ 2) * 397) ^ 1 = (399 * 397) ^ 1 = 158403
        /// ^ 1 = 158402.
        /// </summary>
        public override int GetHashCode() => unchecked((((ID.GetHashCode() * 397) ^ (GateSetups == null ? 0 : GateSetups.Count)) * 397) ^ SumGainMode.GetHashCode());
    }
}
