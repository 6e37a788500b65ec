/*
 * Holds one context's settings (gates, emitter and receiver element outputs, gains, angles,
 * offsets and sizing data) and defines value equality over them. Equals works in stages: null and
 * same-reference shortcuts, then order-sensitive list comparisons, then one combined check of
 * scalar fields and nested setups. Doubles are matched with AreApproximatelyEqual at fixed
 * tolerances, while ID and SumGainMode are compared exactly, which is why only those and the list
 * counts feed the hash.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R44.Setup.Calibration;
using BusinessSetupHistory.V1_0R44.Setup.Enums;
using BusinessSetupHistory.V1_0R44.Setup.Outputs;

namespace BusinessSetupHistory.V1_0R44.Setup
{
    public class ContextSetup : IEquatable<ContextSetup>
    {
        /// <summary>
        /// Compared element by element in list order, so the same gates in a different order make
        /// two contexts unequal.
        /// </summary>
        public List<GateSetup> GateSetups = new List<GateSetup>();

        public uint ID;

        public List<ElementOutputSetup> EmitterElementOutputSetups = new List<ElementOutputSetup>();
        public List<ElementOutputSetup> ReceiverElementOutputSetups = new List<ElementOutputSetup>();

        public double BeamDelay;

        public double GainOffset;

        public double SumGain;

        public SumGainMode SumGainMode;

        public double SkewAngle;

        public SizingCurveSetup SizingCurve;

        public double FocusingDepth;

        public double ScanOffset;

        public double IndexOffset;

        public double RefractedAngle;

        public DistanceGainSizingContextSetup DistanceGainSizingContextSetup;

        /// <summary>
        /// All three lists must be non-null on both sides, since SequenceEqual throws on a null
        /// source.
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
            if (!GateSetups.SequenceEqual(other.GateSetups))
            {
                return false;
            }
            // BeamDelay allows a 1E-4 tolerance, much looser than the 1E-14 on the other doubles.
            // SumGainMode is checked before SumGain, so when both modes are Auto the SumGain
            // values are ignored; for example two Auto contexts with SumGain 10 and 20 are still
            // equal. Nested setups go through static object.Equals, so two nulls match and a
            // single null does not.
            if (ID != other.ID
                || !BeamDelay.AreApproximatelyEqual(other.BeamDelay, 1E-4)
                || !GainOffset.AreApproximatelyEqual(other.GainOffset, 1E-14)
                || SumGainMode != other.SumGainMode
                || (SumGainMode != SumGainMode.Auto && !SumGain.AreApproximatelyEqual(other.SumGain, 1E-14))
                || !SkewAngle.AreApproximatelyEqual(other.SkewAngle, 1E-14)
                || !Equals(SizingCurve, other.SizingCurve)
                || !Equals(DistanceGainSizingContextSetup, other.DistanceGainSizingContextSetup)
                || !ScanOffset.AreApproximatelyEqual(other.ScanOffset, 1E-14)
                || !IndexOffset.AreApproximatelyEqual(other.IndexOffset, 1E-14)
                || !RefractedAngle.AreApproximatelyEqual(other.RefractedAngle, 1E-14)
                || !EmitterElementOutputSetups.SequenceEqual(other.EmitterElementOutputSetups)
                || !ReceiverElementOutputSetups.SequenceEqual(other.ReceiverElementOutputSetups)
                || !FocusingDepth.AreApproximatelyEqual(other.FocusingDepth, 1E-14))
            {
                return false;
            }
            return true;
        }

        public override bool Equals(object other)
        {
            return Equals(other as ContextSetup);
        }

        public override int GetHashCode()
        {
            // Doubles are compared with a tolerance, so only exactly compared members are hashed.
            unchecked
            {
                // A uint ID above int.MaxValue wraps to a negative number inside unchecked, which
                // still hashes consistently.
                var hash = (int)ID;
                hash = (hash * 397) ^ SumGainMode.GetHashCode();
                hash = (hash * 397) ^ GateSetups.Count;
                hash = (hash * 397) ^ EmitterElementOutputSetups.Count;
                hash = (hash * 397) ^ ReceiverElementOutputSetups.Count;
                return hash;
            }
        }
    }
}
