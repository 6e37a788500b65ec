/*
 * Holds the offsets, gains, angles, sizing curve and gates of one context. ContextGroupSetup
 * relies on its value equality when comparing its contexts list. The hash code is built only from
 * fields that Equals compares exactly.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R35.Setup.Enums;

namespace BusinessSetupHistory.V1_0R35.Setup
{
    /// <summary>
    /// Settings of one context inside a group. GateSetups take part in equality, in list order.
    /// </summary>
    public class ContextSetup : IEquatable<ContextSetup>
    {
        public uint ID;
        public double BeamDelay;
        public double GainOffset;
        public double SumGain;
        public SumGainMode SumGainMode;
        public double SkewAngle;
        public SizingCurveSetup SizingCurve;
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

            // SumGain matters only when the shared SumGainMode is not Auto. GateSetups match when
            // both are null, are the same list, or are equal element by element. ScanOffset and
            // IndexOffset use the comparison's default tolerance instead of DoublePrecision.
            return (ID == other.ID
                    && Comparison.AreApproximatelyEqual(BeamDelay, other.BeamDelay, BusinessSetup.DoublePrecision)
                    && Comparison.AreApproximatelyEqual(GainOffset, other.GainOffset, BusinessSetup.DoublePrecision)
                    && SumGainMode == other.SumGainMode
                    && (SumGainMode == SumGainMode.Auto || Comparison.AreApproximatelyEqual(SumGain, other.SumGain, BusinessSetup.DoublePrecision))
                    && Comparison.AreApproximatelyEqual(SkewAngle, other.SkewAngle, BusinessSetup.DoublePrecision)
                    && (GateSetups == other.GateSetups || (GateSetups != null && other.GateSetups != null && GateSetups.SequenceEqual(other.GateSetups)))
                    && Equals(SizingCurve, other.SizingCurve)
                    && Comparison.AreApproximatelyEqual(ScanOffset, other.ScanOffset)
                    && Comparison.AreApproximatelyEqual(IndexOffset, other.IndexOffset)
                    && Comparison.AreApproximatelyEqual(RefractedAngle, other.RefractedAngle, BusinessSetup.DoublePrecision));
        }

        public override bool Equals(object other)
        {
            return Equals(other as ContextSetup);
        }
        public override int GetHashCode()
        {
            // Hashes only ID, SumGainMode and the gate count, which Equals compares exactly, so
            // equal contexts share a hash code. Example: ID 2, a mode whose value is 0 and three
            // gates give 2, then 794, then 315218 XOR 3 = 315217. unchecked lets the
            // multiplications wrap instead of throwing.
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
