/*
 * Describes one context inside a group: its gates, beam delay, gain offset, sum gain, skew,
 * time-corrected gain curve, and scan and index offsets. Equals compares these by value, and most
 * doubles use the shared 1.0e-14 tolerance. GetHashCode mixes only fields that are compared
 * exactly, so equal contexts always produce equal hash codes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R10.Setup.Enums;

namespace BusinessSetupHistory.V1_0R10.Setup
{
    public class ContextSetup: IEquatable<ContextSetup>
    {
        public uint ID;
        public List<GateSetup> GateSetups = new List<GateSetup>();
        public double BeamDelay;
        public double GainOffset;
        public double SumGain;
        public SumGainMode SumGainMode;
        public double SkewAngle;
        public TimeCorrectedGainCurveSetup TimeCorrectedGainCurve;
        public double ScanOffset;
        public double IndexOffset;

        public bool Equals(ContextSetup other)
        {
            if (other is null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // GateSetups match when both are null, or when both are non-null and equal in order.
            // SumGain is skipped when SumGainMode is Auto. ScanOffset and IndexOffset use
            // Comparison's two-argument overload instead of BusinessSetup.DoublePrecision.
            return ID == other.ID
                        && (GateSetups == other.GateSetups || (GateSetups != null && other.GateSetups != null && GateSetups.SequenceEqual(other.GateSetups)))
                        && Comparison.AreApproximatelyEqual(BeamDelay, other.BeamDelay, BusinessSetup.DoublePrecision)
                        && Comparison.AreApproximatelyEqual(GainOffset, other.GainOffset, BusinessSetup.DoublePrecision)
                        && SumGainMode == other.SumGainMode
                        && ((SumGainMode == SumGainMode.Auto) || Comparison.AreApproximatelyEqual(SumGain, other.SumGain, BusinessSetup.DoublePrecision))
                        && Comparison.AreApproximatelyEqual(SkewAngle, other.SkewAngle, BusinessSetup.DoublePrecision)
                        && Equals(TimeCorrectedGainCurve, other.TimeCorrectedGainCurve)
                        && Comparison.AreApproximatelyEqual(ScanOffset, other.ScanOffset)
                        && Comparison.AreApproximatelyEqual(IndexOffset, other.IndexOffset);
        }

        public override bool Equals(object other)
        {
            return Equals(other as ContextSetup);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Example: ID 2 with 3 gates gives 2 * 397 = 794, and 794 ^ 3 = 793. That result
                // is multiplied by 397 and XORed with the SumGainMode hash. The unchecked block
                // lets the multiplications wrap instead of throwing.
                var hash = ID.GetHashCode();
                hash = (hash * 397) ^ (GateSetups == null ? 0 : GateSetups.Count);
                hash = (hash * 397) ^ SumGainMode.GetHashCode();
                return hash;
            }
        }
    }
}
