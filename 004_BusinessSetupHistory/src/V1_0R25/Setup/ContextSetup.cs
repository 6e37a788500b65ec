/*
 * Describes one context within a group: its delays, gains, angles, offsets, optional gain curve
 * and gates. It has value equality and a hash built only from the fields it compares exactly.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R25.Setup.Enums;


namespace BusinessSetupHistory.V1_0R25.Setup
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
        public double RefractedAngle;
        public List<GateSetup> GateSetups = new List<GateSetup>();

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

            // SumGain is checked only when the modes match and are not Auto. GateSetups match when
            // both are null or the same list, or when both hold equal gates in order. ScanOffset
            // and IndexOffset use the overload without DoublePrecision, so they get that
            // overload's own tolerance.
            return ID == other.ID &&
            Comparison.AreApproximatelyEqual(BeamDelay, other.BeamDelay, BusinessSetup.DoublePrecision) &&
            Comparison.AreApproximatelyEqual(GainOffset, other.GainOffset, BusinessSetup.DoublePrecision) &&
            SumGainMode == other.SumGainMode &&
            (SumGainMode == SumGainMode.Auto || Comparison.AreApproximatelyEqual(SumGain, other.SumGain, BusinessSetup.DoublePrecision)) &&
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
            unchecked
            {
                // Only ID, SumGainMode and the gate count feed the hash, because equal instances
                // agree on these exactly while their doubles may differ within tolerance. For
                // example, ID 2 gives 2 * 397 = 794 before the mode's hash is XORed in, and
                // overflow wraps under unchecked.
                var hash = ID.GetHashCode();
                hash = (hash * 397) ^ SumGainMode.GetHashCode();
                hash = (hash * 397) ^ (GateSetups == null ? 0 : GateSetups.Count);
                return hash;
            }
        }
    }
}
