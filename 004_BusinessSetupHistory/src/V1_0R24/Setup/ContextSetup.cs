/*
 * Holds the per-context settings of one beam within a group: delays, gain offsets, angles,
 * offsets, its gates and an optional time-corrected gain curve. Equals compares doubles
 * approximately and gate lists in order. GetHashCode mixes in only values that Equals requires to
 * match exactly, so equal contexts always hash alike.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R24.Setup
{
    public class ContextSetup : IEquatable<ContextSetup>
    {
        public uint ID;

        public List<GateSetup> GateSetups = new List<GateSetup>();

        public double BeamDelay;
        public double GainOffset;

        public double SumGain;
        public Enums.SumGainMode SumGainMode;

        public double SkewAngle;

        /// <summary>
        /// Optional. It is compared through the static object.Equals, so two nulls match and null
        /// against a curve does not.
        /// </summary>
        public TimeCorrectedGainCurveSetup TimeCorrectedGainCurve;

        public double ScanOffset; 
        public double IndexOffset;
        public double RefractedAngle;

        public bool Equals(ContextSetup other)
        {
            if (other == null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            // SumGain is ignored when SumGainMode is Auto, and because the modes must also match,
            // both are Auto then. ScanOffset and IndexOffset use Comparison's default tolerance
            // rather than DoublePrecision. GateSetups is compared in list order, so a gate change
            // alone makes contexts unequal.
            return ID == other.ID &&
                   Comparison.AreApproximatelyEqual(BeamDelay, other.BeamDelay, BusinessSetup.DoublePrecision) &&
                   Comparison.AreApproximatelyEqual(GainOffset, other.GainOffset, BusinessSetup.DoublePrecision) &&
                   (SumGainMode == Enums.SumGainMode.Auto || Comparison.AreApproximatelyEqual(SumGain, other.SumGain, BusinessSetup.DoublePrecision)) &&
                   SumGainMode == other.SumGainMode &&
                   Comparison.AreApproximatelyEqual(SkewAngle, other.SkewAngle, BusinessSetup.DoublePrecision) &&
                   (GateSetups == other.GateSetups || (GateSetups != null && other.GateSetups != null && GateSetups.SequenceEqual(other.GateSetups))) &&
                   Equals(TimeCorrectedGainCurve, other.TimeCorrectedGainCurve) &&
                   Comparison.AreApproximatelyEqual(ScanOffset, other.ScanOffset) &&
                   Comparison.AreApproximatelyEqual(IndexOffset, other.IndexOffset) &&
                   Comparison.AreApproximatelyEqual(RefractedAngle, other.RefractedAngle, BusinessSetup.DoublePrecision);
        }

        public override bool Equals(object other)
        {
            return Equals(other as ContextSetup);
        }

        public override int GetHashCode()
        {
            // unchecked lets the multiply-by-397 steps wrap on overflow instead of throwing in a
            // checked build.
            unchecked
            {
                var hash = ID.GetHashCode();
                // The gate count is used instead of the gates themselves because Equals requires
                // equal lists to have the same length; a null list counts as 0. For ID 2 with 3
                // gates this step gives 2 * 397 ^ 3 = 793.
                hash = (hash * 397) ^ (GateSetups == null ? 0 : GateSetups.Count);
                hash = (hash * 397) ^ SumGainMode.GetHashCode();
                return hash;
            }
        }
    }
}
