/*
 * Describes one context within a group, with beam delay, gain values, skew and refracted angles,
 * position offsets, a time-corrected gain curve and its gates, and defines value equality over
 * them. ContextGroupSetup compares its context lists item by item through this Equals.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R23.Setup.Enums;

namespace BusinessSetupHistory.V1_0R23.Setup
{
    public class ContextSetup : IEquatable<ContextSetup>
    {
        public uint ID;
        public double BeamDelay;
        public double GainOffset;
        /// <summary>
        /// Ignored by Equals when SumGainMode is Auto.
        /// </summary>
        public double SumGain;
        public SumGainMode SumGainMode;
        public double SkewAngle;
        /// <summary>
        /// May be null; static object.Equals makes two null curves match and a null and a set curve
        /// differ.
        /// </summary>
        public TimeCorrectedGainCurveSetup TimeCorrectedGainCurve;
        /// <summary>
        /// Equals accepts two null lists or two lists equal in order; a null list never matches a
        /// non-null one, even an empty one.
        /// </summary>
        public List<GateSetup> GateSetups = new List<GateSetup>();
        public double ScanOffset;
        public double IndexOffset;
        public double RefractedAngle;

        public bool Equals(ContextSetup other)
        {
            if (other == null) return false;
            if (ReferenceEquals(this, other)) return true;

            // ScanOffset and IndexOffset use the comparer overload without an explicit tolerance,
            // while the other doubles pass 1e-14.
            return ID == other.ID &&
                   Comparison.AreApproximatelyEqual(BeamDelay, other.BeamDelay, 1e-14) &&
                   Comparison.AreApproximatelyEqual(GainOffset, other.GainOffset, 1e-14) &&
                   SumGainMode == other.SumGainMode &&
                   ((SumGainMode == SumGainMode.Auto) || (Comparison.AreApproximatelyEqual(SumGain, other.SumGain, 1e-14))) &&
                   Comparison.AreApproximatelyEqual(SkewAngle, other.SkewAngle, 1e-14) &&
                   Equals(TimeCorrectedGainCurve, other.TimeCorrectedGainCurve) &&
                   (GateSetups == other.GateSetups || (GateSetups != null && other.GateSetups != null && GateSetups.SequenceEqual(other.GateSetups))) &&
                   Comparison.AreApproximatelyEqual(ScanOffset, other.ScanOffset) &&
                   Comparison.AreApproximatelyEqual(IndexOffset, other.IndexOffset) &&
                   Comparison.AreApproximatelyEqual(RefractedAngle, other.RefractedAngle, 1e-14);
        }

        public override bool Equals(object other) => Equals(other as ContextSetup);

        /// <summary>
        /// Built only from ID, SumGainMode and the gate count, each compared exactly by Equals, so
        /// equal contexts hash alike; ID 2, a mode hashing to 0 and 3 gates give ((2*397)^0)*397^3
        /// = 315217.
        /// </summary>
        public override int GetHashCode() => unchecked((((ID.GetHashCode() * 397) ^ SumGainMode.GetHashCode()) * 397) ^ (GateSetups == null ? 0 : GateSetups.Count));
    }
}
