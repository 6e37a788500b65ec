/*
 * Holds one context's delays, gains, angles, offsets, gain curve and gates, and decides when two
 * of them match. IDs and modes are compared exactly, doubles within a tolerance, the curve through
 * its own Equals, and the gates in list order through GateSetupsEqual.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R21.Setup.Enums;

namespace BusinessSetupHistory.V1_0R21.Setup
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
        /// <summary>
        /// Compared pair by pair in list order, so the same gates in another order make two
        /// contexts unequal.
        /// </summary>
        public List<GateSetup> GateSetups = new List<GateSetup>();
        public double ScanOffset;
        public double IndexOffset;
        public double RefractedAngle;

        public bool Equals(ContextSetup? other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Both modes must match first, so with Auto on both sides SumGain values of 10 and 20
            // still count as equal. ScanOffset and IndexOffset use the library's default
            // tolerance; the other doubles use 1e-14.
            return ID == other.ID &&
                   Comparison.AreApproximatelyEqual(BeamDelay, other.BeamDelay, 1e-14) &&
                   Comparison.AreApproximatelyEqual(GainOffset, other.GainOffset, 1e-14) &&
                   SumGainMode == other.SumGainMode &&
                   (SumGainMode == SumGainMode.Auto || Comparison.AreApproximatelyEqual(SumGain, other.SumGain, 1e-14)) &&
                   Comparison.AreApproximatelyEqual(SkewAngle, other.SkewAngle, 1e-14) &&
                   Equals(TimeCorrectedGainCurve, other.TimeCorrectedGainCurve) &&
                   GateSetupsEqual(GateSetups, other.GateSetups) &&
                   Comparison.AreApproximatelyEqual(ScanOffset, other.ScanOffset) &&
                   Comparison.AreApproximatelyEqual(IndexOffset, other.IndexOffset) &&
                   Comparison.AreApproximatelyEqual(RefractedAngle, other.RefractedAngle, 1e-14);
        }

        public override bool Equals(object? other)
        {
            return Equals(other as ContextSetup);
        }

        /// <summary>
        /// Two null lists are equal and one null list is unequal; otherwise each pair goes through
        /// GateSetup.Equals.
        /// </summary>
        private static bool GateSetupsEqual(List<GateSetup>? a, List<GateSetup>? b)
        {
            if (a == null || b == null)
            {
                return a == b;
            }

            return a.SequenceEqual(b);
        }

        public override int GetHashCode()
        {
            // Only the exactly compared ID and mode are hashed, so setups equal within tolerance
            // still hash alike.
            unchecked { return (ID.GetHashCode() * 397) ^ SumGainMode.GetHashCode(); }
        }
    }
}
