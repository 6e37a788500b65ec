/*
 * Describes one context within a group: its gates, gains, angles, offsets and per-element emitter
 * and receiver outputs. Equals rejects on the three lists first, then checks the scalar and nested
 * fields in one chain. GetHashCode folds only values that Equals compares exactly, so equal
 * contexts hash alike.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R50.Setup.Enums;
using BusinessSetupHistory.V1_0R50.Setup.Outputs;
using BusinessSetupHistory.V1_0R50.Setup.Calibration;

namespace BusinessSetupHistory.V1_0R50.Setup
{
    public class ContextSetup : IEquatable<ContextSetup>
    {
        #region Internal Variables

        public uint ID;
        public double BeamDelay;
        /// <summary>
        /// Compared in list order, so gate order is part of a context's identity.
        /// </summary>
        public List<GateSetup> GateSetups = new List<GateSetup>();
        public double GainOffset;
        public double SumGain;
        public SumGainMode SumGainMode;
        public double SkewAngle;
        public SizingCurveSetup SizingCurve;
        public double FocusingDepth;
        public List<ElementOutputSetup> EmitterElementOutputSetups = new List<ElementOutputSetup>();
        public List<ElementOutputSetup> ReceiverElementOutputSetups = new List<ElementOutputSetup>();
        public double ScanOffset;
        public double IndexOffset;
        public double RefractedAngle;
        public DistanceGainSizingContextSetup DistanceGainSizingContextSetup;
        #endregion

        #region IEquatable<ContextSetup> methods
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

            // BeamDelay passes an explicit 1E-4 as the third argument to AreApproximatelyEqual,
            // while the other doubles use the call's default. SumGain is compared only when the
            // shared SumGainMode is not Auto, because the modes were checked first; two Auto
            // contexts with SumGain 3 and 7 still match. SizingCurve and
            // DistanceGainSizingContextSetup go through the static object.Equals, which treats two
            // nulls as equal.
            return
                ID == other.ID &&
                Comparison.AreApproximatelyEqual(BeamDelay, other.BeamDelay, 1E-4) &&
                Comparison.AreApproximatelyEqual(GainOffset, other.GainOffset) &&
                SumGainMode       == other.SumGainMode &&
                (SumGainMode      == SumGainMode.Auto || Comparison.AreApproximatelyEqual(SumGain, other.SumGain)) &&
                Comparison.AreApproximatelyEqual(SkewAngle, other.SkewAngle) &&
                Equals(SizingCurve, other.SizingCurve) &&
                Equals(DistanceGainSizingContextSetup, other.DistanceGainSizingContextSetup) &&
                Comparison.AreApproximatelyEqual(ScanOffset, other.ScanOffset) &&
                Comparison.AreApproximatelyEqual(IndexOffset, other.IndexOffset) &&
                Comparison.AreApproximatelyEqual(RefractedAngle, other.RefractedAngle) &&
                EmitterElementOutputSetups.SequenceEqual(other.EmitterElementOutputSetups) &&
                ReceiverElementOutputSetups.SequenceEqual(other.ReceiverElementOutputSetups) &&
                Comparison.AreApproximatelyEqual(FocusingDepth, other.FocusingDepth);
        }

        public override bool Equals(object other)
        {
            return Equals(other as ContextSetup);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Uses ID, SumGainMode and the three list counts; SequenceEqual succeeds only on
                // equal counts, so equal contexts give equal hashes. A null list contributes 0,
                // and each step multiplies by 397 before the xor, wrapping on overflow inside
                // unchecked.
                var hash = ID.GetHashCode();
                hash = (hash * 397) ^ (GateSetups == null ? 0 : GateSetups.Count);
                hash = (hash * 397) ^ SumGainMode.GetHashCode();
                hash = (hash * 397) ^ (EmitterElementOutputSetups == null ? 0 : EmitterElementOutputSetups.Count);
                hash = (hash * 397) ^ (ReceiverElementOutputSetups == null ? 0 : ReceiverElementOutputSetups.Count);
                return hash;
            }
        }
        #endregion
    }
}
