/*
 * Holds one context's acquisition settings and decides when two contexts match. Gate, sizing-curve
 * and element-output settings are compared through their own Equals methods, and floating-point
 * settings are compared with AreApproximatelyEqual rather than exactly. GetHashCode uses only
 * values that Equals compares exactly (ID, SumGainMode and list counts), so two contexts that are
 * equal also hash alike.
 */
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R41.Setup.Calibration;
using BusinessSetupHistory.V1_0R41.Setup.Enums;
using BusinessSetupHistory.V1_0R41.Setup.Outputs;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BusinessSetupHistory.V1_0R41.Setup
{
    public class ContextSetup : IEquatable<ContextSetup>
    {
        /// <summary>
        ///     Setup for gates
        /// </summary>
        public List<GateSetup> GateSetups = new List<GateSetup>();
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
        /// <summary>
        /// Equals compares this list item by item and in order, so the same outputs in a different
        /// order make two contexts unequal.
        /// </summary>
        public List<ElementOutputSetup> EmitterElementOutputSetups = new List<ElementOutputSetup>();
        public List<ElementOutputSetup> ReceiverElementOutputSetups = new List<ElementOutputSetup>();
        public DistanceGainSizingContextSetup DistanceGainSizingContextSetup;

        /// <summary>
        /// Equals expects the three lists to be non-null, because SequenceEqual throws on a null
        /// list. Reference-type members such as SizingCurve go through static object.Equals, which
        /// returns true when both are null and false when only one is null.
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

            if (!EmitterElementOutputSetups.SequenceEqual(other.EmitterElementOutputSetups))
            {
                return false;
            }

            if (!ReceiverElementOutputSetups.SequenceEqual(other.ReceiverElementOutputSetups))
            {
                return false;
            }

            // BeamDelay is the only value given an explicit tolerance of 0.0001; the other doubles
            // use the default tolerance of AreApproximatelyEqual. SumGainMode is compared before
            // SumGain, so when both contexts are Auto the stored SumGain values are ignored: two
            // Auto contexts with SumGain 3 and 7 still match.
            return GateSetups.SequenceEqual(other.GateSetups) &&
                   ID == other.ID &&
                   BeamDelay.AreApproximatelyEqual(other.BeamDelay, 0.0001) &&
                   GainOffset.AreApproximatelyEqual(other.GainOffset) && SumGainMode == other.SumGainMode &&
                   (SumGainMode == SumGainMode.Auto || SumGain.AreApproximatelyEqual(other.SumGain)) &&
                   SkewAngle.AreApproximatelyEqual(other.SkewAngle) && Equals(SizingCurve, other.SizingCurve) &&
                   Equals(DistanceGainSizingContextSetup, other.DistanceGainSizingContextSetup) &&
                   ScanOffset.AreApproximatelyEqual(other.ScanOffset) &&
                   IndexOffset.AreApproximatelyEqual(other.IndexOffset) &&
                   RefractedAngle.AreApproximatelyEqual(other.RefractedAngle) &&
                   EmitterElementOutputSetups.SequenceEqual(other.EmitterElementOutputSetups) &&
                   ReceiverElementOutputSetups.SequenceEqual(other.ReceiverElementOutputSetups);
        }

        public override bool Equals(object other)
        {
            return Equals(other as ContextSetup);
        }

        /// <summary>
        /// Example: 2 gates and ID 5 give 2, then 2 * 397 ^ 5 = 794 ^ 5 = 799 before SumGainMode
        /// and the two list counts are folded in. The unchecked block lets the products wrap on
        /// overflow instead of throwing.
        /// </summary>
        public override int GetHashCode()
        {
            unchecked
            {
                var hash = (GateSetups == null ? 0 : GateSetups.Count);
                hash = (hash * 397) ^ ID.GetHashCode();
                hash = (hash * 397) ^ SumGainMode.GetHashCode();
                hash = (hash * 397) ^ (EmitterElementOutputSetups == null ? 0 : EmitterElementOutputSetups.Count);
                hash = (hash * 397) ^ (ReceiverElementOutputSetups == null ? 0 : ReceiverElementOutputSetups.Count);
                return hash;
            }
        }
    }
}
